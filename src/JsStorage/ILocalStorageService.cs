namespace Eltavo.Blazor.JsStorage;

/// <summary>
/// The browser's localStorage.
/// </summary>
public interface ILocalStorageService : IStorageService
{
}
