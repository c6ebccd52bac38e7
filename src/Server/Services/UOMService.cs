/*
 * Provides GetAllAsync for units of measure through the shared EntityService base.
 */
using Microsoft.EntityFrameworkCore;
using Server.Data;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Services;

public class UOMService(IDbContextFactory<AppDbContext> dbContextFactory) : EntityService<UOM>(dbContextFactory), IUOMService;
