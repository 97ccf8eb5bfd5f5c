using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using OrchardCore.DataPipelines.SharedLinks;

namespace OrchardCore.DataPipelines;

/// <summary>
/// Called by the host, which registers its own users and mail services.
/// </summary>
public sealed class Startup
{
    public void ConfigureServices(IServiceCollection services)
    {
        services.TryAddSingleton(TimeProvider.System);
        services.AddSingleton<ISharedLinkManager, SharedLinkManager>();
    }
}
