/*
 * A product type identified by a code.
 */
namespace Shared.Data.Entities;

public class ProductType
{
    public int? Id { get; set; }
    public string Code { get; set; } = string.Empty;
}
