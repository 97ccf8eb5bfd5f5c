/*
 * Carries the caller's input for creating a shared link and the outcome handed back, including the
 * URL and who was emailed.
 */
using System;
using System.Collections.Generic;

namespace OrchardCore.DataPipelines.SharedLinks;

public sealed class SharedLinkRequest
{
    public string Kind { get; set; }

    public string ResourceId { get; set; }

    public string Title { get; set; }

    public string SourceName { get; set; }

    public Dictionary<string, string> Properties { get; set; } = new(StringComparer.Ordinal);

    /// <summary>
    /// Recipient entries are user names, resolved to users on creation.
    /// </summary>
    public IReadOnlyList<string> Recipients { get; set; } = Array.Empty<string>();

    /// <summary>
    /// Defaults to seven days.
    /// </summary>
    public TimeSpan Lifetime { get; set; } = TimeSpan.FromDays(7);

    /// <summary>
    /// Zero, the default, leaves the link with unlimited uses.
    /// </summary>
    public int MaxUses { get; set; }

    public string Subject { get; set; }

    public string Message { get; set; }

    /// <summary>
    /// On by default, so recipients are emailed unless the caller turns it off.
    /// </summary>
    public bool NotifyByEmail { get; set; } = true;
}

public sealed class SharedLinkResult
{
    public SharedLink Link { get; set; }

    public string Url { get; set; }

    public IReadOnlyList<string> Notified { get; set; } = Array.Empty<string>();
}
