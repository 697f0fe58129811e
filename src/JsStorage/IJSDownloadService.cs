/*
 * Contract for browser downloads, either from a file path or from a stream, each returning the
 * bool result reported by JavaScript.
 */
using System.IO;
using System.Threading.Tasks;
using Eltavo.Miscellaneous;

namespace Eltavo.Blazor.JsStorage;

public interface IJSDownloadService
{
    Task<bool> DownloadFile(string filename, string? downloadName = null, string contentType = "application/octet-stream");
    Task<bool> DownloadStream(Stream stream, string downloadName, string contentType = "application/octet-stream");
}
