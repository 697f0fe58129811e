/*
 * Implements string storage over the browser's sessionStorage using synchronous interop calls, so
 * data lasts only for the browser session.
 */
using Microsoft.JSInterop;

namespace Eltavo.Blazor.JsStorage;

public class SessionStorageService : AbstractStorageService, ISessionStorageService
{
    private readonly IJSInProcessRuntime _jsRuntime;

    /// <summary>
    /// The cast throws when the runtime is not in-process, as with a server-side circuit.
    /// </summary>
    public SessionStorageService(IJSRuntime jsRuntime) => 
        _jsRuntime = (IJSInProcessRuntime)jsRuntime;

    public override void WriteData(string key, string value) => _jsRuntime.InvokeVoid("sessionStorage.setItem", key, value);

    public override void RemoveData(string key) => _jsRuntime.InvokeVoid("sessionStorage.removeItem", key);

    /// <summary>
    /// sessionStorage.getItem returns null for a missing key, which comes back here as null.
    /// </summary>
    public override string? ReadData(string key) => _jsRuntime.Invoke<string?>("sessionStorage.getItem", key);

    public override void Clear() => _jsRuntime.InvokeVoid("sessionStorage.clear");
}
