/*
 * A product with its type and the way its stock is tracked.
 */
namespace Shared.Data.Entities;

public class Product
{
    public int? Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public int? ProductTypeId { get; set; }
    public ProductType ProductType { get; set; } = null!;
    public int? StockTrackingTypeId { get; set; }
    public StockTrackingType StockTrackingType { get; set; } = null!;
}
