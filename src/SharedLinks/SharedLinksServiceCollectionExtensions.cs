/*
 * Registers a shared link handler type as a scoped service and records its descriptor in
 * SharedLinkHandlerOptions.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace OrchardCore.DataPipelines.SharedLinks;

public static class SharedLinksServiceCollectionExtensions
{
    public static IServiceCollection AddSharedLinkHandler<THandler>(this IServiceCollection services)
        where THandler : class, ISharedLinkHandler
    {
        // TryAddScoped keeps an existing registration, so calling this twice for one type adds the
        // service once.
        services.TryAddScoped<THandler>();
        // Kind and DisplayName are read statically from THandler; a repeated descriptor for the
        // same type is ignored by Add.
        services.Configure<SharedLinkHandlerOptions>(options => options.Add(new SharedLinkHandlerDescriptor(THandler.Kind, THandler.DisplayName, typeof(THandler))));
        return services;
    }
}
