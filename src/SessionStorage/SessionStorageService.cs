/*
 * Wraps browser session storage by calling functions in a JavaScript module loaded through JS
 * interop. The import runs lazily on the first read, write, remove or clear, and every later call
 * awaits the same cached task.
 */
using Eltavo.Blazor.JsStorage;
using Eltavo.Miscellaneous;
using Microsoft.JSInterop;
using System.Text.Encodings.Web;

namespace Eltavo.Blazor.SessionStorage;

public class SessionStorageService
    : ISessionStorageService
{
    /// <summary>
    /// The URL-encoded assembly version goes into the import query string, so a new version yields
    /// a different script URL.
    /// </summary>
    private static readonly string _version = UrlEncoder.Default.Encode(VersionHelper.GetVersion(typeof(SessionStorageService)));

    private readonly Lazy<Task<IJSObjectReference>> _moduleTask;

    public SessionStorageService(IJSRuntime jsRuntime)
    {
        _moduleTask = new(() => jsRuntime.InvokeAsync<IJSObjectReference>("import", $"./_content/{GetType().Assembly.GetName().Name}/storageHelper.js?cacheVersion={_version}").AsTask());
    }

    public async ValueTask DisposeAsync()
    {
        // Skips disposal when nothing was imported, so disposing never triggers an import.
        if (_moduleTask.IsValueCreated)
        {
            IJSObjectReference module = await _moduleTask.Value;
            await module.DisposeAsync();
        }
    }

    public async Task WriteData(String key, String? value)
    {
        var module = await _moduleTask.Value;
        await module.InvokeVoidAsync("writeToSessionStorage", key, value);
    }

    public async Task RemoveData(String key)
    {
        var module = await _moduleTask.Value;
        await module.InvokeVoidAsync("removeFromSessionStorage", key);
    }

    public async Task<String?> ReadData(String key)
    {
        var module = await _moduleTask.Value;
        return await module.InvokeAsync<String?>("readFromSessionStorage", key);
    }

    public async Task Clear()
    {
        var module = await _moduleTask.Value;
        await module.InvokeVoidAsync("clearSessionStorage");
    }
}
