/*
 * Experience row returned to the grid and linked to an occurrence by OccurenceId, which
 * Experiences_Read compares with the requested id.
 */
using System;

namespace KendoTest.Web.Models
{
	public class ViewExperience
	{
        public Nullable<long> ExperienceId { get; set; }

        public Nullable<long> OccurenceId { get; set; }

        public Nullable<System.DateTime> StartDate { get; set; }		
		
        public String ExperienceTitle { get; set; }
		
        public Nullable<System.DateTime> StartDateTime { get; set; }
		
        public Nullable<System.DateTime> EndDateTime { get; set; }
		
        public Nullable<long> TemplateExperienceId { get; set; }
		
        /// <summary>
        /// No range is enforced on Red, Green or Blue here.
        /// </summary>
        public Nullable<int> Red { get; set; }

        public Nullable<int> Green { get; set; }

        public Nullable<int> Blue { get; set; }
	}

}
