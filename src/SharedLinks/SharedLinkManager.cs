/*
 * Creates, checks, revokes, deletes and lists shared links kept in a dictionary keyed by LinkId.
 * Creation draws a random token, keeps only its SHA-256 hash on the link, and hands the raw token
 * out only inside the returned URL; UseAsync hashes the presented token and compares it.
 * Dictionary access and the updates in UseAsync and RevokeAsync run under a lock on the dictionary
 * itself. Deletion removes the link, then calls the handler registered for its kind, resolved from
 * a new service scope.
 */
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using OrchardCore.Email;
using OrchardCore.Users;

namespace OrchardCore.DataPipelines.SharedLinks;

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

    Task<(SharedLinkAccessResult Result, SharedLink Link)> UseAsync(
        string linkId,
        string token,
        ClaimsPrincipal user,
        CancellationToken cancellationToken = default);

    Task RevokeAsync(SharedLink link, CancellationToken cancellationToken = default);

    Task DeleteAsync(SharedLink link, CancellationToken cancellationToken = default);

    Task<(IReadOnlyList<SharedLink> Links, int TotalCount)> ListAsync(
        string search,
        int skip,
        int take,
        CancellationToken cancellationToken = default);

    Task<IReadOnlyList<SharedLink>> ListAsync(
        string kind,
        string resourceId,
        CancellationToken cancellationToken = default);
}

/// <summary>
/// Keeps the links in memory for the life of the process; safe for concurrent callers.
/// </summary>
public sealed class SharedLinkManager : ISharedLinkManager
{
    /// <summary>
    /// Also serves as the lock object; LinkId keys are compared ordinally, so case matters.
    /// </summary>
    private readonly Dictionary<string, SharedLink> _links = new(StringComparer.Ordinal);
    private readonly TimeProvider _timeProvider;
    private readonly IServiceScopeFactory _scopeFactory;
    private readonly SharedLinkHandlerOptions _handlerOptions;
    private readonly UserStore _users;
    private readonly MailService _mail;
    /// <summary>
    /// Incremented only under the lock, so Ids ascend in creation order, which ListAsync relies on
    /// for newest-first sorting.
    /// </summary>
    private long _lastId;

    public SharedLinkManager(
        TimeProvider timeProvider,
        IServiceScopeFactory scopeFactory,
        IOptions<SharedLinkHandlerOptions> handlerOptions,
        UserStore users,
        MailService mail)
    {
        _timeProvider = timeProvider;
        _scopeFactory = scopeFactory;
        _handlerOptions = handlerOptions.Value;
        _users = users;
        _mail = mail;
    }

    private DateTime UtcNow => _timeProvider.GetUtcNow().UtcDateTime;

    public async Task<SharedLinkResult> CreateAsync(SharedLinkRequest request, CancellationToken cancellationToken = default)
    {
        var now = UtcNow;
        // 32 random bytes, Base64Url-encoded so the token can sit in a query string unescaped.
        var token = NewSecret(32);
        // Every recipient name must resolve to a user; one unknown name throws before anything is
        // stored or mailed.
        var recipients = request.Recipients
            .Select(name => _users.FindByName(name) ?? throw new ArgumentException($"No user is named '{name}'.", nameof(request)))
            .ToList();
        // ExpiresUtc is now plus Lifetime, so a zero Lifetime makes the link fail as Expired on
        // first use because the check is ExpiresUtc <= now.
        var link = new SharedLink
        {
            LinkId = NewSecret(16),
            Kind = request.Kind,
            ResourceId = request.ResourceId,
            Title = request.Title,
            SourceName = request.SourceName,
            TokenHash = Hash(token),
            CreatedUtc = now,
            ExpiresUtc = now + request.Lifetime,
            MaxUses = request.MaxUses,
            Properties = request.Properties,
            RecipientUserIds = recipients.Select(user => user.Id).ToList(),
            RecipientNames = recipients.Select(user => user.UserName).ToList(),
        };

        lock (_links)
        {
            link.Id = ++_lastId;
            _links.Add(link.LinkId, link);
        }

        // This is the only place the raw token appears; once the result is dropped, the link can
        // be checked but its URL cannot be rebuilt.
        var result = new SharedLinkResult { Link = link, Url = $"/shared-links/{link.LinkId}?token={token}" };
        if (request.NotifyByEmail)
        {
            // An empty subject falls back to the title.
            var subject = string.IsNullOrEmpty(request.Subject) ? request.Title : request.Subject;
            var notified = new List<string>();
            // Recipients without an email address are skipped silently, and only sends that report
            // success are added to Notified.
            foreach (var user in recipients.Where(user => !string.IsNullOrEmpty(user.Email)))
            {
                if (await _mail.SendAsync(user.Email, subject, $"{request.Message}\n\n{result.Url}"))
                {
                    notified.Add(user.UserName);
                }
            }

            // When NotifyByEmail is false, Notified keeps its empty default.
            result.Notified = notified;
        }

        return result;
    }

