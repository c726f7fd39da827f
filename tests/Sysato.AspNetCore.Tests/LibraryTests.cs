/*
 * Unit tests for the library's building blocks, each built inline without the example host. They
 * cover dynamic form building from attributes and the registration, formatting and GraphQL fields
 * of enumerations. They also cover value formatters, paging and property copying, and permission
 * pattern matching. The rest check the client validation rule adapters and the
 * WebConsoleController filter, which wraps action results and maps exceptions to codes. Inputs are
 * hand-made, such as metadata from EmptyModelMetadataProvider or an ActionContext over a
 * DefaultHttpContext, and results are checked field by field.
 */
using System.ComponentModel.DataAnnotations;
using GraphQL;
using GraphQL.Execution;
using GraphQL.Types;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Moonlit;
using Moonlit.App;
using Moonlit.DataAnnotations;
using Moonlit.Domain;
using Sysato.AspNetCore.AsyncValidatorValidation.ValidationAdapters;
using Sysato.AspNetCore.Authorization;
using Sysato.AspNetCore.Binding;
using Sysato.AspNetCore.ClientValidation;
using Sysato.AspNetCore.Controllers;
using Sysato.AspNetCore.Dtos;
using Sysato.AspNetCore.DynamicForm;
using Sysato.AspNetCore.DynamicForm.Controls;
using Sysato.AspNetCore.Enumerations;
using Sysato.AspNetCore.Modular;
using Sysato.AspNetCore.Utility;
using Sysato.AspNetCore.ValueFormatters;
using Sysato.ValueFormatters;
using Xunit;

namespace Sysato.AspNetCore.Tests;

public class DynamicFormTests
{
    /// <summary>
    /// The form Label comes from this attribute; the form Name is the camel-cased type name.
    /// </summary>
    [DynamicForm(Label = "用户")]
    public class UserForm
    {
        /// <summary>
        /// Only Name carries a Display name, so it is the only field whose Label differs from its
        /// key.
        /// </summary>
        [Required, StringLength(20), Display(Name = "名称", GroupName = "base")]
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public int Count { get; set; }
        [DataType(DataType.Date)]
        public DateTime Birthday { get; set; }
        /// <summary>
        /// BindTo replaces the field key with cityId, and Span and Editable override the 24 and
        /// normal seen on every other field.
        /// </summary>
        [SelectList("cities", Multiple = true)]
        [DynamicFormField(Span = 12, BindTo = "cityId", Editable = EditableEnum.ReadOnly)]
        public string City { get; set; }
    }

    public class Unmarked
    {
        public DateTime At { get; set; }
        public string Code => "x";
    }

    public class WithRange
    {
        [Range(1, 5)]
        public int Level { get; set; }
    }

    [Fact]
    public void Builds_fields_controls_and_rules_from_the_attributes()
    {
        var form = DynamicFormBuilder.Create<UserForm>();

        Assert.Equal(("userForm", "用户"), (form.Name, form.Label));
        // Keys are camel-cased property names in declaration order, except City, which takes its
        // BindTo value.
        Assert.Equal(new[] { "name", "enabled", "count", "birthday", "cityId" }, form.Fields.Select(x => x.Key));
        Assert.Equal(new[] { "名称", "enabled", "count", "birthday", "cityId" }, form.Fields.Select(x => x.Label));
        // The control follows the property: string gives textbox, bool checkbox, int number, a
        // Date DataType datepicker and SelectList selectlist.
        Assert.Equal(new[] { "textbox", "checkbox", "number", "datepicker", "selectlist" }, form.Fields.Select(x => x.Type));
        Assert.Equal(new[] { 24, 24, 24, 24, 12 }, form.Fields.Select(x => x.Span));
        // Name gets two rules from Required and StringLength, while Birthday's one rule goes with
        // its DataType, the only attribute it has.
        Assert.Equal(new[] { 2, 0, 0, 1, 0 }, form.Fields.Select(x => x.ValidationRules.Count));
        // Only Required marks a field required; non-nullable value types such as Count are not
        // marked.
        Assert.Equal(new[] { true, false, false, false, false }, form.Fields.Select(x => x.Required));
        Assert.Equal(new[] { "normal", "normal", "normal", "normal", "readonly" }, form.Fields.Select(x => x.Editable));
        Assert.Equal("base", form.Fields[0].Group);
    }

