using System.Collections.Generic;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace OrchardCore.DataPipelines.SharedLinks;

/// <summary>
/// Outcome of an attempt to use a link, returned with the link itself.
/// </summary>
public enum SharedLinkAccessResult
{
    Allowed,
    NotFound,
    Expired,
    UsedUp,
    InvalidToken,
    NotARecipient,
}

public interface ISharedLinkManager
{
    Task<SharedLinkResult> CreateAsync(SharedLinkRequest request, CancellationToken cancellationToken = default);

    Task<SharedLink> GetAsync(string linkId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns both the access result and the link, so callers can report why access was refused.
    /// </summary>
    Task<(SharedLinkAccessResult Result, SharedLink Link)> UseAsync(
        string linkId,
        string token,
        ClaimsPrincipal user,
        CancellationToken cancellationToken = default);

    Task RevokeAsync(SharedLink link, CancellationToken cancellationToken = default);

    Task DeleteAsync(SharedLink link, CancellationToken cancellationToken = default);

    /// <summary>
    /// Paged listing; TotalCount is the full match count, not the page size.
    /// </summary>
    Task<(IReadOnlyList<SharedLink> Links, int TotalCount)> ListAsync(
        string search,
        int skip,
        int take,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// All links pointing at one resource of a given kind.
    /// </summary>
    Task<IReadOnlyList<SharedLink>> ListAsync(
        string kind,
        string resourceId,
        CancellationToken cancellationToken = default);
}
