/*
 * Serves GET shared-links/{linkId}?token=...: the manager checks the link and counts the use, then
 * the handler registered for the link's kind builds the response. Any refusal becomes a status
 * code with the result's name as the body.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace OrchardCore.DataPipelines.SharedLinks;

public sealed class SharedLinksController : Controller
{
    private readonly ISharedLinkManager _manager;
    private readonly SharedLinkHandlerOptions _handlerOptions;

    public SharedLinksController(ISharedLinkManager manager, IOptions<SharedLinkHandlerOptions> handlerOptions)
    {
        _manager = manager;
        _handlerOptions = handlerOptions.Value;
    }

    [HttpGet("shared-links/{linkId}")]
    public async Task<IActionResult> Open(string linkId, string token)
    {
        // On Allowed the use is already counted, with Uses raised and LastUsedUtc set, before the
        // handler runs.
        var (result, link) = await _manager.UseAsync(linkId, token, User, HttpContext.RequestAborted);
        if (result == SharedLinkAccessResult.Allowed)
        {
            var handler = _handlerOptions.GetHandler(link.Kind, HttpContext.RequestServices);
            if (handler is not null)
            {
                return await handler.OpenAsync(link, HttpContext);
            }

            // A link whose kind has no handler is answered like a missing link, although its use
            // has been counted.
            result = SharedLinkAccessResult.NotFound;
        }

        // Expired and UsedUp give 410 and NotARecipient gives 403. NotFound and InvalidToken both
        // give 404, so only the body tells them apart.
        var statusCode = result switch
        {
            SharedLinkAccessResult.Expired or SharedLinkAccessResult.UsedUp => 410,
            SharedLinkAccessResult.NotARecipient => 403,
            _ => 404,
        };

        return StatusCode(statusCode, result.ToString());
    }
}
