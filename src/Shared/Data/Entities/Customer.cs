/*
 * Customer entity with an optional id and a name that defaults to an empty string.
 */
namespace Shared.Data.Entities;

public class Customer
{
    public int? Id { get; set; }
    public string Name { get; set; } = string.Empty;
}
