/*
 * Implements string storage over the browser's localStorage using synchronous interop calls, so
 * data outlives the browser session.
 */
using Microsoft.JSInterop;

namespace Eltavo.Blazor.JsStorage;

public class LocalStorageService : AbstractStorageService, ILocalStorageService
{
    private readonly IJSInProcessRuntime _jsRuntime;

    /// <summary>
    /// The cast throws when the runtime is not in-process, as with a server-side circuit.
    /// </summary>
    public LocalStorageService(IJSRuntime jsRuntime) => 
        _jsRuntime = (IJSInProcessRuntime)jsRuntime;

    public override void WriteData(string key, string value) => _jsRuntime.InvokeVoid("localStorage.setItem", key, value);

    public override void RemoveData(string key) => _jsRuntime.InvokeVoid("localStorage.removeItem", key);

    /// <summary>
    /// localStorage.getItem returns null for a missing key, which comes back here as null.
    /// </summary>
    public override string? ReadData(string key) => _jsRuntime.Invoke<string?>("localStorage.getItem", key);

    public override void Clear() => _jsRuntime.InvokeVoid("localStorage.clear");
}
