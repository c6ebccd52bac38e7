/*
 * Unit entity whose ToString returns Name, which is empty by default.
 */
namespace Shared.Data.Entities;

public class UOM
{
    public int? Id { get; set; }
    public string Name { get; set; } = string.Empty;

    public override string ToString() => Name;
}
