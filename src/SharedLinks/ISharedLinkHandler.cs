/*
 * Contract for code that serves one kind of shared link: opening it, optionally pointing back to
 * its source, and reacting when it is deleted.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using OrchardCore.Localization;

namespace OrchardCore.DataPipelines.SharedLinks;

public interface ISharedLinkHandler
{
    /// <summary>
    /// Static abstract members are read through the type parameter at registration, so a handler
    /// supplies its kind without being instantiated.
    /// </summary>
    static abstract string Kind { get; }
    static abstract LocalizationSource DisplayName { get; }

    Task<IActionResult> OpenAsync(SharedLink link, HttpContext httpContext);

    /// <summary>
    /// The default returns null, meaning the handler offers no source URL.
    /// </summary>
    string GetSourceUrl(SharedLink link, IUrlHelper urlHelper)
        => null;

    Task DeletedAsync(SharedLink link)
        => Task.CompletedTask;
}
