/*
 * Shows a quantity in a MudBlazor dialog. Confirm returns the current Quantity as the result data,
 * and Cancel closes without any.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Server.Client.Dialogs;

public partial class QuantityDialog {
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = default!;

    [Parameter] public double Quantity { get; set; }

    private void Cancel() {
        MudDialog.Close();
    }
    private void Confirm() {
        MudDialog.Close(DialogResult.Ok(Quantity));
    }
}
