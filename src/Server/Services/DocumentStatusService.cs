/*
 * Provides GetAllAsync for document statuses through the shared EntityService base.
 */
using Microsoft.EntityFrameworkCore;
using Server.Data;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Services;

public class DocumentStatusService(IDbContextFactory<AppDbContext> dbContextFactory) : EntityService<DocumentStatus>(dbContextFactory), IDocumentStatusService;
