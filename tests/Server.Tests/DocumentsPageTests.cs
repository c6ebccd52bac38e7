/*
 * Tests the document list and home pages on seeded data. It covers which documents and fields the
 * cards show, navigation from the back and add buttons, the settings panel and its barcode field,
 * the loading overlay, and refreshing after a save. GatedDocumentTypeService holds the type lookup
 * behind a task, so a test can inspect the page before its data arrives.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Server.Client.Layout;
using Server.Client.Pages;
using Server.Services;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Tests;

public class DocumentsPageTests : ScanTerminalContext
{
    private IRenderedComponent<MainLayout> RenderDocuments(string docType)
    {
        var cut = RenderInLayout<Documents>(p => p.Add(d => d.DocType, docType));
        cut.WaitForElement(".mud-card");
        return cut;
    }

    /// <summary>
    /// Matches plain buttons and menu items by trimmed text; First throws when none match.
    /// </summary>
    private static IElement Button(IRenderedComponent<MainLayout> cut, string text) =>
        cut.FindAll("button, .mud-menu-item").First(b => b.TextContent.Trim() == text);

    [Fact]
    public void HomeShowsEachDocumentTypeWithItsLink()
    {
        var cut = RenderInLayout<Home>(_ => { });

        cut.WaitForAssertion(() => Assert.Equal(
            ["Documents/RM", "Documents/EX", "Documents/TR"],
            cut.FindAll("a.mud-button").Select(a => a.GetAttribute("href"))));
    }

    [Fact]
    public async Task CardsListOnlyOpenDocumentsOfTheTypeWithTheFieldsOfItsOperationType()
    {
        var rm = RenderDocuments("RM");
        // Exactly these two links, in this order, are expected; any other document of the type
        // must be left out.
        Assert.Equal(["Documents/RM/RM000001", "Documents/RM/RM000002"], rm.FindAll("a.mud-link").Select(a => a.GetAttribute("href")));
        var card = rm.Find(".mud-card").TextContent;
        Assert.Contains("Quinta das Galinhas", card);
        Assert.Contains("Armazém Principal", card);
        Assert.Contains("background-color: #2E7D32", rm.Find(".mud-chip").GetAttribute("style"));
        Assert.Contains("Aberto", rm.Find(".mud-chip").TextContent);

        await DisposeComponentsAsync();
        var ex = RenderDocuments("EX").Find(".mud-card").TextContent;
        Assert.Contains("Armazém Principal", ex);
        Assert.Contains("Supermercado Central", ex);

        await DisposeComponentsAsync();
        var tr = RenderDocuments("TR").Find(".mud-card").TextContent;
        Assert.Contains("Armazém Principal", tr);
        Assert.Contains("Câmara Frigorífica", tr);
        // The name shown on the receipt card must be absent here, since this type's card shows the
        // fields of a different operation type.
        Assert.DoesNotContain("Quinta das Galinhas", tr);
    }

    [Fact]
    public void BackButtonGoesHome()
    {
        var cut = RenderDocuments("RM");

        // The first rounded-0 button is the back button; the second, used in later tests, opens
        // the settings panel.
        cut.FindAll("button.rounded-0")[0].Click();

        Assert.Equal("http://localhost/scan-terminal", CurrentUri);
    }

    [Fact]
    public async Task AddMenuOnReceiptsAndAddButtonOnShipmentsOpenANewDocument()
    {
        var rm = RenderDocuments("RM");
        foreach (var (item, uri) in new[] { ("Requisição a Fornecedor", "Documents/RM/new?fromRF=true"), ("Novo", "Documents/RM/new") })
        {
            // Waits for any menu left open by the previous pass to close before opening it again,
            // so the next wait sees a fresh popover.
            rm.WaitForAssertion(() => Assert.Empty(rm.FindAll(".mud-popover-open")));
            rm.Find(".mud-fab").Click();
            rm.WaitForElement(".mud-popover-open");
            Button(rm, item).Click();
            rm.WaitForAssertion(() => Assert.Equal("http://localhost/scan-terminal/" + uri, CurrentUri));
        }

        await DisposeComponentsAsync();
        // Here the floating button navigates at once instead of opening a menu, and the URI is
        // checked without waiting.
        RenderDocuments("EX").Find(".mud-fab").Click();
        Assert.Equal("http://localhost/scan-terminal/Documents/EX/new", CurrentUri);
    }

    [Fact]
    public void EnterInTheBarcodeFieldClosesTheSettingsAndSaysNotImplemented()
    {
        var cut = RenderDocuments("RM");

        cut.FindAll("button.rounded-0")[1].Click();
        cut.Find("input").Input("RM000002");
        cut.Find("input").KeyDown(new KeyboardEventArgs { Key = "Enter" });

        Assert.Empty(cut.FindAll("input"));
        cut.WaitForAssertion(() => Assert.Contains("Não implementado", cut.Find(".mud-snackbar").TextContent));
    }

    [Fact]
    public void TerminalSettingsButtonReachesTheLayoutAndTheCrossClosesThePanel()
    {
        var cut = RenderDocuments("RM");

        cut.FindAll("button.rounded-0")[1].Click();
        Button(cut, "Configurações do Terminal").Click();
        cut.WaitForAssertion(() => Assert.Contains("Não implementado", cut.Find(".mud-snackbar").TextContent));
        // The settings button leaves the panel open, so its single input is still there.
        Assert.Single(cut.FindAll("input"));

        cut.FindAll("button.rounded-0")[1].Click();
        Assert.Empty(cut.FindAll("input"));
    }

    [Fact]
    public void LoaderShowsWhileThePageLoads()
    {
        var gate = new TaskCompletionSource();
        // Registered before RenderInLayout resolves any service, so this registration is the one
        // returned for IDocumentTypeService. ActivatorUtilities builds the real service from the
        // same provider, so data still arrives once the gate opens.
        Services.AddScoped<IDocumentTypeService>(sp => new GatedDocumentTypeService(gate.Task, ActivatorUtilities.CreateInstance<DocumentTypeService>(sp)));

        var cut = RenderInLayout<Documents>(p => p.Add(d => d.DocType, "RM"));
        // The overlay must show while GetAllAsync awaits the unfinished gate.
        cut.WaitForElement(".mud-overlay");

        gate.SetResult();
        cut.WaitForElement(".mud-card");
        Assert.Empty(cut.FindAll(".mud-overlay"));
    }

    [Fact]
    public void SavingAProductRefreshesTheList()
    {
        var cut = RenderDocuments("RM");
        using var db = CreateDbContext();
        // The raw SQL closes RM000002 without going through a tracked entity. The list is expected
        // to keep showing it until a save triggers a reload.
        db.Database.ExecuteSql($"UPDATE Documents SET DocumentStatusId = (SELECT Id FROM DocumentStatuses WHERE Code = 'closed') WHERE Barcode = 'RM000002'");
        Assert.Contains("RM000002", cut.Markup);

        // Saving a product through the context is what the page is expected to react to, reloading
        // and dropping the now closed document.
        db.Products.First().Name = "Ovo Cru Classe XL";
        db.SaveChanges();

        cut.WaitForAssertion(() => Assert.DoesNotContain("RM000002", cut.Markup));
    }

    /// <summary>
    /// Holds every call until the gate task completes, then passes the wrapped service's result
    /// through unchanged.
    /// </summary>
    private sealed class GatedDocumentTypeService(Task gate, IDocumentTypeService inner) : IDocumentTypeService
    {
        public async Task<List<DocumentType>> GetAllAsync()
        {
            await gate;
            return await inner.GetAllAsync();
        }
    }
}
