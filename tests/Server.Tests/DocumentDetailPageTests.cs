/*
 * Drives the document detail page on seeded data: opening documents, filling the allocation dialog
 * on receipts and shipments, the dialog's quantity and packing rules, editing and removing
 * allocations, and creating a document. Helpers find elements by CSS selector and button label, so
 * the tests depend on the page's markup. Card 0 is the document header and each following card is
 * one line. Most steps click and then wait, because the page updates after asynchronous work.
 */
using AngleSharp.Dom;
using Bunit;
using MudBlazor;
using Server.Client.Layout;
using Server.Client.Pages;
using Shared.Data.Entities;

namespace Server.Tests;

public class DocumentDetailPageTests : ScanTerminalContext
{
    /// <summary>
    /// Waits for the first card because the document loads after the first render.
    /// </summary>
    private IRenderedComponent<MainLayout> RenderDetail(string docType, string barcode)
    {
        var cut = RenderInLayout<DocumentDetail>(p => p.Add(d => d.DocType, docType).Add(d => d.Barcode, barcode));
        cut.WaitForElement(".mud-card");
        return cut;
    }

    private static void Press(IRenderedComponent<MainLayout> cut, string text) =>
        cut.FindAll(".mud-dialog button").First(b => b.TextContent.Trim() == text).Click();

    private static void Pack(IRenderedComponent<MainLayout> cut) => cut.Find(".mud-dialog-actions button").Click();

    private static void OpenAllocation(IRenderedComponent<MainLayout> cut, int line)
    {
        // Takes the line-th matching button in document order, which assumes one such button per
        // line card.
        cut.FindAll(".mud-card-content > div > button.rounded-0")[line].Click();
        cut.WaitForElement(".mud-dialog");
    }

    private static Task Choose<T>(IRenderedComponent<MainLayout> cut, int index) =>
        cut.InvokeAsync(() => cut.FindComponent<MudSelect<T>>().Instance.SelectOption(cut.FindComponents<MudSelectItem<T>>()[index].Instance.Value));

    private static IElement DialogField(IRenderedComponent<MainLayout> cut, string label) =>
        cut.FindAll(".mud-dialog .mud-grid-item").Last(i => i.TextContent.Contains(label)).QuerySelector("input")!;

