/*
 * Contract with a single asynchronous call that returns a list of document statuses.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface IDocumentStatusService
{
    Task<List<DocumentStatus>> GetAllAsync();
}
