/*
 * Grid row model that the controller creates, sends back on create and serializes as JSON; every
 * value property is nullable, so an empty posted field binds to null.
 */
using System;

namespace KendoTest.Web.Models
{
    public class Occurence
    {
        public Nullable<long> ThePrimaryId { get; set; } // dummy primary key column required by grid

        public Nullable<long> OccurenceId { get; set; }

        public String OccurenceText { get; set; }

        // base fields
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public String CreatedBy { get; set; }
        public Nullable<System.DateTime> ModifiedOn { get; set; }
        public String ModifiedBy { get; set; }


        public Nullable<long> ResourceId { get; set; }
    }
}
