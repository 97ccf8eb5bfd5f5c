/*
 * The stored state of one shared link: what it points to, the hash of its access token, its time
 * and use limits, and its recipients.
 */
using System;
using System.Collections.Generic;

namespace OrchardCore.DataPipelines.SharedLinks;

public sealed class SharedLink
{
    public long Id { get; set; }

    public string LinkId { get; set; }

    public string Kind { get; set; }

    public string ResourceId { get; set; }

    public string Title { get; set; }

    public string SourceName { get; set; }

    public string TokenHash { get; set; }

    public DateTime CreatedUtc { get; set; }

    public DateTime ExpiresUtc { get; set; }

    public DateTime? RevokedUtc { get; set; }

    public int MaxUses { get; set; }

    public int Uses { get; set; }

    public DateTime? LastUsedUtc { get; set; }

    public Dictionary<string, string> Properties { get; set; } = new(StringComparer.Ordinal);

    public List<string> RecipientUserIds { get; set; } = [];

    public List<string> RecipientNames { get; set; } = [];

    /// <summary>
    /// A MaxUses of zero or less means unlimited; with MaxUses 2, the link is used up once Uses
    /// reaches 2.
    /// </summary>
    public bool IsUsedUp => MaxUses > 0 && Uses >= MaxUses;

    /// <summary>
    /// Active means not revoked, expiry strictly after utcNow, and not used up; the token and
    /// recipient checks in SharedLinkManager.UseAsync are not part of it.
    /// </summary>
    public bool IsActive(DateTime utcNow)
        => RevokedUtc is null && ExpiresUtc > utcNow && !IsUsedUp;
}
