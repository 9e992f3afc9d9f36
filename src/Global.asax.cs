/*
 * Runs at application start to register areas, the global error filter and the URL routes, in that
 * order.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace KendoTest.Web
{
    // Note: For instructions on enabling IIS6 or IIS7 classic mode, 
    // visit http://go.microsoft.com/?LinkId=9394801

    public class MvcApplication : System.Web.HttpApplication
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }

        public static void RegisterRoutes(RouteCollection routes)
        {
            // Requests for .axd handlers skip routing, so they are not mapped to a controller.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // For example, / maps to Home/Index, and /Home/Experiences_Read/2 binds id to 2.
            routes.MapRoute(
                "Default", // Route name
                "{controller}/{action}/{id}", // URL with parameters
                new { controller = "Home", action = "Index", id = UrlParameter.Optional } // Parameter defaults
            );

        }

        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();

            RegisterGlobalFilters(GlobalFilters.Filters);
            RegisterRoutes(RouteTable.Routes);
        }
    }
}
