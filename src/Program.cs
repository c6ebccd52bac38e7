/*
 * Configures interactive server-side Razor components with MudBlazor. It registers the data
 * services against the "Default" connection string, seeds the database once at startup and serves
 * everything under "/scan-terminal".
 */
using Microsoft.EntityFrameworkCore;
using MudBlazor.Services;
using Server.Client;
using Server.Client.Extensions;
using Server.Data;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddMudServices();
builder.Services.AddScanTerminalServices(builder.Configuration.GetConnectionString("Default")!);

var app = builder.Build();

// Seeding runs before the app starts handling requests, using a context created and disposed just
// for that step.
using (var db = app.Services.GetRequiredService<IDbContextFactory<AppDbContext>>().CreateDbContext())
{
    SeedData.Initialize(db);
}

// The path base comes before routing so that routes are matched with "/scan-terminal" removed from
// the path.
app.UsePathBase("/scan-terminal");
app.UseRouting();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

app.Run();
