/*
 * Base for the page tests. It wires MudBlazor and the app's services to a SQLite file in the temp
 * folder, and seeds rows before each page render. Pages are rendered as the body of MainLayout.
 * After the test, the renderer is disposed and the file is removed.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Server.Client.Extensions;
using Server.Client.Layout;
using Server.Data;

namespace Server.Tests;

// Each test gets the app's own services over a temporary SQLite file filled with the starting rows.
public abstract class ScanTerminalContext : BunitContext, IAsyncLifetime
{
    /// <summary>
    /// A new GUID per instance keeps test classes running in parallel from sharing a database file.
    /// </summary>
    private readonly string databasePath = Path.Combine(Path.GetTempPath(), $"scan-terminal-{Guid.NewGuid():N}.db");

    protected ScanTerminalContext()
    {
        // Loose mode returns default results for JS calls that no test has set up, instead of
        // throwing.
        JSInterop.Mode = JSRuntimeMode.Loose;
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        Services.AddMudServices();
        Services.AddScanTerminalServices($"Data Source={databasePath}");
    }

    protected AppDbContext CreateDbContext() => Services.GetRequiredService<IDbContextFactory<AppDbContext>>().CreateDbContext();

    protected string CurrentUri => Services.GetRequiredService<NavigationManager>().Uri;

    protected IRenderedComponent<MainLayout> RenderInLayout<TPage>(Action<ComponentParameterCollectionBuilder<TPage>> parameters) where TPage : IComponent
    {
        using (var db = CreateDbContext())
        {
            // Seeding runs on every call, before the page renders and reads the data.
            SeedData.Initialize(db);
        }
        return Render<MainLayout>(p => p.Add(l => l.Body!, parameters));
    }

    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    async Task IAsyncLifetime.DisposeAsync()
    {
        await DisposeAsync();
        // Pooled connections can keep the file open, so the pools are cleared before the file is
        // deleted.
        SqliteConnection.ClearAllPools();
        File.Delete(databasePath);
    }
}
