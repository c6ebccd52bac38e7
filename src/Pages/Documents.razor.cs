/*
 * Shows the open documents of the document type whose code arrives in the DocType route parameter,
 * and links out to create new ones. Initialization resolves that type and the status coded "open",
 * loads the matching documents, then subscribes to product change events so the list reloads when
 * one arrives. Loader visibility is switched on for the whole load and off at its end. The
 * remaining methods toggle the settings panel, react to Enter in a barcode field and navigate
 * within the scan terminal routes.
 */
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Server.Client.Components;
using Events = Shared.Events;
using Shared.Data.Entities;
using static MudBlazor.Icons;
 

namespace Server.Client.Pages
{
    public partial class Documents
    {
        [Parameter]
        public string DocType { get; set; } = string.Empty;
        [Inject]
        private ISnackbar Snackbar { get; set; } = default!; 
        [CascadingParameter(Name = "ChangeLoaderVisibility")]
        public Action<bool> ChangeLoaderVisibility { get; set; } = default!;
        [CascadingParameter(Name = "OnTerminalSettingsClick")]
        public required EventCallback<MouseEventArgs> OnTerminalSettingsClick { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;
        [Inject]
        private IEntityEventStore EntityEventStore { get; set; } = default!;
        [Inject]
        private IDocumentTypeService DocumentTypeService { get; set; } = default!;
        [Inject]
        private IDocumentStatusService DocumentStatusService { get; set; } = default!;
        [Inject]
        private IDocumentService DocumentService { get; set; } = default!;
        [Inject]
        private IDialogService DialogService { get; set; } = default!;

        private bool isLoading;
        private SettingsComponent? settingsComponent;

        private List<Document>? documents;
        private DocumentType? documentType;
        private DocumentStatus? openDocumentStatus;
        /// <summary>
        /// Falls back to "Loading" until initialization sets documentType.
        /// </summary>
        private string Title { get { return documentType?.Description ?? "Loading"; } }
        bool isSettingsOpen;
        /// <summary>
        /// The order matters: RefreshDocuments dereferences documentType and openDocumentStatus
        /// with null-forgiving operators, so both must be resolved first. First throws if no type
        /// matches DocType or no status has code "open", and the steps after it then do not run.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            isLoading = true;
            ChangeLoaderVisibility(true);
            var types = await DocumentTypeService.GetAllAsync();
            documentType = types.First(dt => dt.Code == DocType);
            var statuses = await DocumentStatusService.GetAllAsync();
            openDocumentStatus = statuses.First(ds => ds.Code == "open");
            await RefreshDocuments();
            // The callback is not awaited; InvokeAsync runs the refresh on the component's
            // dispatcher so StateHasChanged can be called there.
            EntityEventStore.RegisterHandler<Events.EntityChangedEvent<Shared.Data.Entities.Product>>(evt =>
            {
                InvokeAsync(async () =>
                    {
                        await RefreshDocuments();
                        StateHasChanged();
                    });
            });
            isLoading = false;
            ChangeLoaderVisibility(false);
        }
        private string GetDocumentLink(string docType, string barcode)
        {
            return $"Documents/{docType}/{barcode}";
        }
        protected async Task RefreshDocuments()
        {
            // Fetches every document of the type with the named related entities included, then
            // keeps only those whose status id equals the open status id.
            var foundDocuments = await DocumentService.GetAllOfType(documentType!.Id!.Value, ["DocumentStatus", "DocumentType", "OriginLocation", "DestinationLocation", "Customer", "Supplier"]);

            documents = foundDocuments.Where(d => d.DocumentStatusId == openDocumentStatus!.Id).ToList();
        }
        protected void OpenSettings()
        {
            isSettingsOpen = true;
            StateHasChanged();
        }
        protected void CloseSettings()
        {
            isSettingsOpen = false;
            StateHasChanged();
        }
        private async Task HandleBarcodeKeyDown((KeyboardEventArgs args, string content) parameters)
        {
            // Either the physical Code or the logical Key being "Enter" triggers the action; any
            // other key does nothing.
            if (parameters.args.Code == "Enter" || parameters.args.Key == "Enter")
            {
                CloseSettings();
                Snackbar.Add("Não implementado", Severity.Info, c => c.SnackbarVariant = Variant.Filled);
            }

            // Returns an already completed task, so the method does no real asynchronous work.
            await Task.CompletedTask;
        }
        private void GoHome()
        {
            NavigationManager.NavigateTo("/scan-terminal", forceLoad: false);
        }
        private void CreateDocument()
        {
            // Before initialization has resolved the type, the call does nothing instead of
            // building a route without a code.
            if (documentType is null)
            {
                return;
            }

            NavigationManager.NavigateTo($"/scan-terminal/Documents/{documentType.Code}/new", forceLoad: false);
        }
        private void CreateFromRF()
        {
            if (documentType is null)
            {
                return;
            }

            // Differs from CreateDocument only by the fromRF=true query string.
            NavigationManager.NavigateTo($"/scan-terminal/Documents/{documentType.Code}/new?fromRF=true", forceLoad: false);
        }
    }
}
