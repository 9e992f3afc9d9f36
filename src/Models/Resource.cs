/*
 * Id and text pair sent as JSON to the autocomplete.
 */
using System;

namespace KendoTest.Web.Models
{
    public class Resource
    {
        public Nullable<long> ResourceId { get; set; }
        public string ResourceText { get; set; }
    }
}
