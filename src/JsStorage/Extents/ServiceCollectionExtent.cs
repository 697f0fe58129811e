/*
 * Extension methods that register the storage services and the download service as singletons, one
 * instance per interface for each container.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Eltavo.Blazor.JsStorage.Extents;

public static class ServiceCollectionExtent
{
    public static void RegisterJsStorageServices(this IServiceCollection serviceCollection)
    {
        // Both storage classes cast the runtime to IJSInProcessRuntime, so they need an in-process
        // JavaScript runtime.
        serviceCollection.AddSingleton<ILocalStorageService, LocalStorageService>();
        serviceCollection.AddSingleton<ISessionStorageService, SessionStorageService>();
    }
    
    public static void RegisterJsDownloadService(this IServiceCollection serviceCollection)
    {
        serviceCollection.AddSingleton<IJSDownloadService, DownloadService>();
    }
}
