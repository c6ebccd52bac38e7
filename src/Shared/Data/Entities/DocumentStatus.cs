/*
 * A document status. DocumentDetail and the seed data look statuses up by Code, for example
 * "open".
 */
namespace Shared.Data.Entities;

public class DocumentStatus
{
    public int? Id { get; set; }
    public string Code { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string Color { get; set; } = string.Empty;
}
