/*
 * Contract with a single asynchronous call that returns a list of handling unit types.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface IHandlingUnitTypeService
{
    Task<List<HandlingUnitType>> GetAllAsync();
}
