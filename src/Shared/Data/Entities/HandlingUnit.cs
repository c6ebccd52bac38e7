/*
 * Handling unit with an optional id and type id, a counter and a label code.
 */
namespace Shared.Data.Entities;

public class HandlingUnit
{
    public int? Id { get; set; }
    public int? HandlingUnitTypeId { get; set; }
    public int Counter { get; set; }
    public string LabelCode { get; set; } = string.Empty;
}
