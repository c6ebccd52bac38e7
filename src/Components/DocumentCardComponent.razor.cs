/*
 * Renders one document as a dark MudCard with its barcode, a status chip and two location rows
 * whose contents depend on the operation type of the document's type. The caller must supply the
 * Document parameter and may add other attributes, which are spread onto the card. Every value is
 * read from the Document and its related objects during rendering. Null-conditional access means a
 * missing status, type, location, supplier or customer renders as empty text instead of throwing.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Shared.Data.Entities;
using Shared.Data.ValueObjects;

namespace Server.Client.Components;

public class DocumentCardComponent : ComponentBase
{
    [Inject]
    private IDialogService DialogService { get; set; }

    [Parameter]
    public required Document Document { get; set; }
    /// <summary>
    /// Collects every attribute the caller sets that matches no declared parameter, such as a class
    /// or an onclick handler, so it can be passed through to the MudCard.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> AdditionalAttributes { get; set; } = new();

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // This is a plain style element, not scoped CSS, so while a card is on the page its rules
        // restyle every .mud-paper and .mud-card-content there, not only this card.
        __builder.AddMarkupContent(0, "<style>\r\n    .mud-paper {\r\n        background: #374151;\r\n        color: #e5e7eb;\r\n    }\r\n\r\n    .mud-card-content {\r\n        padding: 10px;\r\n        font-size: 1rem;\r\n    }\r\n\r\n</style>\r\n\r\n");
        __builder.OpenComponent<MudCard>(1);
        // These are spread before Elevation, and the last value given for a name wins, so a
        // caller-supplied Elevation is replaced by 0.
        __builder.AddMultipleAttributes(2, AdditionalAttributes);
        __builder.AddComponentParameter(3, "Elevation", 0);
        __builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<MudCardContent>(5);
            __builder2.AddAttribute(6, "ChildContent", (RenderFragment)((__builder3) =>
            {
                __builder3.OpenElement(7, "div");
                // Space-between puts the barcode text at the left edge and the status chip at the
                // right edge of the same row.
                __builder3.AddAttribute(8, "class", "d-flex flex-grow-1 justify-space-between");
                __builder3.OpenComponent<MudText>(9);
                __builder3.AddAttribute(10, "ChildContent", (RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(11, Document.Barcode);
                }
                            ));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(12, "\r\n            ");
                __builder3.OpenComponent<MudChip<string>>(13);
                __builder3.AddComponentParameter(14, "Size", Size.Small);
                // The status colour is concatenated into the style text as given. With no status,
                // the background-color declaration has no value, so the chip keeps its default
                // background.
                __builder3.AddComponentParameter(15, "Style", "height: 20px; margin:0; background-color: " + Document.DocumentStatus?.Color + "; color: white");
                __builder3.AddAttribute(16, "ChildContent", (RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(17, Document.DocumentStatus?.Description);
                }
                            ));
                __builder3.CloseComponent();
                __builder3.CloseElement();
                // Chooses which two parties to show from the operation type; a null type, or one
                // not listed here, renders no location rows at all.
                switch (Document.DocumentType?.OperationType)
                {
                    // Internal and External share one layout: the origin warehouse first, then the
                    // destination warehouse.
                    case OperationType.Internal:
                    case OperationType.External:
                        __builder3.OpenElement(18, "div");
                        __builder3.AddAttribute(19, "style", "word-break: break-all;");
                        __builder3.AddMarkupContent(20, "<i class=\"fa-sharp fa-light fa-warehouse mr-1\"></i> ");
                        __builder3.AddContent(21, Document.OriginLocation?.Name);
                        __builder3.CloseElement();
                        __builder3.AddMarkupContent(22, "\r\n                ");
                        __builder3.OpenElement(23, "div");
                        __builder3.AddAttribute(24, "style", "word-break: break-all;");
                        __builder3.AddMarkupContent(25, "<i class=\"fa-sharp fa-light fa-warehouse mr-1\"></i> ");
                        __builder3.AddContent(26, Document.DestinationLocation?.Name);
                        __builder3.CloseElement();
                        break;
                    // Incoming shows the supplier, with a truck icon, as the source and the
                    // destination warehouse as the target.
                    case OperationType.Incoming:
                        __builder3.OpenElement(27, "div");
                        __builder3.AddAttribute(28, "style", "word-break: break-all;");
                        __builder3.AddMarkupContent(29, "<i class=\"fa-sharp fa-light fa-truck-field mr-1\"></i> ");
                        __builder3.AddContent(30, Document.Supplier?.Name);
                        __builder3.CloseElement();
                        __builder3.AddMarkupContent(31, "\r\n                ");
                        __builder3.OpenElement(32, "div");
                        __builder3.AddAttribute(33, "style", "word-break: break-all;");
                        __builder3.AddMarkupContent(34, "<i class=\"fa-sharp fa-light fa-warehouse mr-1\"></i> ");
                        __builder3.AddContent(35, Document.DestinationLocation?.Name);
                        __builder3.CloseElement();
                        break;
                    // Outgoing shows the origin warehouse as the source and the customer, with a
                    // user icon, as the target.
                    case OperationType.Outgoing:
                        __builder3.OpenElement(36, "div");
                        __builder3.AddAttribute(37, "style", "word-break: break-all;");
                        __builder3.AddMarkupContent(38, "<i class=\"fa-sharp fa-light fa-warehouse mr-1\"></i> ");
                        __builder3.AddContent(39, Document.OriginLocation?.Name);
                        __builder3.CloseElement();
                        __builder3.AddMarkupContent(40, "\r\n                ");
                        __builder3.OpenElement(41, "div");
                        __builder3.AddAttribute(42, "style", "word-break: break-all;");
                        __builder3.AddMarkupContent(43, "<i class=\"fa-sharp fa-light fa-user mr-1\"></i> ");
                        __builder3.AddContent(44, Document.Customer?.Name);
                        __builder3.CloseElement();
                        break;
                }
            }
                            ));
            __builder2.CloseComponent();
        }
                            ));
        __builder.CloseComponent();
    }
}
