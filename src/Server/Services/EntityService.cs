/*
 * Provides a base that returns every row of one entity type, reading through a new context for
 * each call.
 */
using Microsoft.EntityFrameworkCore;
using Server.Data;

namespace Server.Services;

public abstract class EntityService<T>(IDbContextFactory<AppDbContext> dbContextFactory) where T : class
{
    public async Task<List<T>> GetAllAsync()
    {
        await using var db = await dbContextFactory.CreateDbContextAsync();
        return await db.Set<T>().ToListAsync();
    }
}
