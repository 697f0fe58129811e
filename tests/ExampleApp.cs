/*
 * Starts the example app as a child dotnet process on a free loopback port, waits until it answers
 * HTTP, then launches Chromium through Playwright. xUnit hands the shared Browser and Url to test
 * classes and disposes all of it afterwards.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Microsoft.Playwright;
using Xunit;

namespace JsStorage.Tests;

/// <summary>
/// Starts the example app on a free loopback port and headless Chromium against it.
/// </summary>
public sealed class ExampleApp : IAsyncLifetime
{
    private Process? _server;
    private IPlaywright? _playwright;

    public IBrowser Browser { get; private set; } = null!;
    public string Url { get; private set; } = "";

    public async Task InitializeAsync()
    {
        // Port 0 lets the operating system pick a free port; the listener is stopped so the server
        // can bind that port instead.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
        listener.Stop();
        _server = Process.Start(new ProcessStartInfo("dotnet", $"run --no-build --urls {Url}")
        {
            WorkingDirectory = Path.Combine(AppContext.BaseDirectory, "../../../../example")
        });
        using var http = new HttpClient();
        // Polls every 500 ms; once 120 retries have failed the exception is no longer caught and
        // propagates, after roughly a minute.
        for (var tries = 0; ; tries++)
        {
            try { await http.GetStringAsync(Url); break; }
            catch (HttpRequestException) when (tries < 120) { await Task.Delay(500); }
        }
        _playwright = await Playwright.CreateAsync();
        Browser = await _playwright.Chromium.LaunchAsync(new() { ExecutablePath = "/usr/bin/chromium" });
    }

    public async Task DisposeAsync()
    {
        if (Browser != null)
            await Browser.DisposeAsync();
        _playwright?.Dispose();
        _server?.Kill(true);
    }
}
