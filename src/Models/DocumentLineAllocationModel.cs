/*
 * A client-side model for one allocation on a document line.
 */
using Shared.Data.Entities;

namespace Server.Client.Models;

public class DocumentLineAllocationModel : DocumentLineAllocation
{
}
