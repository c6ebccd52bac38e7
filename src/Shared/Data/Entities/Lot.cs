/*
 * A product lot with optional dates and producer code.
 */
namespace Shared.Data.Entities;

public class Lot
{
    public int? Id { get; set; }
    public int? ProductId { get; set; }
    public string Code { get; set; } = string.Empty;
    public DateTime? LayDate { get; set; }
    public DateTime? BestBeforeDate { get; set; }
    public string? EggProducerCode { get; set; }

    /// <summary>
    /// Returning Code makes a lot display as its code wherever it is converted to text.
    /// </summary>
    public override string ToString() => Code;
}
