/*
 * A supplier and its laying houses.
 */
namespace Shared.Data.Entities;

public class Supplier
{
    public int? Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public List<SupplierLayingHouse> SupplierLayingHouses { get; set; } = [];
}
