/*
 * Exposes the entity sets and wraps both save paths so that every entity added, modified or
 * deleted in a successful save is published to the shared event store. Changed entities are
 * captured before the base save, because after it the change tracker no longer reports them as
 * changed. Each entity is then wrapped in an EntityChangedEvent closed over its runtime type.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;

namespace Server.Data;

public class AppDbContext(DbContextOptions<AppDbContext> options, IEntityEventStore entityEventStore) : DbContext(options)
{
    public DbSet<Document> Documents => Set<Document>();
    public DbSet<DocumentType> DocumentTypes => Set<DocumentType>();
    public DbSet<DocumentStatus> DocumentStatuses => Set<DocumentStatus>();
    public DbSet<DocumentLine> DocumentLines => Set<DocumentLine>();
    public DbSet<Product> Products => Set<Product>();
    public DbSet<ProductType> ProductTypes => Set<ProductType>();
    public DbSet<StockTrackingType> StockTrackingTypes => Set<StockTrackingType>();
    public DbSet<ProductPackaging> ProductPackagings => Set<ProductPackaging>();
    public DbSet<Lot> Lots => Set<Lot>();
    public DbSet<UOM> UOMs => Set<UOM>();
    public DbSet<HandlingUnitType> HandlingUnitTypes => Set<HandlingUnitType>();
    public DbSet<Location> Locations => Set<Location>();
    public DbSet<Supplier> Suppliers => Set<Supplier>();
    public DbSet<SupplierLayingHouse> SupplierLayingHouses => Set<SupplierLayingHouse>();
    public DbSet<Customer> Customers => Set<Customer>();

    public override int SaveChanges(bool acceptAllChangesOnSuccess)
    {
        var changedEntities = GetChangedEntities();
        // If the save throws, control never reaches the publish step, so failed saves raise no
        // events.
        var result = base.SaveChanges(acceptAllChangesOnSuccess);
        PublishChanged(changedEntities);
        return result;
    }

    public override async Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
    {
        var changedEntities = GetChangedEntities();
        var result = await base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
        PublishChanged(changedEntities);
        return result;
    }

    /// <summary>
    /// Entities left Unchanged or Detached are not captured, so they produce no event.
    /// </summary>
    private List<object> GetChangedEntities()
    {
        return ChangeTracker.Entries()
            .Where(e => e.State is EntityState.Added or EntityState.Modified or EntityState.Deleted)
            .Select(e => e.Entity)
            .ToList();
    }

    private void PublishChanged(List<object> changedEntities)
    {
        foreach (var entity in changedEntities)
        {
            // The event type is closed over the entity's runtime type. For a Document this gives
            // EntityChangedEvent<Document>, which matches only handlers registered for that exact
            // type.
            var eventType = typeof(EntityChangedEvent<>).MakeGenericType(entity.GetType());
            // Activator passes the entity to the event's single constructor parameter.
            entityEventStore.Publish(Activator.CreateInstance(eventType, entity)!);
        }
    }
}
