/*
 * A document type. Its Code is the DocType route value and also the prefix of each document
 * barcode.
 */
using Shared.Data.ValueObjects;

namespace Shared.Data.Entities;

public class DocumentType
{
    public int? Id { get; set; }
    public string Code { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public OperationType OperationType { get; set; }
}
