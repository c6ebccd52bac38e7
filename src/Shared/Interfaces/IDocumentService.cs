/*
 * Reads documents by type with include paths and adds new documents.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface IDocumentService
{
    Task<List<Document>> GetAllOfType(int documentTypeId, string[] includes);
    Task AddAsync(Document document);
}
