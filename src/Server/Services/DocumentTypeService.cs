/*
 * Provides GetAllAsync for document types through the shared EntityService base.
 */
using Microsoft.EntityFrameworkCore;
using Server.Data;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Services;

public class DocumentTypeService(IDbContextFactory<AppDbContext> dbContextFactory) : EntityService<DocumentType>(dbContextFactory), IDocumentTypeService;
