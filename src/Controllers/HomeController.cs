/*
 * Serves one page plus the JSON endpoints that a Kendo grid and autocomplete call, all backed by
 * lists built fresh on each request instead of any store. Occurence_Read feeds the grid three
 * fixed rows, Experiences_Read returns the rows whose OccurenceId matches the id from the route or
 * query, and Occurence_Create sends a posted row back. Each grid endpoint passes the
 * DataSourceRequest through ToDataSourceResult, so paging, sorting and filtering happen on the
 * server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using KendoTest.Web.Models;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;

namespace KendoTest.Web.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public JsonResult Occurence_Read([DataSourceRequest]DataSourceRequest request)
        {
            // A new list is built on each call, so nothing created earlier reappears and CreatedOn
            // changes between calls.
            IList<Occurence> occurences = new List<Occurence>();

            occurences.Add(new Occurence
            {
                ThePrimaryId = 1,
                OccurenceId = 1,
                OccurenceText = "Resource One",
                CreatedBy = "sample.user",
                CreatedOn = DateTime.Now
            });

            occurences.Add(new Occurence
            {
                ThePrimaryId = 2,
                OccurenceId = 2,
                OccurenceText = "Resource Two",
                CreatedBy = "sample.user",
                CreatedOn = DateTime.Now
            });

            occurences.Add(new Occurence
            {
                ThePrimaryId = 3,
                OccurenceId = 3,
                OccurenceText = "Resource Three",
                CreatedBy = "sample.user",
                CreatedOn = DateTime.Now
            });

            // Applies the grid's paging, sorting, filtering and grouping to the in-memory list.
            // Without JsonRequestBehavior.AllowGet, MVC refuses JSON on GET, so the grid must read
            // with POST.
            return Json(occurences.ToDataSourceResult(request));
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Occurence_Create([DataSourceRequest] DataSourceRequest request, Occurence occurence)
        {
            // The signed-in user's name is stamped only when binding succeeded, so an invalid row
            // keeps its posted CreatedBy; nothing is saved, and the row is only sent back.
            if (occurence != null && ModelState.IsValid)
            {
                occurence.CreatedBy = User.Identity.Name;
            }

            // Passing ModelState lets the grid receive validation errors together with the
            // returned row.
            return Json(new[] { occurence }.ToDataSourceResult(request, ModelState));
        }

        [HttpGet]
        public JsonResult _AutoComplete_Something(long id, string text)
        {
            IList<Resource> resources = new List<Resource>();

            if (!string.IsNullOrEmpty(text))
            {
                resources.Add(new Resource
                {
                    ResourceId = 1,
                    ResourceText = "Resource One"
                });

                resources.Add(new Resource
                {
                    ResourceId = 2,
                    ResourceText = "Resource Two"
                });

                resources.Add(new Resource
                {
                    ResourceId = 3,
                    ResourceText = "Resource Three"
                });
            }

            // AllowGet is needed here because this action accepts only GET.
            return Json(resources, JsonRequestBehavior.AllowGet);
        }

        public JsonResult Experiences_Read([DataSourceRequest]DataSourceRequest request, long id)
        {
            IList<ViewExperience> experiences = new List<ViewExperience>();

            experiences.Add(new ViewExperience
            {
                OccurenceId = 1,
                ExperienceTitle = "Resource One",
                ExperienceId = 11
            });

            experiences.Add(new ViewExperience
            {
                OccurenceId = 2,
                ExperienceTitle = "Resource Two",
                ExperienceId = 12
            });

            experiences.Add(new ViewExperience
            {
                OccurenceId = 3,
                ExperienceTitle = "Resource Three",
                ExperienceId = 13
            });

            // OccurenceId is nullable, so a row without one never matches; for id 2 the result
            // holds only ExperienceId 12, and id 4 gives an empty set.
            return Json(experiences.Where(experience => experience.OccurenceId == id).ToDataSourceResult(request));
        }
    }
}
