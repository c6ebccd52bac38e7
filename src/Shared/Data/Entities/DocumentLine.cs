/*
 * A line on a document, holding a product, an optional packaging and an ordered quantity. Lines in
 * the seed data that set no OrderedQuantity keep it at 0.
 */
namespace Shared.Data.Entities;

public class DocumentLine
{
    public int? Id { get; set; }
    public int? DocumentId { get; set; }
    public int? ProductId { get; set; }
    public Product Product { get; set; } = null!;
    public int? ProductPackagingId { get; set; }
    public ProductPackaging? ProductPackaging { get; set; }
    public double OrderedQuantity { get; set; }
}
