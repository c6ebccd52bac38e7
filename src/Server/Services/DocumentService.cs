/*
 * Handles reads and inserts of documents, each call using its own short-lived context.
 * GetAllOfType filters by document type id and applies each include path given.
 */
using Microsoft.EntityFrameworkCore;
using Server.Data;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Services;

public class DocumentService(IDbContextFactory<AppDbContext> dbContextFactory) : IDocumentService
{
    public async Task<List<Document>> GetAllOfType(int documentTypeId, string[] includes)
    {
        await using var db = await dbContextFactory.CreateDbContextAsync();
        IQueryable<Document> query = db.Documents.Where(d => d.DocumentTypeId == documentTypeId);
        foreach (var include in includes)
        {
            // An unknown path in includes makes EF Core throw when the query runs.
            query = query.Include(include);
        }
        return await query.ToListAsync();
    }

    public async Task AddAsync(Document document)
    {
        await using var db = await dbContextFactory.CreateDbContextAsync();
        // Adding the document also tracks anything reachable from it, so new related objects are
        // inserted too.
        db.Documents.Add(document);
        await db.SaveChangesAsync();
    }
}
