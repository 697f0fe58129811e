/*
 * Starts the Blazor WebAssembly example, mounting Home on #app and registering the storage and
 * download services.
 */
using Eltavo.Blazor.JsStorage.Extents;
using JsStorage.Example;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<Home>("#app");
builder.Services.RegisterJsStorageServices();
builder.Services.RegisterJsDownloadService();
await builder.Build().RunAsync();
