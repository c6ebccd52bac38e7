/*
 * Checks that two dialogs return data only when confirmed. The layout is rendered once in the
 * constructor. Each dialog is opened through the registered IDialogService and then found inside
 * that layout's markup. ShowAndPress runs the fixed sequence the tests rely on: open the dialog,
 * apply an edit, press a button by its label, and await the result.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Server.Client.Dialogs;
using Server.Client.Layout;
using Shared.Common.Models;

namespace Server.Tests;

public class DialogTests : ScanTerminalContext
{
    private readonly IRenderedComponent<MainLayout> cut;

    public DialogTests()
    {
        cut = Render<MainLayout>();
    }

    /// <summary>
    /// The dialog is opened through cut.InvokeAsync so it is shown on the renderer's dispatcher.
    /// The edit must come before the click, because pressing a button is what completes
    /// reference.Result. First throws if no dialog button carries exactly that trimmed label.
    /// </summary>
    private async Task<DialogResult?> ShowAndPress<TDialog>(DialogParameters<TDialog> parameters, string button, Action edit)
        where TDialog : Microsoft.AspNetCore.Components.ComponentBase
    {
        var dialogService = Services.GetRequiredService<IDialogService>();
        var reference = await cut.InvokeAsync(() => dialogService.ShowAsync<TDialog>(null, parameters, new DialogOptions { Position = DialogPosition.TopCenter }));
        edit();
        cut.FindAll(".mud-dialog button").First(b => b.TextContent.Trim() == button).Click();
        return await reference.Result;
    }

    [Fact]
    public async Task QuantityDialogReturnsTheQuantityOnConfirmAndNothingOnCancel()
    {
        var confirmed = await ShowAndPress(new DialogParameters<QuantityDialog> { { x => x.Quantity, 1 } }, "Confirmar",
            () => cut.Find(".mud-dialog input").Change("4"));
        // The typed text "4" comes back as a double and replaces the starting quantity of 1.
        Assert.Equal(4d, confirmed!.Data);

        var canceled = await ShowAndPress(new DialogParameters<QuantityDialog> { { x => x.Quantity, 1 } }, "Cancelar", () => { });
        Assert.Null(canceled!.Data);
    }

    [Fact]
    public async Task QualityControlDialogReturnsTheModelOnConfirmAndLeavesItOnCancel()
    {
        // The cancel case runs first on the same model instance. If an edit leaked through
        // Cancelar, Parameter1 would already be true before the confirm step.
        var model = new DummyQualityControlModel { Parameter2 = true };

        var canceled = await ShowAndPress(new DialogParameters<QualityControlDialog> { { x => x.DummyQualityControlModel, model } }, "Cancelar",
            () => cut.FindAll(".mud-dialog input[type=checkbox]")[0].Change(true));
        Assert.Null(canceled!.Data);
        Assert.False(model.Parameter1);

        var confirmed = await ShowAndPress(new DialogParameters<QualityControlDialog> { { x => x.DummyQualityControlModel, model } }, "Confirmar",
            () => cut.FindAll(".mud-dialog input[type=checkbox]")[0].Change(true));
        var returned = Assert.IsType<DummyQualityControlModel>(confirmed!.Data);
        Assert.True(returned.Parameter1);
        Assert.True(returned.Parameter2);
    }
}
