// Replaces Kendo's server library (Kendo.Mvc), which no registry serves: own code, with only the
// members that src/ calls and what they need.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;

namespace Kendo.Mvc.UI
{
    /// <summary>
    /// The grid's request: a 1-based page, its size (0 for all rows), the sorts and groups, and the
    /// filter as a test of a row.
    /// </summary>
    public class DataSourceRequest
    {
        public int Page { get; set; }
        public int PageSize { get; set; }
        public IList<(string Member, bool Descending)> Sorts { get; set; }
        public IList<(string Member, bool Descending)> Groups { get; set; }
        /// <summary>
        /// The filter is held as a compiled test of a row, unlike Kendo's DataSourceRequest, whose
        /// Filters property holds a list of filter descriptors; Sorts and Groups are likewise plain
        /// member and direction pairs, not Kendo's sort and group descriptor types.
        /// </summary>
        public Func<object, bool> Filter { get; set; }
    }

    /// <summary>
    /// Binds the grid's page, pageSize, sort, group and filter values (form or query) to a
    /// DataSourceRequest.
    /// </summary>
    public class DataSourceRequestAttribute : CustomModelBinderAttribute, IModelBinder
    {
        public override IModelBinder GetBinder() => this;

        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            string Value(string key) => bindingContext.ValueProvider.GetValue(key)?.AttemptedValue ?? "";
            int.TryParse(Value("page"), out var page);
            int.TryParse(Value("pageSize"), out var pageSize);
            var filter = Value("filter");
            return new DataSourceRequest
            {
                Page = page,
                PageSize = pageSize,
                Sorts = Sorts(Value("sort")),
                Groups = Sorts(Value("group")),
                Filter = filter == "" ? (_ => true) : new FilterParser(filter).Or()
            };
        }

        // "Field-asc~Field2-desc"
        static IList<(string, bool)> Sorts(string text) =>
            text.Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(sort => (sort.Substring(0, sort.LastIndexOf('-')), sort.EndsWith("-desc"))).ToList();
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

        /// <summary>
        /// Filters, counts, sorts (group fields first), pages and groups the rows; an invalid
        /// ModelState's errors go in Errors, by key.
        /// </summary>
        public static DataSourceResult ToDataSourceResult(this IEnumerable enumerable, DataSourceRequest request, ModelStateDictionary modelState)
        {
            // Rows are filtered and sorted in memory over the enumerated objects, with member
            // values read by reflection, whereas Kendo builds expression trees and applies them to
            // the source as a queryable.
            var items = enumerable.Cast<object>().Where(request.Filter).ToList();
            var sorts = request.Groups.Concat(request.Sorts).ToList();
            var rows = items.OrderBy(item => item, Comparer<object>.Create((a, b) => sorts
                .Select(sort => (sort.Descending ? -1 : 1) * Compare(Get(a, sort.Member), Get(b, sort.Member)))
                .FirstOrDefault(order => order != 0)));
            return new DataSourceResult
            {
                Data = Group(request.PageSize > 0 ? rows.Skip((Math.Max(request.Page, 1) - 1) * request.PageSize).Take(request.PageSize) : rows, request.Groups, 0),
                Total = items.Count,
                Errors = modelState == null || modelState.IsValid ? null : modelState.Where(entry => entry.Value.Errors.Count > 0)
                    .ToDictionary(entry => entry.Key, entry => (object)new
                    {
                        errors = entry.Value.Errors.Select(error => error.ErrorMessage == "" ? error.Exception.Message : error.ErrorMessage).ToList()
                    })
            };
        }

        /// <summary>
        /// Each group here is an anonymous object with only Key, Member, HasSubgroups and Items,
        /// while Kendo's groups also carry aggregates, a subgroups list and an item count.
        /// </summary>
        static IEnumerable Group(IEnumerable<object> rows, IList<(string Member, bool)> groups, int level) =>
            level == groups.Count ? rows.ToList() : (IEnumerable)rows.GroupBy(row => Get(row, groups[level].Member)).Select(group => new
            {
                group.Key,
                groups[level].Member,
                HasSubgroups = level + 1 < groups.Count,
                Items = Group(group, groups, level + 1)
            }).ToList();

        internal static object Get(object item, string member) => item.GetType().GetProperty(member).GetValue(item);

        // Text compares without regard to case.
        internal static int Compare(object a, object b) =>
            a is string text ? string.Compare(text, (string)b, StringComparison.OrdinalIgnoreCase) : Comparer<object>.Default.Compare(a, b);
    }

    /// <summary>
    /// Parses the grid's filter, e.g. (Text~contains~'two'~or~Id~gte~3)~and~By~eq~'x', into a test
    /// of a row; ~and~ binds before ~or~.
    /// </summary>
    class FilterParser
    {
        readonly string[] tokens;
        int next;

        public FilterParser(string filter) =>
            tokens = Regex.Matches(filter, "datetime'[^']*'|'(?:[^']|'')*'|[()]|[^~()']+").Cast<Match>().Select(match => match.Value).ToArray();

        public Func<object, bool> Or() => Join("or", And, (a, b) => a || b);

        Func<object, bool> And() => Join("and", Term, (a, b) => a && b);

        Func<object, bool> Join(string logic, Func<Func<object, bool>> part, Func<bool, bool, bool> join)
        {
            var test = part();
            while (next < tokens.Length && tokens[next] == logic)
            {
                next++;
                Func<object, bool> left = test, right = part();
                test = row => join(left(row), right(row));
            }
            return test;
        }

        Func<object, bool> Term()
        {
            if (tokens[next] == "(")
            {
                next++;
                var test = Or();
                next++;
                return test;
            }
            string member = tokens[next++], op = tokens[next++];
            var value = Value(tokens[next++]);
            return row => Test(QueryableExtensions.Get(row, member), op, value);
        }

        static object Value(string token) =>
            token.StartsWith("datetime'") ? DateTime.ParseExact(token.Substring(9, token.Length - 10), "yyyy-MM-dd'T'HH-mm-ss", CultureInfo.InvariantCulture)
            : token.StartsWith("'") ? token.Substring(1, token.Length - 2).Replace("''", "'")
            : token == "null" ? null
            : token == "true" || token == "false" ? bool.Parse(token)
            : decimal.Parse(token, CultureInfo.InvariantCulture);

        static bool Test(object field, string op, object value)
        {
            string text = Convert.ToString(field), part = Convert.ToString(value);
            var ignoreCase = StringComparison.OrdinalIgnoreCase;
            int Order() => QueryableExtensions.Compare(field, field == null || value == null ? value
                : Convert.ChangeType(value, field.GetType(), CultureInfo.InvariantCulture));
            return op switch
            {
                "startswith" => text.StartsWith(part, ignoreCase),
                "endswith" => text.EndsWith(part, ignoreCase),
                "contains" => text.IndexOf(part, ignoreCase) >= 0,
                "doesnotcontain" => text.IndexOf(part, ignoreCase) < 0,
                "eq" => Order() == 0,
                "neq" => Order() != 0,
                "lt" => Order() < 0,
                "lte" => Order() <= 0,
                "gt" => Order() > 0,
                "gte" => Order() >= 0,
                _ => throw new ArgumentException("Unknown filter operator " + op)
            };
        }
    }
}
