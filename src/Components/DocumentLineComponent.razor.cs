/*
 * Renders one document line as a card showing the product and optional packaging, the picked
 * quantity against the ordered quantity, and one row per allocation. Each allocation row shows its
 * handling unit, lot, dates and egg producer code, plus edit and delete buttons. Adding and
 * editing allocations go to the parent through event callbacks. Deletion and the quantity helpers
 * change the DocumentLineModel in place. Each of those helpers then recomputes
 * DocumentLine.Quantity as the sum of all allocation quantities, so afterwards the line total
 * equals that sum. Quantity and quality-control values are entered through MudBlazor dialogs
 * opened with DialogService.
 */
using MudBlazor;
using Shared.Common.Models;
using Shared.Data.ValueObjects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Server.Client.Dialogs;
using Server.Client.Models;

namespace Server.Client.Components;

public class DocumentLineComponent : ComponentBase
{
    [Inject]
    private IDialogService DialogService { get; set; }

    [Parameter]
    public required OperationType OperationType { get; set; }

    [Parameter]
    public required DocumentLineModel DocumentLine { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> AdditionalAttributes { get; set; } = new();

    /// <summary>
    /// When true, the card gets a 2px gray border; otherwise its Style is empty.
    /// </summary>
    [Parameter]
    public bool IsSelected { get; set; }

    /// <summary>
    /// This is a plain delegate, not an EventCallback, so invoking it does not by itself make the
    /// parent re-render. It is called only after an allocation has been removed and the line total
    /// recomputed.
    /// </summary>
    [Parameter]
    public Action<DocumentLineModel>?
        OnDocumentLineAllocationDeleted
    {
        get;
        set;
    }
    /// <summary>
    /// Raised by the plus button with the whole line; this component adds nothing to the line
    /// itself.
    /// </summary>
    [Parameter]
    public required EventCallback<DocumentLineModel> OnAddDocumentLineAllocationClick
    {
        get;
        set;
    }
    /// <summary>
    /// Raised by an allocation row's edit button, with the line and the chosen allocation packed
    /// into one tuple so the handler knows which allocation of the line to edit.
    /// </summary>
    [Parameter]
    public required EventCallback<(DocumentLineModel, DocumentLineAllocationModel)>
        OnEditDocumentLineAllocationClick
    {
        get;
        set;
    }
    private string
        QualityControlColor
    {
        get
        {
            return DummyQualityControlModel.Parameter1 && DummyQualityControlModel.Parameter2
                && DummyQualityControlModel.Parameter3
                && DummyQualityControlModel.Parameter4
                && DummyQualityControlModel.Parameter5 ? "green"
                : !DummyQualityControlModel.Parameter1 && !DummyQualityControlModel.Parameter2
                && !DummyQualityControlModel.Parameter3 && !DummyQualityControlModel.Parameter4
                && !DummyQualityControlModel.Parameter5 ? "red" :
                "yellow";
        }
    }
    /// <summary>
    /// Ordered minus picked: for 10 ordered and 7 picked this is 3, and it turns negative once more
    /// than the ordered amount has been picked.
    /// </summary>
    private double
        RemainingQuantity
    {
        get
        {
            return DocumentLine.OrderedQuantity - DocumentLine.Quantity;
        }
    }
    /// <summary>
    /// Colour of the picked quantity: black when nothing was ordered, dark green only on an exact
    /// match, and dark red both below and above the order. So 7 of 10 and 12 of 10 are both red.
    /// The comparison is exact equality on doubles.
    /// </summary>
    private string
        QuantityColor
    {
        get
        {
            if (DocumentLine.OrderedQuantity == 0)
            {
                return "black";
            }
            if (DocumentLine.Quantity == DocumentLine.OrderedQuantity)
            {
                return Colors.Green.Darken1;
            }
            return Colors.Red.Darken1;
        }
    }
    /// <summary>
    /// Forwards the click to the parent with this line; an EventCallback with no bound handler
    /// completes without doing anything.
    /// </summary>
    private async Task
        HandleAddDocumentLineAllocationClick()
    {
        await OnAddDocumentLineAllocationClick.InvokeAsync(DocumentLine);
    }
    private async Task
        HandleEditDocumentLineAllocationClick(DocumentLineAllocationModel documentLineAllocationModel)
    {
        await OnEditDocumentLineAllocationClick.InvokeAsync((DocumentLine, documentLineAllocationModel));
    }
    /// <summary>
    /// Tops the allocation up by the remaining quantity, then recomputes the line total from all
    /// allocations. With 10 ordered and allocations of 4 and 3 (total 7), the remaining 3 is added
    /// to the chosen one, giving 7 and 3, and the total becomes 10. This only reaches the ordered
    /// amount when the stored total matched the allocations beforehand.
    /// </summary>
    protected void
        AddRemainingQuantity(DocumentLineAllocationModel
        documentLineAllocation)
    {
        documentLineAllocation.Quantity
            += RemainingQuantity;
        DocumentLine.Quantity = DocumentLine.DocumentLineAllocations
            .Sum(dla => dla.Quantity);
    }
    /// <summary>
    /// Opens the quantity dialog preset to 1 and adds the entered value to the allocation. A
    /// cancelled dialog, or a result that is not a double, leaves the allocation and the total
    /// unchanged.
    /// </summary>
    protected async Task AddCustomQuantity(DocumentLineAllocationModel documentLineAllocation)
    {
        DialogOptions options = new DialogOptions { Position = DialogPosition.TopCenter };
        DialogParameters<QuantityDialog> parameters = new()
        {
            { x => x.Quantity, 1 },
        };
        // ShowAsync returns a dialog reference once the dialog is shown; awaiting its Result then
        // waits until the user closes it.
        DialogResult result = await
            (await DialogService.ShowAsync<QuantityDialog>(null, parameters, options)).Result;
        if (result != null && result.Data != null && result.Data is double quantity)
        {
            documentLineAllocation.Quantity += quantity;
            DocumentLine.Quantity = DocumentLine.DocumentLineAllocations
                .Sum(dla => dla.Quantity);
        }
    }
    /// <summary>
    /// Uses the same dialog, but preset to the allocation's current quantity, and the entered value
    /// replaces the quantity instead of adding to it. With 5 preset and 8 entered, the allocation
    /// becomes 8.
    /// </summary>
    protected async Task SetQuantity(DocumentLineAllocationModel documentLineAllocation)
    {
        DialogOptions options = new DialogOptions { Position = DialogPosition.TopCenter };
        DialogParameters<QuantityDialog> parameters = new()
        {
            { x => x.Quantity, documentLineAllocation.Quantity },
        };
        DialogResult result = await
            (await DialogService.ShowAsync<QuantityDialog>(null, parameters, options)).Result;
        if (result != null && result.Data != null && result.Data is double quantity)
        {
            documentLineAllocation.Quantity = quantity;
            DocumentLine.Quantity = DocumentLine.DocumentLineAllocations
                .Sum(dla => dla.Quantity);
        }
    }
    /// <summary>
    /// Edits the quality-control model in a narrow full-width dialog and keeps the returned model
    /// only when the dialog yields one. The model belongs to the component, so one set of answers
    /// is kept per line card.
    /// </summary>
    protected async Task ShowQualityControl(DocumentLineAllocationModel
        documentLineAllocation)
    {
        DialogOptions options = new DialogOptions
        {
            Position = DialogPosition.TopCenter,
            MaxWidth = MaxWidth.ExtraSmall,
            FullWidth = true
        };
        DialogParameters<QualityControlDialog> parameters = new()
        {
            { x => x.DummyQualityControlModel, DummyQualityControlModel },
        };
        DialogResult result = await
            (await DialogService.ShowAsync<QualityControlDialog>(null, parameters, options)).Result;
        if (result != null && result.Data != null && result.Data is DummyQualityControlModel
            dummyQualityControlModel)
        {
            DummyQualityControlModel = dummyQualityControlModel;
        }
    }
    /// <summary>
    /// Removes the allocation, recomputes the total from the remaining allocations and requests a
    /// re-render. Only then does it notify the parent, so the parent sees the updated line.
    /// </summary>
    protected void DeleteDocumentLineAllocation(DocumentLineAllocationModel documentLineAllocation)
    {
        DocumentLine.DocumentLineAllocations.Remove(documentLineAllocation);
        DocumentLine.Quantity = DocumentLine.DocumentLineAllocations
            .Sum(dla => dla.Quantity);
        StateHasChanged();
        OnDocumentLineAllocationDeleted?.Invoke(DocumentLine);
    }
    /// <summary>
    /// Holds the quality-control answers; it starts as a fresh model and is replaced only through
    /// ShowQualityControl.
    /// </summary>
    private DummyQualityControlModel
        DummyQualityControlModel
    {
        get;
        set;
    } = new DummyQualityControlModel();
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudCard>(0);
        // Caller attributes are applied first; the Class and Style set here come later and replace
        // any caller values of the same name.
        __builder.AddMultipleAttributes(1, AdditionalAttributes);
        __builder.AddComponentParameter(2, "Class", "mb-1 rounded-0");
        __builder.AddComponentParameter(3, "Style", IsSelected ? "border: 2px solid gray" : "");
        __builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<MudCardContent>(5);
            __builder2.AddComponentParameter(6, "Style", "padding: 5px");
            __builder2.AddAttribute(7, "ChildContent", (RenderFragment)((__builder3) =>
            {
                __builder3.OpenElement(8, "div");
                __builder3.AddAttribute(9, "class", "d-flex align-center justify-space-between");
                __builder3.OpenElement(10, "div");
                __builder3.OpenElement(11, "p");
                __builder3.AddAttribute(12, "class", "m-0");
                __builder3.AddContent(13, DocumentLine.Product?.Name);
                __builder3.CloseElement();
                // The packaging paragraph is left out entirely when the line has no packaging.
                if (DocumentLine.ProductPackaging != null)
                {
                    __builder3.OpenElement(14, "p");
                    __builder3.AddAttribute(15, "class", "m-0");
                    __builder3.AddContent(16, "Embalagem: ");
                    __builder3.AddContent(17, DocumentLine.ProductPackaging.Name);
                    __builder3.CloseElement();
                }
                __builder3.CloseElement();
                __builder3.AddMarkupContent(18, "\r\n            ");
                __builder3.OpenComponent<MudButton>(19);
                // The plus button only forwards the click; the line is not changed here.
                __builder3.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleAddDocumentLineAllocationClick));
                __builder3.AddComponentParameter(21, "Style", "min-width: 35px; height: 35px");
                __builder3.AddComponentParameter(22, "Class", "rounded-0");
                __builder3.AddAttribute(23, "ChildContent", (RenderFragment)((__builder4) =>
                {
                    __builder4.AddMarkupContent(24, "<i class=\"fa-sharp fa-light fa-plus\"></i>");
                }
                ));
                __builder3.CloseComponent();
                __builder3.CloseElement();
                __builder3.AddMarkupContent(25, "\r\n        ");
                __builder3.OpenElement(26, "p");
                __builder3.AddAttribute(27, "class", "m-0");
                __builder3.OpenElement(28, "span");
                __builder3.AddAttribute(29, "style", "color: " + QuantityColor);
                // The displayed total is DocumentLine.Quantity, which the helper methods set to
                // the sum of the allocations after each change they make.
                __builder3.AddContent(30, DocumentLine.Quantity);
                __builder3.CloseElement();
                // The " / ordered" part appears only when something was ordered, which matches the
                // black quantity colour used for an order of zero.
                if (DocumentLine.OrderedQuantity > 0)
                {
                    __builder3.AddMarkupContent(31, "<span>\r\n                    /\r\n                </span>\r\n                ");
                    __builder3.OpenElement(32, "span");
                    __builder3.AddContent(33, DocumentLine.OrderedQuantity);
                    __builder3.CloseElement();
                }
                __builder3.CloseElement();
                __builder3.AddMarkupContent(34, "\r\n        ");
                __builder3.OpenElement(35, "div");
                __builder3.AddAttribute(36, "class", "ml-1 mt-2");
                // A null allocation list is treated as empty so the card still renders. Each
                // foreach iteration has its own variable, so each edit and delete button below
                // acts on its own allocation.
                foreach (var
                    documentLineAllocation in DocumentLine.DocumentLineAllocations ?? []
                )
                {
                    __builder3.OpenElement(37, "div");
                    __builder3.AddAttribute(38, "class", "d-flex justify-space-between align-center mt-1");
                    __builder3.OpenElement(39, "div");
                    __builder3.OpenElement(40, "div");
                    __builder3.AddAttribute(41, "style", "font-weight: bold");
                    __builder3.AddContent(42, documentLineAllocation.Quantity);
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(43, "\r\n\r\n                        ");
                    __builder3.OpenElement(44, "div");
                    // A missing handling unit shows a gray pallet icon instead of a label code.
                    if (documentLineAllocation.DestinationHandlingUnit == null)
                    {
                        __builder3.AddMarkupContent(45, "<span><i class=\"fa-sharp fa-light fa-pallet-boxes\" style=\"color: gray\"></i></span>");
                    }
                    else
                    {
                        __builder3.OpenElement(46, "span");
                        __builder3.AddMarkupContent(47, "<i class=\"fa-sharp fa-light fa-pallet-boxes\"></i> ");
                        __builder3.AddContent(48, documentLineAllocation.DestinationHandlingUnit.LabelCode);
                        __builder3.CloseElement();
                    }
                    __builder3.CloseElement();
                    // Lot details appear only for products tracked by lot; the icon turns gray
                    // when there is no lot or its code is blank.
                    if (documentLineAllocation.Product.StockTrackingType.Code == "lot")
                    {
                        __builder3.OpenElement(49, "div");
                        if (documentLineAllocation.Lot == null || string.IsNullOrWhiteSpace(documentLineAllocation.Lot.Code))
                        {
                            __builder3.AddMarkupContent(50, "<span><i class=\"fa-sharp fa-light fa-barcode mr-1\" style=\"color: gray\"></i></span>");
                        }
                        else
                        {
                            __builder3.OpenElement(51, "span");
                            __builder3.AddMarkupContent(52, "<i class=\"fa-sharp fa-light fa-barcode mr-1\"></i> ");
                            __builder3.AddContent(53, documentLineAllocation.Lot.Code);
                            __builder3.CloseElement();
                        }
                        __builder3.CloseElement();
                    }
                    // Raw egg products show the lot's lay date and egg producer code, each with a
                    // gray icon when missing.
                    if (documentLineAllocation.Product.ProductType.Code == "rawegg")
                    {
                        __builder3.OpenElement(54, "div");
                        if (documentLineAllocation.Lot?.LayDate != null)
                        {
                            __builder3.OpenElement(55, "span");
                            __builder3.AddMarkupContent(56, "<i class=\"fa-sharp fa-light fa-calendar mr-1\"></i> ");
                            // Formatted with the short date pattern of the current culture.
                            __builder3.AddContent(57, documentLineAllocation.Lot?.LayDate?.ToString("d"));
                            __builder3.CloseElement();
                        }
                        else
                        {
                            __builder3.AddMarkupContent(58, "<span><i class=\"fa-sharp fa-light fa-calendar mr-1\" style=\"color: gray\"></i></span>");
                        }
                        __builder3.CloseElement();
                        __builder3.OpenElement(59, "div");
                        if (!string.IsNullOrWhiteSpace(documentLineAllocation.Lot?.EggProducerCode))
                        {
                            __builder3.OpenElement(60, "span");
                            __builder3.AddMarkupContent(61, "<i class=\"fa-sharp fa-light fa-egg mr-1\"></i> ");
                            __builder3.AddContent(62, documentLineAllocation.Lot?.EggProducerCode);
                            __builder3.CloseElement();
                        }
                        else
                        {
                            __builder3.AddMarkupContent(63, "<span><i class=\"fa-sharp fa-light fa-egg mr-1\" style=\"color: gray\"></i></span>");
                        }
                        __builder3.CloseElement();
                    }
                    // Packaged egg products show only the best-before date, placed directly in the
                    // row without a wrapping div.
                    if (documentLineAllocation.Product.ProductType.Code == "packagedegg")
                    {
                        if (documentLineAllocation.Lot?.BestBeforeDate != null)
                        {
                            __builder3.OpenElement(64, "span");
                            __builder3.AddMarkupContent(65, "<i class=\"fa-sharp fa-light fa-calendar mr-1\"></i> ");
                            __builder3.AddContent(66, documentLineAllocation.Lot?.BestBeforeDate?.ToString("d"));
                            __builder3.CloseElement();
                        }
                        else
                        {
                            __builder3.AddMarkupContent(67, "<span><i class=\"fa-sharp fa-light fa-calendar mr-1\" style=\"color: gray\"></i></span>");
                        }
                    }
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(68, "\r\n\r\n\r\n\r\n                    \r\n                    ");
                    __builder3.OpenElement(69, "div");
                    __builder3.AddAttribute(70, "class", "d-flex");
                    __builder3.OpenComponent<MudButton>(71);
                    __builder3.AddComponentParameter(72, "Variant", Variant.Filled);
                    __builder3.AddComponentParameter(73, "Size", Size.Small);
                    __builder3.AddComponentParameter(74, "Style", "min-width: 35px; height: 35px");
                    __builder3.AddComponentParameter(75, "Class", "p-1 ml-3 rounded-0");
                    // The lambda captures this iteration's allocation, so the edit callback
                    // receives the row that was clicked.
                    __builder3.AddComponentParameter(76, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => HandleEditDocumentLineAllocationClick(documentLineAllocation)));
                    __builder3.AddAttribute(77, "ChildContent", (RenderFragment)((__builder4) =>
                    {
                        __builder4.AddMarkupContent(78, "<i class=\"fa-sharp fa-light fa-pen-to-square\"></i>");
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(79, "\r\n\r\n                        ");
                    __builder3.OpenComponent<MudButton>(80);
                    __builder3.AddComponentParameter(81, "Variant", Variant.Filled);
                    __builder3.AddComponentParameter(82, "Size", Size.Small);
                    // The delete button, marked by its red background, removes the allocation at
                    // once, with no confirmation dialog.
                    __builder3.AddComponentParameter(83, "Style", "min-width: 35px; height: 35px; background-color: #a50d0d");
                    __builder3.AddComponentParameter(84, "Class", "p-1 ml-3 rounded-0");
                    __builder3.AddComponentParameter(85, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) =>
                    {
                        DeleteDocumentLineAllocation(documentLineAllocation);
                    }));
                    __builder3.AddAttribute(86, "ChildContent", (RenderFragment)((__builder4) =>
                    {
                        __builder4.AddMarkupContent(87, "<i class=\"fa-sharp fa-light fa-trash\"></i>");
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                }
                __builder3.CloseElement();
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}