    [Fact]
    public void Falls_back_to_type_names_and_default_controls()
    {
        var form = DynamicFormBuilder.Create<Unmarked>();

        // With no DynamicForm attribute, both name and label fall back to the camel-cased type
        // name.
        Assert.Equal(("unmarked", "unmarked", false), (form.Name, form.Label, form.IsReadonly));
        // A DateTime without a DataType gets datetimepicker, against datepicker for the Date-typed
        // Birthday above.
        Assert.Equal("datetimepicker", form.Fields[0].Type);
        // A get-only string gets no control.
        Assert.Null(form.Fields[1].Type);
    }

    [Fact]
    public void An_unregistered_validation_attribute_is_not_supported()
    {
        // Building fails outright on Range rather than leaving the rule out.
        Assert.Throws<NotSupportedException>(() => DynamicFormBuilder.Create<WithRange>());
    }

    [Fact]
    public void Custom_control_parameters_become_a_dictionary()
    {
        // The parameter text is a comma-separated list of key:value pairs, and a quoted value
        // comes back without its quotes.
        var attr = new CustomControlAttribute("rate", "max:5,label:'stars'");
        var p = (Dictionary<string, object>)attr.GetClientParams(null);

        // Keys keep the order in which they appear in the text.
        Assert.Equal(new[] { "max", "label" }, p.Keys);
        Assert.Equal("stars", p["label"].ToString());
        Assert.True(attr.IsCustom);
    }
}

public class EnumerationTests
{
    /// <summary>
    /// Hands the installer a fixed list of types in place of scanned assemblies.
    /// </summary>
    class TypesContext(params Type[] types) : IConfigureServicesContext
    {
        public void EachType(Action<Type> action)
        {
            foreach (var type in types) action(type);
        }
    }

    [Fact]
    public void Installer_collects_only_enumeration_subclasses()
    {
        // EnumerationTypes.EnumTypes is static, so what the installer adds outlives this test, and
        // the checks use Contains rather than equality.
        new EnumerationTypeInstaller().Install(new TypesContext(typeof(ChartReportTimeType), typeof(Enumeration), typeof(string)));

        Assert.Contains(typeof(ChartReportTimeType), EnumerationTypes.EnumTypes);
        // The Enumeration base type itself is skipped, just like the unrelated string type.
        Assert.DoesNotContain(typeof(Enumeration), EnumerationTypes.EnumTypes);
        Assert.DoesNotContain(typeof(string), EnumerationTypes.EnumTypes);
    }

    [Fact]
    public void Formatter_maps_ids_to_names_and_falls_back_to_the_raw_text()
    {
        var formatter = new EnumerationFormatter<ChartReportTimeType>();

        // An id matches whether given as a number or as numeric text.
        Assert.Equal("Daily", formatter.Format(new FormattingContext { Value = 1 }));
        Assert.Equal("Daily", formatter.Format(new FormattingContext { Value = "1" }));
        // An unknown numeric id gives null, while non-numeric text is returned unchanged and null
        // gives an empty string.
        Assert.Null(formatter.Format(new FormattingContext { Value = 99 }));
        Assert.Equal("abc", formatter.Format(new FormattingContext { Value = "abc" }));
        Assert.Equal("", formatter.Format(new FormattingContext { Value = null }));
    }

    [Fact]
    public void Chart_filter_ends_on_the_last_moment_and_lists_each_day()
    {
        var input = new ChartReportTimeFilterInput { DateBegin = new DateTime(2024, 2, 28, 10, 0, 0), DateEnd = new DateTime(2024, 3, 1) };

        // GetDateEnd goes to the start of the day after DateEnd and backs off one tick, so the
        // whole end day is inside the range.
        Assert.Equal(new DateTime(2024, 3, 2).AddTicks(-1), input.GetDateEnd());
        // Days run from DateBegin's date, with its time of day dropped, through DateEnd inclusive:
        // three labels here, across the leap day.
        Assert.Equal(new[] { "2024-02-28", "2024-02-29", "2024-03-01" }, input.GetDateList().Select(input.FormatLabel));
    }

    public class Order
    {
        public int Type { get; set; }
    }

    public class OrderGraphType : ObjectGraphType<Order>
    {
        public OrderGraphType()
        {
            Field(x => x.Type);
            // AddEnumFormatter adds a type_fmt field next to Type that resolves the value through
            // ChartReportTimeType.
            this.AddEnumFormatter<Order, ChartReportTimeType>(x => x.Type);
        }
    }

    public class QueryGraphType : ObjectGraphType
    {
        public QueryGraphType()
        {
            // Type 9 is not defined in the enumeration, so its formatted field is expected to be
            // null.
            Field<ListGraphType<OrderGraphType>>("orders").Resolve(_ => new[] { new Order { Type = 1 }, new Order { Type = 9 } });
        }
    }

