namespace Eltavo.Blazor.JsStorage;

/// <summary>
/// The browser's sessionStorage.
/// </summary>
public interface ISessionStorageService : IStorageService
{
}
