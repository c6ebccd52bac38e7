/*
 * Shows one document of a given type, looked up by the DocType and Barcode route values, or
 * creates and opens a new one when Barcode is "new". On parameter changes it resolves the type by
 * its code, loads every document of that type with the related data listed, picks the one matching
 * the barcode and maps its lines to DocumentLineModel. Allocations exist only in memory: Add and
 * Edit open the same detail dialog, and on confirm they update the line's list and set Quantity to
 * the sum. A page-wide loader is shown through a cascading callback while loading.
 */
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Shared.Interfaces;
using Shared.Data.Entities;
using Server.Client.Dialogs;
using Server.Client.Models;

namespace Server.Client.Pages
{
    public partial class DocumentDetail
    {
        [Parameter]
        public string DocType { get; set; } = string.Empty;
        [Parameter]
        public string Barcode { get; set; } = string.Empty;
        /// <summary>
        /// This must be supplied by an ancestor under this exact name. Invoking it while it is
        /// still null throws.
        /// </summary>
        [CascadingParameter(Name = "ChangeLoaderVisibility")]
        public Action<bool> ChangeLoaderVisibility { get; set; } = default!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;
        [Inject]
        private IDocumentTypeService DocumentTypeService { get; set; } = default!;
        [Inject]
        private IDocumentStatusService DocumentStatusService { get; set; } = default!;
        [Inject]
        private IDocumentService DocumentService { get; set; } = default!;
        [Inject]
        private IDialogService DialogService { get; set; } = default!;

        private bool isLoading;
        private Document? document;
        private List<DocumentLineModel> documentLines = [];
        /// <summary>
        /// This same list instance is passed to every allocation dialog opened from the page.
        /// </summary>
        private readonly List<HandlingUnit> handlingUnits = [];
        private string Title { get { return document?.Barcode ?? "Loading"; } }

        protected override async Task OnParametersSetAsync()
        {
            isLoading = true;
            ChangeLoaderVisibility(true);
            var types = await DocumentTypeService.GetAllAsync();
            // First throws if no document type has the route's code.
            var documentType = types.First(dt => dt.Code == DocType);
            // The includes are dotted navigation paths. For example,
            // "DocumentLines.Product.ProductType" loads each line's product and that product's
            // type in the same query.
            var documents = await DocumentService.GetAllOfType(documentType.Id!.Value, ["DocumentStatus", "DocumentType", "OriginLocation", "DestinationLocation", "Customer", "Supplier.SupplierLayingHouses",
                "DocumentLines.Product.ProductType", "DocumentLines.Product.StockTrackingType", "DocumentLines.ProductPackaging"]);
            if (Barcode == "new")
            {
                // The sequence number is the count of existing documents of this type plus one, so
                // three RM documents give 4. The method returns before hiding the loader; the
                // navigation in CreateDocument brings the page back with the new barcode, and that
                // pass hides it.
                await CreateDocument(documentType, documents.Count + 1);
                return;
            }

            // First throws when the barcode matches no document of this type.
            document = documents.First(d => d.Barcode == Barcode);
            // Only the listed line fields are copied. Quantity starts at 0 and the allocation list
            // starts empty, because allocations are not loaded here.
            documentLines = document.DocumentLines.Select(dl => new DocumentLineModel
            {
                Id = dl.Id,
                DocumentId = dl.DocumentId,
                ProductId = dl.ProductId,
                Product = dl.Product,
                ProductPackagingId = dl.ProductPackagingId,
                ProductPackaging = dl.ProductPackaging,
                OrderedQuantity = dl.OrderedQuantity
            }).ToList();
            isLoading = false;
            ChangeLoaderVisibility(false);
        }
        private async Task CreateDocument(DocumentType documentType, int number)
        {
            var statuses = await DocumentStatusService.GetAllAsync();
            var newDocument = new Document
            {
                Barcode = documentType.Code + number.ToString("D6"),
                DocumentTypeId = documentType.Id,
                DocumentStatusId = statuses.First(ds => ds.Code == "open").Id
            };
            await DocumentService.AddAsync(newDocument);
            // replace: true swaps the ".../new" entry in browser history, so going back does not
            // create a second document.
            NavigationManager.NavigateTo($"/scan-terminal/Documents/{DocType}/{newDocument.Barcode}", replace: true);
        }
        private async Task AddDocumentLineAllocation(DocumentLineModel documentLine)
        {
            // The lot starts out tied to the line's product.
            var documentLineAllocation = new DocumentLineAllocationModel
            {
                Product = documentLine.Product,
                Lot = new Lot { ProductId = documentLine.Product.Id }
            };
            if (await ShowDocumentLineAllocationDetail(documentLine, documentLineAllocation))
            {
                // The allocation is added only after the dialog is confirmed. The sum then
                // includes it; for example, allocations of 12 and 30 give a Quantity of 42.
                documentLine.DocumentLineAllocations.Add(documentLineAllocation);
                documentLine.Quantity = documentLine.DocumentLineAllocations.Sum(dla => dla.Quantity);
            }
        }
        private async Task EditDocumentLineAllocation((DocumentLineModel documentLine, DocumentLineAllocationModel documentLineAllocation) parameters)
        {
            var (documentLine, original) = parameters;
            // The dialog edits a copy, so cancelling leaves the original untouched. Lot is copied
            // field by field because the dialog may change it, while the other references are
            // shared with the original.
            var copy = new DocumentLineAllocationModel
            {
                Product = original.Product,
                Quantity = original.Quantity,
                UOM = original.UOM,
                OriginHandlingUnit = original.OriginHandlingUnit,
                DestinationHandlingUnit = original.DestinationHandlingUnit,
                Lot = original.Lot is null ? null : new Lot
                {
                    Id = original.Lot.Id,
                    ProductId = original.Lot.ProductId,
                    Code = original.Lot.Code,
                    LayDate = original.Lot.LayDate,
                    BestBeforeDate = original.Lot.BestBeforeDate,
                    EggProducerCode = original.Lot.EggProducerCode
                }
            };
            if (await ShowDocumentLineAllocationDetail(documentLine, copy))
            {
                // On confirm the copy takes the original's position in the list, and the total is
                // recomputed.
                documentLine.DocumentLineAllocations[documentLine.DocumentLineAllocations.IndexOf(original)] = copy;
                documentLine.Quantity = documentLine.DocumentLineAllocations.Sum(dla => dla.Quantity);
            }
        }
        private async Task<bool> ShowDocumentLineAllocationDetail(DocumentLineModel documentLine, DocumentLineAllocationModel documentLineAllocation)
        {
            DialogOptions options = new DialogOptions { Position = DialogPosition.TopCenter, MaxWidth = MaxWidth.Small, FullWidth = true };
            DialogParameters<DocumentLineAllocationDetailDialog> parameters = new()
            {
                { x => x.Document, document! },
                { x => x.DocumentLine, documentLine },
                { x => x.DocumentLineAllocation, documentLineAllocation },
                { x => x.HandlingUnits, handlingUnits },
            };
            // The outer await opens the dialog and yields its reference, and the inner await on
            // Result waits until the dialog closes.
            DialogResult? result = await (await DialogService.ShowAsync<DocumentLineAllocationDetailDialog>(null, parameters, options)).Result;
            // A confirmed dialog returns non-null data, while a cancel leaves Data null.
            return result?.Data != null;
        }
        private void GoBack()
        {
            NavigationManager.NavigateTo($"/scan-terminal/Documents/{DocType}", forceLoad: false);
        }
    }
}
