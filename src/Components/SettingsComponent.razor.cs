/*
 * Relays the barcode field to the parent on each key press. Every keydown invokes OnBarcodeKeyDown
 * with the key event and the current barcode text, so the parent decides when a key such as Enter
 * submits.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Server.Client.Components;

public partial class SettingsComponent
{
    [Parameter]
    public EventCallback<(KeyboardEventArgs, string)> OnBarcodeKeyDown { get; set; }
    [Parameter]
    public EventCallback<MouseEventArgs> OnTerminalSettingsClick { get; set; }

    private string barcode = string.Empty;

    private async Task HandleKeyDown(KeyboardEventArgs args)
    {
        await OnBarcodeKeyDown.InvokeAsync((args, barcode));
    }
}