    public Task<SharedLink> GetAsync(string linkId, CancellationToken cancellationToken = default)
    {
        lock (_links)
        {
            return Task.FromResult(Find(linkId));
        }
    }

    public Task<(SharedLinkAccessResult Result, SharedLink Link)> UseAsync(
        string linkId,
        string token,
        ClaimsPrincipal user,
        CancellationToken cancellationToken = default)
    {
        lock (_links)
        {
            var link = Find(linkId);
            var now = UtcNow;
            // Checks run in a fixed order and the first failure wins: missing link, bad token,
            // revoked or expired (both reported as Expired), used up, then recipient. A link with
            // no recipients admits anyone holding the token; otherwise the caller's NameIdentifier
            // claim must be in the list, and a null user fails.
            var result =
                link is null ? SharedLinkAccessResult.NotFound
                : string.IsNullOrEmpty(token) || Hash(token) != link.TokenHash ? SharedLinkAccessResult.InvalidToken
                : link.RevokedUtc is not null || link.ExpiresUtc <= now ? SharedLinkAccessResult.Expired
                : link.IsUsedUp ? SharedLinkAccessResult.UsedUp
                : link.RecipientUserIds.Count > 0 && !link.RecipientUserIds.Contains(user?.FindFirst(ClaimTypes.NameIdentifier)?.Value)
                    ? SharedLinkAccessResult.NotARecipient
                : SharedLinkAccessResult.Allowed;

            // Only an allowed use is counted, so failed attempts never exhaust MaxUses; the
            // counting happens inside the lock so two callers cannot both take the last use.
            if (result == SharedLinkAccessResult.Allowed)
            {
                link.Uses++;
                link.LastUsedUtc = now;
            }

            // The link is returned even on failure (null only for NotFound), letting callers show
            // details.
            return Task.FromResult((result, link));
        }
    }

    public Task RevokeAsync(SharedLink link, CancellationToken cancellationToken = default)
    {
        lock (_links)
        {
            // Revocation only stamps the time; the link stays listed and UseAsync reports it as
            // Expired.
            link.RevokedUtc = UtcNow;
        }

        return Task.CompletedTask;
    }

    public async Task DeleteAsync(SharedLink link, CancellationToken cancellationToken = default)
    {
        lock (_links)
        {
            _links.Remove(link.LinkId);
        }

        // Handlers are registered as scoped services, so a scope is created to resolve one outside
        // any request.
        await using var scope = _scopeFactory.CreateAsyncScope();
        // A kind with no registered handler just skips the callback; the link is already removed
        // either way.
        var handler = _handlerOptions.GetHandler(link.Kind, scope.ServiceProvider);
        if (handler is not null)
        {
            await handler.DeletedAsync(link);
        }
    }

    public Task<(IReadOnlyList<SharedLink> Links, int TotalCount)> ListAsync(
        string search,
        int skip,
        int take,
        CancellationToken cancellationToken = default)
    {
        lock (_links)
        {
            // An empty search matches everything; otherwise it is a case-insensitive substring
            // test on Title or SourceName.
            var matches = _links.Values
                .Where(link => string.IsNullOrEmpty(search) || Matches(link.Title, search) || Matches(link.SourceName, search))
                .OrderByDescending(link => link.Id)
                .ToList();

            // TotalCount is counted before paging: with 25 matches, skip 20 and take 10 return 5
            // links and a total of 25.
            return Task.FromResult<(IReadOnlyList<SharedLink>, int)>((matches.Skip(skip).Take(take).ToList(), matches.Count));
        }
    }

    /// <summary>
    /// Exact, case-sensitive match on both kind and resource id, in dictionary order rather than
    /// sorted.
    /// </summary>
    public Task<IReadOnlyList<SharedLink>> ListAsync(
        string kind,
        string resourceId,
        CancellationToken cancellationToken = default)
    {
        lock (_links)
        {
            return Task.FromResult<IReadOnlyList<SharedLink>>(
                _links.Values.Where(link => link.Kind == kind && link.ResourceId == resourceId).ToList());
        }
    }

    /// <summary>
    /// Callers hold the lock; a null id returns null because Dictionary lookups reject null keys.
    /// </summary>
    private SharedLink Find(string linkId)
        => linkId is not null && _links.TryGetValue(linkId, out var link) ? link : null;

    private static bool Matches(string text, string search)
        => text is not null && text.Contains(search, StringComparison.OrdinalIgnoreCase);

    private static string NewSecret(int byteCount)
        => Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(byteCount));

    /// <summary>
    /// Uppercase hex of the SHA-256 of the UTF-8 bytes, so the same token always yields the same
    /// string for comparison with TokenHash.
    /// </summary>
    private static string Hash(string token)
        => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token)));
}
