/*
 * Looks up lots that match the criteria in a LotFilter.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces;

public interface ILotService
{
    Task<List<Lot>> GetAllAsync(LotFilter filter);
}
