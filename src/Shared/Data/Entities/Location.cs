/*
 * A named stock location, used as a document's origin or destination.
 */
namespace Shared.Data.Entities;

public class Location
{
    public int? Id { get; set; }
    public string Name { get; set; } = string.Empty;
}