    [Fact]
    public async Task GraphQL_type_fmt_field_gives_the_enumeration_name()
    {
        var result = await new DocumentExecuter().ExecuteAsync(o =>
        {
            o.Schema = new Schema { Query = new QueryGraphType() };
            o.Query = "{ orders { type type_fmt } }";
        });

        // Errors stays null only if the type_fmt field exists on the schema.
        Assert.Null(result.Errors);
        // Data is an ExecutionNode tree; ToValue turns it into plain dictionaries and lists for
        // comparison.
        var data = (Dictionary<string, object>)((ExecutionNode)result.Data).ToValue();
        var orders = ((IEnumerable<object>)data["orders"]).Cast<Dictionary<string, object>>().ToList();
        Assert.Equal(new object[] { "Daily", null }, orders.Select(x => x["type_fmt"]));
    }
}

public class ValueFormatterTests
{
    enum Color
    {
        [Display(Name = "红")] Red,
        Blue
    }

    /// <summary>
    /// Each call builds a fresh service provider holding EnumHelper and passes it in the formatting
    /// context.
    /// </summary>
    static string Format(IValueFormatter formatter, object value) =>
        formatter.Format(new FormattingContext
        {
            Value = value,
            ServiceProvider = new ServiceCollection().AddSingleton<EnumHelper>().BuildServiceProvider()
        });

    [Fact]
    public void Formatters_render_values_and_blank_unset_ones()
    {
        var at = new DateTime(2020, 3, 5, 14, 30, 0);
        var offset = new DateTimeOffset(at, TimeSpan.FromHours(8));

        // Only true renders as a mark; false and a value of the wrong type such as a string both
        // give empty.
        Assert.Equal(("√", "", ""), (Format(BooleanValueFormatter.Instance, true), Format(BooleanValueFormatter.Instance, false), Format(BooleanValueFormatter.Instance, "yes")));
        // DateTime.MinValue counts as unset and renders empty, the same as null.
        Assert.Equal(("2020-03-05", ""), (Format(DateValueFormatter.Instance, at), Format(DateValueFormatter.Instance, DateTime.MinValue)));
        Assert.Equal(("2020-03-05 14:30:00", ""), (Format(DateTimeValueFormatter.Instance, at), Format(DateTimeValueFormatter.Instance, null)));
        Assert.Equal(("2020-03-05", ""), (Format(DateOffsetValueFormatter.Instance, offset), Format(DateOffsetValueFormatter.Instance, DateTimeOffset.MinValue)));
        // A value of the wrong type, such as a plain DateTime given to the offset formatter,
        // renders empty rather than throwing.
        Assert.Equal(("2020-03-05 14:30:00", ""), (Format(DateTimeOffsetValueFormatter.Instance, offset), Format(DateTimeOffsetValueFormatter.Instance, at)));
        // A TimeSpan uses the d.hh:mm:ss layout, so 1 day, 2 hours and 3 minutes gives 1.02:03:00;
        // an int gives empty.
        Assert.Equal(("1.02:03:00", ""), (Format(TimeSpanValueFormatter.Instance, new TimeSpan(1, 2, 3, 0)), Format(TimeSpanValueFormatter.Instance, 5)));
        Assert.Equal(("42", ""), (Format(DefaultValueFormatter.Instance, 42), Format(DefaultValueFormatter.Instance, null)));
        // An enum member uses its Display name where it has one, and its member name otherwise; a
        // plain int 0 is not an enum and gives empty.
        Assert.Equal(("红", "Blue", ""), (Format(EnumValueFormatter.Instance, Color.Red), Format(EnumValueFormatter.Instance, Color.Blue), Format(EnumValueFormatter.Instance, 0)));
    }
}

public class PagingAndBindingTests
{
    class Query : IPagedQuery
    {
        public string RequestId { get; set; }
        public int PageSize { get; set; }
        public int PageNum { get; set; }
    }

