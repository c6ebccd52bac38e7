/*
 * Lot filter holding only a product id, which defaults to zero.
 */
namespace Shared.Data.Filters;

public class LotFilter
{
    public int ProductId { get; set; }
}
