/*
 * Contract with a single asynchronous call that returns a list of document types.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface IDocumentTypeService
{
    Task<List<DocumentType>> GetAllAsync();
}
