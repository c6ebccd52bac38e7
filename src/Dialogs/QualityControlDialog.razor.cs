/*
 * Edits five boolean quality-control parameters in a MudBlazor dialog and returns them on confirm.
 * The parameters are edited on a copy, so cancelling leaves the caller's object unchanged.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Shared.Common.Models;

namespace Server.Client.Dialogs;

public partial class QualityControlDialog {
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = default!;

    [Parameter] public DummyQualityControlModel DummyQualityControlModel { get; set; } = default!;

    private DummyQualityControlModel model = new();

    /// <summary>
    /// The copy is taken once at initialization; later changes to the incoming parameter are not
    /// reflected in the edited copy.
    /// </summary>
    protected override void OnInitialized() {
        model = new DummyQualityControlModel {
            Parameter1 = DummyQualityControlModel.Parameter1,
            Parameter2 = DummyQualityControlModel.Parameter2,
            Parameter3 = DummyQualityControlModel.Parameter3,
            Parameter4 = DummyQualityControlModel.Parameter4,
            Parameter5 = DummyQualityControlModel.Parameter5
        };
    }
    private void Cancel() {
        MudDialog.Close();
    }
    private void Confirm() {
        // Only this path returns data. Cancel closes with no result, which callers can tell apart
        // from a confirmed one.
        MudDialog.Close(DialogResult.Ok(model));
    }
}
