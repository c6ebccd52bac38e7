/*
 * Code-behind for a MudBlazor dialog that edits one document line allocation. On initialization it
 * checks its parameters and loads lots (only for lot-tracked products on outgoing documents),
 * handling unit types and units of measure. It then rebinds the allocation's lot and UOM to
 * instances from the loaded lists and fixes the quantity still open on the line. The quantity
 * handlers and Pack change the allocation directly, and Confirm returns it as the dialog result.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Server.Client.Extensions;
using Server.Client.Models;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.ValueObjects;
using Shared.Interfaces;

namespace Server.Client.Dialogs;

public partial class DocumentLineAllocationDetailDialog {
    #region Parameters
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = default!;

    [Parameter] public required Document Document { get; set; }
    [Parameter] public required DocumentLine DocumentLine { get; set; }
    [Parameter] public required DocumentLineAllocation DocumentLineAllocation { get; set; }
    [Parameter] public required List<HandlingUnit> HandlingUnits { get; set; }
    #endregion

    #region Services
    [Inject] private IUOMService UOMService { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private ILotService LotService { get; set; } = null!;
    [Inject] private IHandlingUnitTypeService HandlingUnitTypeService { get; set; } = null!;
    #endregion

    #region Properties
    protected List<UOM> UOMs = [];
    protected List<Lot> Lots = [];
    
    private HandlingUnitType _palletHandlingUnitType = null!;
    /// <summary>
    /// Open quantity for this allocation, set once during initialization; QuantityDifference
    /// measures the current allocation quantity against it.
    /// </summary>
    private double OriginalQuantity;

    protected double QuantityDifference {
        get => OriginalQuantity - DocumentLineAllocation.Quantity;
    }

    private string QuantityDifferenceStr {
        get {
            if (QuantityDifference != 0) {
                // Round-trip format, so the full double value is shown without rounding.
                return QuantityDifference.ToString("R");
            }
            
            // A non-breaking space when there is no difference, so the displayed text is never
            // empty.
            return '\u00A0'.ToString();
        }
    }
    #endregion

    #region LifeCycle
    protected override async Task OnInitializedAsync() {
        // If any of these is missing, an error is shown and the dialog closes before any service
        // is called.
        if (Document is null || DocumentLine is null || DocumentLineAllocation is null) {
            Snackbar.Add("Erro interno", Severity.Error, 
                configure => configure.SnackbarVariant = Variant.Filled);
            MudDialog.Close();
            return;
        }

        // Lots
        {
            if (DocumentLineAllocation.Product.StockTrackingType.Code == "lot" && 
                Document.DocumentType.OperationType == OperationType.Outgoing) {
                LotFilter lotFilter = new LotFilter {
                    ProductId = DocumentLineAllocation.Product.Id!.Value
                };
                
                Lots = await LotService.GetAllAsync(lotFilter);
                
                if (DocumentLineAllocation.Lot is not null) {
                    // Swaps in the instance from the loaded list so it matches the list entries by
                    // reference; it becomes null if the lot is not in the list.
                    DocumentLineAllocation.Lot = Lots.FirstOrDefault(u => u.Id == DocumentLineAllocation.Lot.Id);
                }
            }
        }

        var handlingUnitTypes = await HandlingUnitTypeService.GetAllAsync();
        // First throws if no pallet type is returned, so initialization fails there.
        _palletHandlingUnitType = handlingUnitTypes.First(hut => hut.Code == HandlingUnitType.Pallet);
        
        // UOM
        {
            UOMs = await UOMService.GetAllAsync();

            if (DocumentLineAllocation.UOM is not null) {
                DocumentLineAllocation.UOM = UOMs.FirstOrDefault(u => u.Id == DocumentLineAllocation.UOM.Id);
            }
        }

        // For example, 10 ordered, a line model quantity of 6 and an allocation of 2 give 10 - 6 +
        // 2 = 6. A line that is not a DocumentLineModel gives the ordered quantity, and a line
        // with zero ordered gives the allocation quantity, so the difference starts at zero.
        OriginalQuantity = DocumentLine.OrderedQuantity != 0 ? DocumentLine.OrderedQuantity - ((DocumentLine as DocumentLineModel)?.Quantity ?? DocumentLineAllocation.Quantity) + DocumentLineAllocation.Quantity : DocumentLineAllocation.Quantity;

        StateHasChanged();
    }
    #endregion

    #region Methods
    private void SetQuantity(double quantity) {
        DocumentLineAllocation.Quantity = quantity;
        StateHasChanged();
    }
    private void AdjustQuantity(double quantity) {
        // Clamped at zero: 1 plus an adjustment of -3 gives 0.
        DocumentLineAllocation.Quantity = Math.Max(DocumentLineAllocation.Quantity + quantity, 0);
        StateHasChanged();
    }
    private void Pack() {
        if (DocumentLineAllocation.DestinationHandlingUnit is not null) {
            Snackbar.Add("Já paletizado", Severity.Error, 
                configure => configure.SnackbarVariant = Variant.Filled);
            return;
        }

        // Counts only unsaved units. Counters 1 and 3 give 4, and with none the null maximum
        // becomes 0, so the counter is 1.
        int newCounter = HandlingUnits.Where(hu => !hu.Id.HasValue).Select(hu => (int?)hu.Counter).Max().GetValueOrDefault() + 1;

        // With counter 4, an outgoing document gets SSCC00000004 and any other gets PAL0004.
        string labelCodePrefix = Document.DocumentType.OperationType == OperationType.Outgoing ? "SSCC" : "PAL";
        string labelCodeFormat = Document.DocumentType.OperationType == OperationType.Outgoing ? "D8" : "D4";

        HandlingUnit newHandlingUnit = new HandlingUnit {
            HandlingUnitTypeId = _palletHandlingUnitType.Id,
            Counter = newCounter,
            LabelCode = labelCodePrefix + newCounter.ToString(labelCodeFormat)
        };
        
        // Added to the shared list, so later Pack calls count this unit when picking the next
        // counter.
        HandlingUnits.Add(newHandlingUnit);
        
        DocumentLineAllocation.DestinationHandlingUnit = newHandlingUnit;
            
        StateHasChanged();
    }
    private void Cancel() {
        MudDialog.Close();
    }
    private void Confirm() {
        MudDialog.Close(DialogResult.Ok(DocumentLineAllocation));
    }
    #endregion
}
