/*
 * Runs a small web host that registers an in-memory user store with one user, the logging mail
 * service, a text shared-link handler and the module's services. It then starts the server,
 * creates a shared link to "report-42" and prints the address that opens it.
 * Startup.ConfigureServices must run before Build so that ISharedLinkManager can be resolved
 * afterwards.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Localization;
using OrchardCore.DataPipelines;
using OrchardCore.DataPipelines.SharedLinks;
using OrchardCore.Email;
using OrchardCore.Localization;
using OrchardCore.Users;

var builder = WebApplication.CreateBuilder(args);
// Adds the module's assembly as an application part so that MapControllers finds
// SharedLinksController.
builder.Services.AddControllers().AddApplicationPart(typeof(Startup).Assembly);
var users = new UserStore();
users.Users.Add(new User { Id = "1", UserName = "admin", Email = "admin@example.com" });
builder.Services.AddSingleton(users).AddSingleton<MailService>().AddSharedLinkHandler<TextHandler>();
new Startup().ConfigureServices(builder.Services);

var app = builder.Build();
app.MapControllers();
// StartAsync returns once the server is listening, so the link can be created and printed while
// WaitForShutdownAsync keeps the host running.
await app.StartAsync();
var shared = await app.Services.GetRequiredService<ISharedLinkManager>()
    .CreateAsync(new SharedLinkRequest { Kind = TextHandler.Kind, ResourceId = "report-42", Title = "Report 42" });
// Joins the first listening address with the link's Url, which carries the token in its query.
Console.WriteLine(app.Urls.First() + shared.Url);
await app.WaitForShutdownAsync();

internal sealed class TextHandler : ISharedLinkHandler
{
    /// <summary>
    /// Kind is the key that the controller later passes to GetHandler to find this handler for an
    /// opened link.
    /// </summary>
    public static string Kind => "text";
    public static LocalizationSource DisplayName => _ => new LocalizedString("Text", "Text");

    public Task<IActionResult> OpenAsync(SharedLink link, HttpContext httpContext)
        => Task.FromResult<IActionResult>(new ContentResult { Content = link.ResourceId });
}
