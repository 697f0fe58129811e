/*
 * Defines string key-value storage and a typed layer over it. AbstractStorageService leaves the
 * string operations to subclasses and hands out TypedStorageService wrappers. Each wrapper stores
 * values as JSON strings through the same underlying service.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Microsoft.JSInterop;

namespace Eltavo.Blazor.JsStorage;

public interface IStorageService : IStorageService<string>
{
    IStorageService<T> AsTyped<T>();
}

public interface IStorageService<T>
{
    void WriteData(string key, T value);
    void RemoveData(string key);
    T? ReadData(string key);

    void Clear();
    
    /// <summary>
    /// Write or read data. The same as <see cref="IStorageService.WriteData"/>, <see cref="IStorageService.ReadData"/>
    /// </summary>
    T? this[string key] { get => ReadData(key); set => WriteData(key, value); }
}
    
public abstract class AbstractStorageService : IStorageService
{
    /// <summary>
    /// Caches one typed wrapper per type argument, so every wrapper for a given T on this instance
    /// is the same object.
    /// </summary>
    private readonly Dictionary<Type, object> _storageServices = new();
    
    public abstract void WriteData(string key, string value);

    public abstract void RemoveData(string key);

    public abstract string? ReadData(string key);

    public abstract void Clear();

    public IStorageService<T> AsTyped<T>()
    {
        // A second call with the same T returns the cached wrapper instead of creating a new one.
        if (_storageServices.TryGetValue(typeof(T), out object ss))
            return (TypedStorageService<T>)ss;
        ss = new TypedStorageService<T>(this);
        _storageServices[typeof(T)] = ss;
        return (TypedStorageService<T>)ss;
    }
}

internal sealed class TypedStorageService<T>(IStorageService internalStorageService) : IStorageService<T>
{
    private IStorageService _internalStorageService { get; } = internalStorageService;

    public T? this[string key] { get => ReadData(key); set => WriteData(key, value); }

    public void RemoveData(string key) => _internalStorageService.RemoveData(key);

    public T? ReadData(string key)
    {
        var json = _internalStorageService.ReadData(key);
        // A missing key (null), an empty string or whitespace all read back as default(T).
        if (!string.IsNullOrWhiteSpace(json))
            return JsonSerializer.Deserialize<T>(json);
        return default;
    }

    public void WriteData(string key, T value)
    {
        // A null value is stored as an empty string, which ReadData turns back into default, so
        // null round-trips.
        var json = value == null ? "" : JsonSerializer.Serialize(value);
        _internalStorageService.WriteData(key, json);
    }

    public void Clear() => _internalStorageService.Clear();
}
