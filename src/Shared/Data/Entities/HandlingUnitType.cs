/*
 * Handling unit type identified by a code, with a constant for the pallet code.
 */
namespace Shared.Data.Entities;

public class HandlingUnitType
{
    public const string Pallet = "pallet";

    public int? Id { get; set; }
    public string Code { get; set; } = string.Empty;
}
