/*
 * Returns the lots for the filter's ProductId, read through a new context for each call. A null
 * ProductId is part of the comparison in the query.
 */
using Microsoft.EntityFrameworkCore;
using Server.Data;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Interfaces;

namespace Server.Services;

public class LotService(IDbContextFactory<AppDbContext> dbContextFactory) : ILotService
{
    public async Task<List<Lot>> GetAllAsync(LotFilter filter)
    {
        await using var db = await dbContextFactory.CreateDbContextAsync();
        return await db.Lots.Where(l => l.ProductId == filter.ProductId).ToListAsync();
    }
}
