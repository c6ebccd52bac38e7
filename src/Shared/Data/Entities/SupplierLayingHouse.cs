/*
 * A laying house belonging to a supplier.
 */
namespace Shared.Data.Entities;

public class SupplierLayingHouse
{
    public int? Id { get; set; }
    public int? SupplierId { get; set; }
    public string EggProducerCode { get; set; } = string.Empty;
}
