/*
 * Drives the example page through Playwright the way a person would, filling inputs and clicking
 * buttons, then checks both the page's #result text and the browser storage itself. Each test gets
 * a fresh page from the shared ExampleApp fixture, and the helpers Open, Write, Read and Stored
 * wrap the repeated page steps.
 */
using Microsoft.Playwright;
using Xunit;
using static Microsoft.Playwright.Assertions;

namespace JsStorage.Tests;

/// <summary>
/// Each job through the example page, as a person would use it.
/// </summary>
public class JobTests(ExampleApp app) : IClassFixture<ExampleApp>
{
    /// <summary>
    /// Browser.NewPageAsync creates a new browser context per page, so storage written by other
    /// tests does not leak in; the storage select must be set before any write.
    /// </summary>
    private async Task<IPage> Open(string storage = "local")
    {
        var page = await app.Browser.NewPageAsync();
        await page.GotoAsync(app.Url);
        await page.SelectOptionAsync("#storage", storage);
        return page;
    }

    private static async Task Write(IPage page, string button, string key, string value)
    {
        await page.FillAsync("#key", key);
        await page.FillAsync("#value", value);
        await page.ClickAsync(button);
    }

    private static async Task<string> Read(IPage page, string button, string key)
    {
        await page.FillAsync("#key", key);
        await page.ClickAsync(button);
        return await page.InnerTextAsync("#result");
    }

    /// <summary>
    /// Reads the browser storage directly, bypassing the page; storage is spliced in as the global
    /// name, while key is passed as a script argument, and getItem returns null for missing keys.
    /// </summary>
    private static Task<string?> Stored(IPage page, string storage, string key) =>
        page.EvaluateAsync<string?>($"key => {storage}.getItem(key)", key);

    [Theory]
    [InlineData("local", "localStorage")]
    [InlineData("session", "sessionStorage")]
    public async Task StoresStrings(string storage, string jsStorage)
    {
        var page = await Open(storage);
        await Write(page, "#write", "a", "one");
        await Write(page, "#write", "b", "two");
        Assert.Equal("one", await Stored(page, jsStorage, "a"));
        // Summing both storages checks that the two writes landed only in the chosen one.
        Assert.Equal(2, await page.EvaluateAsync<int>("localStorage.length + sessionStorage.length"));
        Assert.Equal("two", await Read(page, "#read", "b"));

        // #remove acts on the key still in #key, here b from the last Write.
        await page.ClickAsync("#remove");
        Assert.Null(await Stored(page, jsStorage, "b"));
        Assert.Equal("(null)", await Read(page, "#read", "b"));
        Assert.Equal("one", await Read(page, "#read", "a"));

        await page.ClickAsync("#clear");
        Assert.Equal(0, await page.EvaluateAsync<int>($"{jsStorage}.length"));
    }

    [Fact]
    public async Task StoresTypedValuesAsJson()
    {
        var page = await Open("session");
        await Write(page, "#write-typed", "list", "a,b");
        // Comma-separated input is stored as a JSON array, and reading it shows the item count in
        // brackets followed by the items.
        Assert.Equal("[\"a\",\"b\"]", await Stored(page, "sessionStorage", "list"));
        Assert.Equal("[2] a,b", await Read(page, "#read-typed", "list"));

        // Empty input stores an empty string, which reads back as the default value, the same as a
        // key that was never written.
        await Write(page, "#write-typed", "list", "");
        Assert.Equal("", await Stored(page, "sessionStorage", "list"));
        Assert.Equal("(default)", await Read(page, "#read-typed", "list"));
        Assert.Equal("(default)", await Read(page, "#read-typed", "missing"));
    }

    /// <summary>
    /// With an empty name the download falls back to sample.txt.
    /// </summary>
    [Theory]
    [InlineData("report.txt", "report.txt")]
    [InlineData("", "sample.txt")]
    public async Task DownloadsFile(string name, string savedAs)
    {
        var page = await Open();
        await page.FillAsync("#name", name);
        var download = await page.RunAndWaitForDownloadAsync(() => page.ClickAsync("#download-file"));
        Assert.Equal(savedAs, download.SuggestedFilename);
        Assert.Equal("A file that the example downloads.\n", File.ReadAllText(await download.PathAsync()));
        // Expect retries until #result shows True, so the check waits for the page to update.
        await Expect(page.Locator("#result")).ToHaveTextAsync("True");
    }

    [Fact]
    public async Task MissingFileGivesFalseAndNoDownload()
    {
        var page = await Open();
        var downloads = 0;
        // Counts every download event the page raises.
        page.Download += (_, _) => downloads++;
        await page.FillAsync("#path", "files/missing.txt");
        await page.ClickAsync("#download-file");
        // Waiting for False first gives any download a chance to fire before the count is checked.
        await Expect(page.Locator("#result")).ToHaveTextAsync("False");
        Assert.Equal(0, downloads);
    }

    [Fact]
    public async Task DownloadsStream()
    {
        var page = await Open();
        // The é checks that non-ASCII text survives the round trip; File.ReadAllText decodes UTF-8
        // by default.
        await page.FillAsync("#text", "typed text, é");
        await page.FillAsync("#name", "notes.txt");
        var download = await page.RunAndWaitForDownloadAsync(() => page.ClickAsync("#download-stream"));
        Assert.Equal("notes.txt", download.SuggestedFilename);
        Assert.Equal("typed text, é", File.ReadAllText(await download.PathAsync()));
        await Expect(page.Locator("#result")).ToHaveTextAsync("True");
    }
}
