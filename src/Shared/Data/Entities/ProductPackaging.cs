/*
 * A named packaging that a document line can refer to.
 */
namespace Shared.Data.Entities;

public class ProductPackaging
{
    public int? Id { get; set; }
    public string Name { get; set; } = string.Empty;
}
