// Replaces Kendo's server library (Kendo.Mvc), which no registry serves: own code, with only the
// members that src/ calls.
using System.Collections;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc.UI;

namespace Kendo.Mvc.UI
{
    public class DataSourceRequest
    {
    }

    public class DataSourceRequestAttribute : CustomModelBinderAttribute, IModelBinder
    {
        public override IModelBinder GetBinder() => this;

        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext) => new DataSourceRequest();
    }

    public class DataSourceResult
    {
        public IEnumerable Data { get; set; }
        public int Total { get; set; }
        public object Errors { get; set; }
    }
}

namespace Kendo.Mvc.Extensions
{
    public static class QueryableExtensions
    {
        public static DataSourceResult ToDataSourceResult(this IEnumerable enumerable, DataSourceRequest request) =>
            enumerable.ToDataSourceResult(request, null);

        public static DataSourceResult ToDataSourceResult(this IEnumerable enumerable, DataSourceRequest request, ModelStateDictionary modelState)
        {
            var items = enumerable.Cast<object>().ToList();
            return new DataSourceResult { Data = items, Total = items.Count };
        }
    }
}
