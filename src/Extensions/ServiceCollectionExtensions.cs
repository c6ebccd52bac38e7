/*
 * Registers the data access and document services that the scan terminal pages inject.
 */
using Microsoft.EntityFrameworkCore;
using Server.Data;
using Server.Services;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Server.Client.Extensions;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddScanTerminalServices(this IServiceCollection services, string connectionString)
    {
        // A context factory is registered because each service method creates and disposes its own
        // short-lived context.
        services.AddDbContextFactory<AppDbContext>(options => options.UseSqlite(connectionString));
        // There is one event store for the whole application, and every AppDbContext receives it
        // and publishes its saved changes to it.
        services.AddSingleton<IEntityEventStore, EntityEventStore>();
        services.AddScoped<IDocumentTypeService, DocumentTypeService>();
        services.AddScoped<IDocumentStatusService, DocumentStatusService>();
        services.AddScoped<IDocumentService, DocumentService>();
        services.AddScoped<IUOMService, UOMService>();
        services.AddScoped<ILotService, LotService>();
        services.AddScoped<IHandlingUnitTypeService, HandlingUnitTypeService>();
        return services;
    }
}
