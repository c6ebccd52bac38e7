/*
 * A document header that links to its type, status, optional locations, supplier or customer, and
 * its lines.
 */
namespace Shared.Data.Entities;

public class Document
{
    /// <summary>
    /// Id and the foreign keys are nullable, so new documents can be built with only some keys set,
    /// as CreateDocument does.
    /// </summary>
    public int? Id { get; set; }
    /// <summary>
    /// DocumentDetail uses the barcode to look a document up within its type.
    /// </summary>
    public string Barcode { get; set; } = string.Empty;
    public int? DocumentTypeId { get; set; }
    public DocumentType DocumentType { get; set; } = null!;
    public int? DocumentStatusId { get; set; }
    public DocumentStatus DocumentStatus { get; set; } = null!;
    public int? OriginLocationId { get; set; }
    public Location? OriginLocation { get; set; }
    public int? DestinationLocationId { get; set; }
    public Location? DestinationLocation { get; set; }
    public int? SupplierId { get; set; }
    public Supplier? Supplier { get; set; }
    public int? CustomerId { get; set; }
    public Customer? Customer { get; set; }
    public List<DocumentLine> DocumentLines { get; set; } = [];
}
