/*
 * A stock tracking mode identified by a code.
 */
namespace Shared.Data.Entities;

public class StockTrackingType
{
    public int? Id { get; set; }
    public string Code { get; set; } = string.Empty;
}
