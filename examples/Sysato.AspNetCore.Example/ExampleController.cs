/*
 * A sample controller, a proxied service and two data shapes that the tests drive over HTTP. Every
 * action is POSTed, and its return value is wrapped in the AjaxResult envelope. A call that needs
 * a user first passes the ResourceActionAuthorize policy. Report then passes a second check inside
 * ReportService's proxy, so one call can clear the controller permission and still be refused by
 * the service privilege.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Moonlit;
using Sysato.AspNetCore;
using Sysato.AspNetCore.Authorization;
using Sysato.AspNetCore.DynamicForm;
using Sysato.AspNetCore.WebConsole;

namespace Sysato.AspNetCore.Example;

/// <summary>
/// Uses the library as a caller would: routes api/example/[action], POST only, results in the
/// AjaxResult envelope; each action needs the permission "example:[action]" unless anonymous.
/// </summary>
[WebConsoleController]
[Resource("example")]
[ResourceAuthorize]
public class ExampleController : ControllerBase
{
    /// <summary>
    /// The list is static, so every request shares these two items, and List returns this same
    /// instance rather than a copy.
    /// </summary>
    private static readonly List<ExampleItem> Items = new()
    {
        new ExampleItem { Name = "first", CreatedAt = new DateTime(2024, 1, 2, 3, 4, 5), Enabled = true, Secret = "s1" },
        new ExampleItem { Name = "second", CreatedAt = new DateTime(2024, 2, 3, 4, 5, 6), Enabled = false, Secret = "s2" },
    };

    /// <summary>
    /// The returned items can be exported, and Secret is left out because of its ExcelExport mark.
    /// </summary>
    [EnableExport]
    public List<ExampleItem> List() => Items;

    /// <summary>
    /// Returns the bound form as is; the Required and StringLength(20) marks on Name are what model
    /// validation checks before this runs.
    /// </summary>
    public ExampleForm Create(ExampleForm form) => form;

    public string Check(int age)
    {
        if (age < 0)
        {
            // The message is meant for the user. An age of -1 ends here, while 0 passes and gives
            // "ok".
            throw new MoonlitValidationException("年龄不能小于0");
        }

        return "ok";
    }

    /// <summary>
    /// This Display name becomes the permission's display name, as with Delete in
    /// ResourceActionAuthTests; without it, the method name "Report" would be used.
    /// </summary>
    [Display(Name = "导出报表")]
    public string Report([FromServices] ReportService reportService) => reportService.Export();

    /// <summary>
    /// Served with no X-User-Id header; in that case User comes back as null, as the tests check.
    /// </summary>
    [AllowAnonymous]
    public object Identity([FromServices] ICurrentUserProvider currentUserProvider, [FromServices] IClientProvider clientProvider,
        [FromServices] IRemoteClientInfoProvider remoteClientInfoProvider, [FromServices] IRemoteAccessor remoteAccessor)
    {
        return new
        {
            User = currentUserProvider.GetCurrentUser(),
            Client = clientProvider.GetClientInfo(),
            ReportAddress = remoteClientInfoProvider.GetReportAddress()?.ToString(),
            remoteAccessor.IpAddress,
        };
    }
}

/// <summary>
/// Called through a Castle class proxy with the library's AuthorizeInterceptor: Export needs the
/// privilege "report/export".
/// </summary>
[SysatoAuthorize("report")]
public class ReportService
{
    /// <summary>
    /// Must stay virtual: a Castle class proxy only intercepts virtual methods, so a non-virtual
    /// Export would run with no privilege check.
    /// </summary>
    [SysatoActionAuthorize("export")]
    public virtual string Export() => "exported";
}

public class ExampleItem
{
    [Display(Name = "名称")]
    public string Name { get; set; }

    [Display(Name = "创建时间")]
    public DateTime CreatedAt { get; set; }

    [Display(Name = "启用")]
    public bool Enabled { get; set; }

    /// <summary>
    /// Excluded from export; the unmarked Name, CreatedAt and Enabled are exported.
    /// </summary>
    [ExcelExport(Export = false)]
    public string Secret { get; set; }
}

[DynamicForm(Label = "示例")]
public class ExampleForm
{
    [Required, StringLength(20), Display(Name = "名称")]
    public string Name { get; set; }

    public int Count { get; set; }
}
