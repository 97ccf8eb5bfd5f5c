/*
 * Serves as the tests' shared-link handler of kind "report": opening a link returns its ResourceId
 * as content. DeletedAsync records each deleted link in a static list that the delete test checks.
 * The list is shared by all tests and never cleared.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using OrchardCore.DataPipelines.SharedLinks;
using OrchardCore.Localization;

namespace OrchardCore.DataPipelines.Tests;

public sealed class TestHandler : ISharedLinkHandler
{
    public static string Kind => "report";
    public static LocalizationSource DisplayName => _ => new LocalizedString("Report", "Report");

    public static List<SharedLink> Deleted { get; } = [];

    public Task<IActionResult> OpenAsync(SharedLink link, HttpContext httpContext)
        => Task.FromResult<IActionResult>(new ContentResult { Content = link.ResourceId });

    public Task DeletedAsync(SharedLink link)
    {
        Deleted.Add(link);
        return Task.CompletedTask;
    }
}