    [Fact]
    public void Pages_an_in_memory_query()
    {
        var data = Enumerable.Range(1, 5).AsQueryable();
        var query = new Query { RequestId = "r1", PageSize = 2, PageNum = 2 };

        // PageNum is 1-based: page 2 of size 2 over the values 1 to 5 skips two and takes 3 and 4.
        // The selector then gives 30 and 40.
        var paged = Paged<int>.Create(data, query, x => x * 10);
        var list = Paged<string>.CreateList(data, query, x => "#" + x);

        // Only the page is projected, while TotalCount counts all five source items.
        Assert.Equal(new[] { 30, 40 }, paged.Items);
        Assert.Equal(("r1", 2, 2, 5), (paged.RequestId, paged.PageNum, paged.PageSize, paged.TotalCount));
        Assert.Equal(new[] { "#3", "#4" }, list.Items);
        Assert.Equal(5, list.TotalCount);
        // AddExt with the same key twice keeps the last value, 4, and returns the result so that
        // calls chain.
        Assert.Equal(4, new PageResult<int>(paged.Items, 2, 2, 5).AddExt("sum", 3).AddExt("sum", 4).Exts["sum"]);
    }

    class Profile
    {
        public string Name { get; set; }
        public int Age { get; set; }
        public string Email { get; set; }
        public DateTime? Born { get; set; }
        public List<string> Tags { get; set; }
    }

    [Fact]
    public void Update_copies_simple_properties_except_the_ignored_ones()
    {
        var source = new Profile { Name = "new", Age = 30, Email = null, Born = new DateTime(2000, 1, 1), Tags = new() { "a" } };
        // The copy helper is reached through an extension on a null ControllerBase, so it needs
        // nothing from the controller.
        var destination = new Profile { Name = "old", Age = 20, Email = "old@example.com", Tags = new() { "keep" } };

        ((Microsoft.AspNetCore.Mvc.ControllerBase)null).UpdateWithExclude<Profile>()
            .Ignore(x => x.Name).Ignore(x => x.Age)
            .Update(source, destination);

        // Name and Age are ignored and keep their old values; Email is overwritten with null, so
        // null source values are copied too.
        Assert.Equal(("old", 20, null, new DateTime(2000, 1, 1)), (destination.Name, destination.Age, destination.Email, destination.Born));
        // Tags is a list rather than a simple property, so the destination keeps its own list.
        Assert.Equal(new[] { "keep" }, destination.Tags);
    }
}

public class PermissionUtilTests
{
    /// <summary>
    /// Segments split on colons and * matches exactly one segment, so a:* misses a:b:c; case is
    /// ignored. | means any alternative and &amp; means all parts. A whitespace-only pattern allows
    /// everything, and the mixed | and &amp; row expects false even though a:b appears in each
    /// part.
    /// </summary>
    [Theory]
    [InlineData("a:b", "a:*", true)]
    [InlineData("a:b:c", "a:*", false)]
    [InlineData("A:B", "a:b", true)]
    [InlineData("x:y", "a:b|x:y", true)]
    [InlineData("x:y", "a:b|c:d", false)]
    [InlineData("a:b", "a:*&*:b", true)]
    [InlineData("a:b", "a:*&*:c", false)]
    [InlineData("a:b", "a:b|a:c&a:b", false)]
    [InlineData("a:b", "  ", true)]
    public void Tests_patterns(string input, string pattern, bool expected)
    {
        Assert.Equal(expected, PermissionUtil.TestPermission(input, pattern));
    }
}

public class ClientRuleAdapterTests
{
    class Signup
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Metadata from EmptyModelMetadataProvider has no display name, so every message below is
    /// built on the property name Name.
    /// </summary>
    static readonly ModelMetadata Name = new EmptyModelMetadataProvider().GetMetadataForProperty(typeof(Signup), nameof(Signup.Name));

    [Fact]
    public void Adapters_turn_attributes_into_client_rules()
    {
        var required = new RequireValidationAdapter();
        Assert.True(required.IsFor(new RequiredAttribute()));
        Assert.False(required.IsFor(new RangeAttribute(1, 5)));
        // Required yields exactly a required flag and a message; an unrelated attribute such as
        // Range is rejected by IsFor.
        Assert.Equal(new Dictionary<string, object> { { "required", true }, { "message", "请填写Name" } }, required.Adapt(new RequiredAttribute(), Name));

        var range = new RangeValidationAdapter().Adapt(new RangeAttribute(1, 5), Name);
        // Range bounds come back as doubles, under type number.
        Assert.Equal(("number", 1d, 5d, "Name必须在 1 至 5 之间"), (range["type"], range["min"], range["max"], range["message"]));
        // An upper bound of double.MaxValue passes through unchanged as max.
        Assert.Equal(double.MaxValue, new RangeValidationAdapter().Adapt(new RangeAttribute(0, double.MaxValue), Name)["max"]);

        Assert.Equal("email", new EmailAddressValidationAdapter().Adapt(new EmailAddressAttribute(), Name)["type"]);

        var percent = new PercentAttributeAdapter().Adapt(new PercentAttribute(), Name);
        // A percent rule is fixed to the bounds 0 and 100 as ints, with no bounds taken from the
        // attribute.
        Assert.Equal((0, 100, "请填写有效的百分比Name"), (percent["min"], percent["max"], percent["message"]));

        // Without a Name set, the client validation name is the type's simple name; a set Name is
        // used as given.
        Assert.Equal("Signup", new ClientValidationAttribute().GetClientValidationName(typeof(Signup)));
        Assert.Equal("signup", new ClientValidationAttribute { Name = "signup" }.GetClientValidationName(typeof(Signup)));
    }

