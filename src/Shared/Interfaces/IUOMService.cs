/*
 * Contract with a single asynchronous call that returns a list of units.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface IUOMService
{
    Task<List<UOM>> GetAllAsync();
}
