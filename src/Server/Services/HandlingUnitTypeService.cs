/*
 * Provides GetAllAsync for handling unit types through the shared EntityService base.
 */
using Microsoft.EntityFrameworkCore;
using Server.Data;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Services;

public class HandlingUnitTypeService(IDbContextFactory<AppDbContext> dbContextFactory) : EntityService<HandlingUnitType>(dbContextFactory), IHandlingUnitTypeService;