    [Fact]
    public void String_length_message_names_only_the_bounds_set()
    {
        string Message(StringLengthAttribute attr) => (string)new StringLengthValidationAdapter().Adapt(attr, Name)["message"];

        // The message names both bounds only when both are set.
        Assert.Equal("Name长度必须在 2 至 10 之间", Message(new StringLengthAttribute(10) { MinimumLength = 2 }));
        // With MinimumLength left at 0, only the maximum appears in the message.
        Assert.Equal("Name长度必须小于等于10", Message(new StringLengthAttribute(10)));
        // With a maximum of 0, only the minimum appears in the message.
        Assert.Equal("Name长度必须大于等于3", Message(new StringLengthAttribute(0) { MinimumLength = 3 }));
        var rule = new StringLengthValidationAdapter().Adapt(new StringLengthAttribute(10), Name);
        // An unset MinimumLength still yields min 0 in the rule, under type string.
        Assert.Equal(("string", 0, 10), (rule["type"], rule["min"], rule["max"]));
    }
}

public class WebConsoleControllerTests
{
    /// <summary>
    /// Builds a bare ActionContext; ajax adds the X-Requested-With header for the exception tests.
    /// </summary>
    static ActionContext Context(bool ajax)
    {
        var http = new DefaultHttpContext { RequestServices = new ServiceCollection().AddLogging().BuildServiceProvider() };
        if (ajax)
        {
            http.Request.Headers.XRequestedWith = "XMLHttpRequest";
        }

        return new ActionContext(http, new RouteData(), new ControllerActionDescriptor());
    }

    [Fact]
    public void An_empty_result_becomes_an_envelope_with_empty_data_and_an_error_result_stays()
    {
        var executed = new ActionExecutedContext(Context(false), new List<IFilterMetadata>(), null) { Result = new EmptyResult() };

        new WebConsoleControllerAttribute().OnActionExecuted(executed);

        var result = (AjaxResult)((JsonResult)executed.Result).Value;
        // An EmptyResult is replaced by a JSON envelope with code 200 and an empty string as data.
        Assert.Equal((200, ""), (result.Code, result.Data));

        var badRequest = new BadRequestObjectResult("bad");
        executed = new ActionExecutedContext(Context(false), new List<IFilterMetadata>(), null) { Result = badRequest };
        new WebConsoleControllerAttribute().OnActionExecuted(executed);
        // An error result such as BadRequestObjectResult is left in place as the same instance.
        Assert.Same(badRequest, executed.Result);
    }

    [Fact]
    public void Exceptions_map_to_codes_by_their_known_type()
    {
        AjaxResult Map(Exception exception)
        {
            var context = new ExceptionContext(Context(true), new List<IFilterMetadata>()) { Exception = exception };
            new WebConsoleControllerAttribute().OnException(context);
            return (AjaxResult)((JsonResult)context.Result).Value;
        }

        // The mapping looks through inner exceptions, so a wrapped validation exception gives 400
        // with its own message.
        var validation = Map(new InvalidOperationException("outer", new MoonlitValidationException("bad")));
        var unauthorized = Map(new UnauthorizedAccessException("no"));
        var business = Map(new MoonlitBusinessException("rule"));
        var other = Map(new Exception("outer", new Exception("inner")));
        var middle = Map(new Exception("outer", new UnauthorizedAccessException("middle", new Exception("inner"))));

        Assert.Equal((400, "bad"), (validation.Code, validation.Error));
        // Unauthorized access gives 401 with no extended data.
        Assert.Equal((401, null), (unauthorized.Code, unauthorized.ExtendData));
        // A business exception gives 500 but keeps its own message as the error.
        Assert.Equal((500, "rule"), (business.Code, business.Error));
        // An unknown chain gives 500 with the innermost exception's message.
        Assert.Equal((500, "inner"), (other.Code, other.Error));
        // A known type in the middle of three exceptions decides the code.
        Assert.Equal(401, middle.Code);
    }
}
