/*
 * Provides the layout's loader toggle and terminal settings click handler. Descendant components
 * can call the loader toggle to show or hide a page-wide loader. The settings action only shows an
 * informational snackbar.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Server.Client.Layout;

public partial class MainLayout
{
    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;

    private bool isLoaderVisible;

    private Action<bool> ChangeLoaderVisibility => SetLoaderVisibility;

    private EventCallback<MouseEventArgs> OnTerminalSettingsClick => EventCallback.Factory.Create<MouseEventArgs>(this, ShowTerminalSettings);

    private void SetLoaderVisibility(bool visible)
    {
        isLoaderVisible = visible;
        // A call from a child component changes layout state, so the layout must be told to
        // re-render.
        StateHasChanged();
    }

    private void ShowTerminalSettings()
    {
        Snackbar.Add("Não implementado", Severity.Info, c => c.SnackbarVariant = Variant.Filled);
    }
}
