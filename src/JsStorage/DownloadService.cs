/*
 * Triggers browser downloads of a file path or a .NET stream by calling a JavaScript module. The
 * module is imported lazily on first use and shared by both download methods. Disposal releases
 * the module only if it was imported.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using Eltavo.Miscellaneous;

namespace Eltavo.Blazor.JsStorage;

public class DownloadService : IAsyncDisposable, IJSDownloadService
{
    /// <summary>
    /// The assembly version is URL-encoded and added to the script URL as a cacheVersion query, so
    /// the import URL changes whenever the version changes.
    /// </summary>
    private static readonly string _version = System.Text.Encodings.Web.UrlEncoder.Default.Encode(
        VersionHelper.GetVersion(typeof(DownloadService)));
    
    private readonly Lazy<Task<IJSObjectReference>> _moduleTask;

    public DownloadService(IJSRuntime jsRuntime)
    {
        _moduleTask = new(() => jsRuntime.InvokeAsync<IJSObjectReference>("import",
            $"./_content/{this.GetType().Assembly.GetName().Name}/downloadHelper.js?cacheVersion={_version}").AsTask());
    }

    public async ValueTask DisposeAsync()
    {
        if (_moduleTask.IsValueCreated)
        {
            var module = await _moduleTask.Value;
            await module.DisposeAsync();
        }
    }

    public async Task<bool> DownloadFile(string filename, string? downloadName = null, 
        string contentType = "application/octet-stream")
    {
        // When no name is given, the text after the last slash is used, so "docs/report.pdf"
        // downloads as "report.pdf".
        downloadName ??= filename.Split('/').Last();
        
        var module = await _moduleTask.Value;
        return await module.InvokeAsync<bool>("downloadFile", filename, downloadName, contentType);
    }

    public async Task<bool> DownloadStream(Stream stream, string downloadName, string contentType = "application/octet-stream")
    {
        var module = await _moduleTask.Value;
        using var streamRef = new DotNetStreamReference(stream);
        return await module.InvokeAsync<bool>("downloadStream", streamRef, downloadName, contentType);
    }
}
