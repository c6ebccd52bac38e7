/*
 * A client-side document line that adds a running quantity and its allocations.
 */
using Shared.Data.Entities;

namespace Server.Client.Models;

public class DocumentLineModel : DocumentLine
{
    /// <summary>
    /// Holds the sum of the allocation quantities. DocumentDetail recomputes it after every add or
    /// edit.
    /// </summary>
    public double Quantity { get; set; }
    public List<DocumentLineAllocationModel> DocumentLineAllocations { get; set; } = [];
}
