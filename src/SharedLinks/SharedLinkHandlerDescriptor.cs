/*
 * Registers shared link handlers as descriptors pairing a kind and display name with a handler
 * type, and resolves the handler for a kind from a service provider. Descriptors are added once
 * per handler type, and lookups by kind take the first match.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Localization;

namespace OrchardCore.DataPipelines.SharedLinks;

public sealed class SharedLinkHandlerDescriptor
{
    public SharedLinkHandlerDescriptor(string kind, LocalizationSource displayName, Type type)
    {
        // Kind must be non-empty and type non-null; the display name is not checked.
        ArgumentException.ThrowIfNullOrEmpty(kind);
        ArgumentNullException.ThrowIfNull(type);

        Kind = kind;
        DisplayName = displayName;
        Type = type;
    }

    public string Kind { get; }

    public LocalizationSource DisplayName { get; }

    public Type Type { get; }
}

public sealed class SharedLinkHandlerOptions
{
    private readonly List<SharedLinkHandlerDescriptor> _handlers = [];

    public IReadOnlyList<SharedLinkHandlerDescriptor> Handlers => _handlers;

    public SharedLinkHandlerOptions Add(SharedLinkHandlerDescriptor descriptor)
    {
        ArgumentNullException.ThrowIfNull(descriptor);

        // Duplicates are detected by handler Type, not Kind, so two types declaring the same kind
        // are both kept and GetHandler returns the earlier one.
        if (!_handlers.Exists(handler => handler.Type == descriptor.Type))
        {
            _handlers.Add(descriptor);
        }

        return this;
    }

    /// <summary>
    /// The handler registered for the kind, resolved from the services; null when there is none.
    /// </summary>
    public ISharedLinkHandler GetHandler(string kind, IServiceProvider services)
    {
        var descriptor = _handlers.Find(handler => handler.Kind == kind);
        // GetRequiredService throws if the descriptor's type is not registered in the container,
        // rather than returning null.
        return descriptor is null ? null : (ISharedLinkHandler)services.GetRequiredService(descriptor.Type);
    }
}