    private static string Line(IRenderedComponent<MainLayout> cut, int line) =>
        string.Join(" ", cut.FindAll(".mud-card")[line + 1].TextContent.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries));

    [Fact]
    public async Task OpensADocumentWithItsCardOnTopAndItsLinesBelow()
    {
        var rm = RenderDetail("RM", "RM000001");
        Assert.Contains("Quinta das Galinhas", rm.FindAll(".mud-card")[0].TextContent);
        Assert.Contains("Ovo Cru Classe L", Line(rm, 0));
        Assert.Contains("Embalagem: Caixa 12 ovos", Line(rm, 1));

        await DisposeComponentsAsync();
        var ex = RenderDetail("EX", "EX000002");
        Assert.Contains("Supermercado Central", ex.FindAll(".mud-card")[0].TextContent);
        Assert.Contains("Ovo Embalado M", Line(ex, 0));
    }

    [Fact]
    public async Task AllocatingOnAReceiptTakesQuantityUnitLotAndPallet()
    {
        var cut = RenderDetail("RM", "RM000001");

        OpenAllocation(cut, 0);
        Press(cut, "100");
        // Unit option 1 is expected to appear as DZ in the Unidade field.
        await Choose<UOM>(cut, 1);
        Assert.Equal("DZ", DialogField(cut, "Unidade").GetAttribute("value"));
        DialogField(cut, "Código Lote").Change("LOTE-A");
        // Sets the picker's date directly; the second argument submits it as the value.
        await cut.InvokeAsync(() => cut.FindComponent<MudDatePicker>().Instance.GoToDate(new DateTime(2026, 12, 10), true));
        await Choose<string>(cut, 1);
        Pack(cut);
        Press(cut, "Confirmar");

        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".mud-dialog")));
        var line = Line(cut, 0);
        // The date is expected in the short date format of the culture the test runs under.
        foreach (var expected in new[] { "100", "PAL0001", "LOTE-A", new DateTime(2026, 12, 10).ToString("d"), "2PT1002" })
        {
            Assert.Contains(expected, line);
        }
        // Card 1 is the first line. After this allocation, its marker span is expected to carry
        // the green colour.
        Assert.Contains(Colors.Green.Darken1, cut.FindAll(".mud-card")[1].QuerySelector("p.m-0 span")!.GetAttribute("style"));

        OpenAllocation(cut, 1);
        Pack(cut);
        Press(cut, "Confirmar");
        // A second pack in the same document gets the next pallet label, PAL0002.
        cut.WaitForAssertion(() => Assert.Contains("PAL0002", Line(cut, 1)));
    }

    [Fact]
    public async Task AllocatingOnAShipmentChoosesOneOfTheProductsLotsAndPacksAnSscc()
    {
        var cut = RenderDetail("EX", "EX000001");
        using (var db = CreateDbContext())
        {
            // RAW-LOT is added to the raw product after the page has loaded. The two-code
            // assertion below expects it not to be offered for this line.
            db.Lots.Add(new Lot { ProductId = db.Products.First(p => p.Name == "Ovo Cru Classe L").Id, Code = "RAW-LOT" });
            db.SaveChanges();
        }

        OpenAllocation(cut, 0);
        Assert.Equal(["L2612A", "L2612B"], cut.FindComponents<MudSelectItem<Lot>>().Select(i => i.Instance.Value!.Code));
        await Choose<Lot>(cut, 1);
        Press(cut, "+1");
        Pack(cut);
        // On a shipment, packing is expected to fill Volume Destino with an SSCC label instead of
        // a pallet label.
        Assert.Equal("SSCC00000001", DialogField(cut, "Volume Destino").GetAttribute("value"));
        Press(cut, "Confirmar");

        cut.WaitForAssertion(() => Assert.Contains("L2612B", Line(cut, 0)));
        Assert.Contains("SSCC00000001", Line(cut, 0));
    }

    [Fact]
    public void DialogRulesKeepQuantityAtZeroOrMoreOfferTheDifferenceAndPackOnce()
    {
        var cut = RenderDetail("RM", "RM000001");
        OpenAllocation(cut, 0);
        var quantity = () => DialogField(cut, "Quantidade").GetAttribute("value");

        // From zero, -1 must leave the quantity at 0 and never make it negative.
        Press(cut, "-1");
        Assert.Equal("0", quantity());
        Press(cut, "+1");
        // With 1 entered, the offered button reads 99, which is the rest of the line's 100, and
        // pressing it brings the field to 1 + 99 = 100.
        Press(cut, "99");
        Assert.Equal("100", quantity());
        Press(cut, "0");
        Assert.Equal("0", quantity());

        Pack(cut);
        // The second pack is refused with a snackbar, and the first label PAL0001 is kept.
        Pack(cut);
        cut.WaitForAssertion(() => Assert.Contains("Já paletizado", cut.Find(".mud-snackbar").TextContent));
        Assert.Equal("PAL0001", DialogField(cut, "Volume Destino").GetAttribute("value"));

        Press(cut, "+1");
        Press(cut, "Confirmar");
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".mud-dialog")));
        // After 1 is confirmed, reopening still offers 99. Confirming it adds a second allocation,
        // so the line totals 1 + 99 = 100.
        OpenAllocation(cut, 0);
        Press(cut, "99");
        Press(cut, "Confirmar");
        cut.WaitForAssertion(() => Assert.Contains("100 / 100", Line(cut, 0)));
    }

    [Fact]
    public void EditCancelKeepsEditConfirmReplacesAndTheBinRemovesTheAllocation()
    {
        var cut = RenderDetail("RM", "RM000002");
        OpenAllocation(cut, 0);
        Press(cut, "50");
        Press(cut, "Confirmar");
        // In each allocation row, button 0 edits the allocation and button 1 removes it.
        var allocationButtons = () => cut.FindAll(".ml-1 .d-flex > button");

        allocationButtons()[0].Click();
        Press(cut, "0");
        Press(cut, "Cancelar");
        cut.WaitForAssertion(() => Assert.Contains("50 / 50", Line(cut, 0)));

        allocationButtons()[0].Click();
        Press(cut, "-1");
        // Confirming the edited 49 must replace the old 50 instead of adding to it, which would
        // give 99.
        Press(cut, "Confirmar");
        cut.WaitForAssertion(() => Assert.Contains("49 / 50", Line(cut, 0)));

        allocationButtons()[1].Click();
        // Removal is asserted without waiting, and with the only allocation gone no row buttons
        // remain.
        Assert.Contains("0 / 50", Line(cut, 0));
        Assert.Empty(allocationButtons());
    }

    [Fact]
    public async Task NewCreatesAnOpenDocumentOpensItAndListsIt()
    {
        RenderInLayout<DocumentDetail>(p => p.Add(d => d.DocType, "RM").Add(d => d.Barcode, "new"));
        // Barcode "new" creates a document and moves to its own URI, and the test expects that
        // barcode to be RM000004.
        Assert.Equal("http://localhost/scan-terminal/Documents/RM/RM000004", CurrentUri);

        await DisposeComponentsAsync();
        var list = RenderInLayout<Documents>(p => p.Add(d => d.DocType, "RM"));
        list.WaitForAssertion(() => Assert.Contains("Documents/RM/RM000004", list.FindAll("a.mud-link").Select(a => a.GetAttribute("href"))));
    }
}
