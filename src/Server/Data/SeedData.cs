/*
 * Creates the schema if needed and fills an empty database with sample document types, statuses,
 * products, parties, locations and documents. Shared objects such as rm, open, supplier and
 * warehouse are referenced by several documents, so adding the document graph inserts each of them
 * once and the foreign keys are filled in on save. Lots are added in a second save because they
 * refer to a product by Id rather than through a navigation property.
 */
using Shared.Data.Entities;
using Shared.Data.ValueObjects;

namespace Server.Data;

public static class SeedData
{
    public static void Initialize(AppDbContext db)
    {
        // EnsureCreated builds the schema straight from the model, without migrations.
        db.Database.EnsureCreated();
        // The presence of any document type is the sign that seeding already ran, so restarts skip
        // the rest of the method.
        if (db.DocumentTypes.Any())
        {
            return;
        }

        var rm = new DocumentType { Code = "RM", Description = "Receção de Mercadoria", OperationType = OperationType.Incoming };
        var ex = new DocumentType { Code = "EX", Description = "Expedição", OperationType = OperationType.Outgoing };
        var tr = new DocumentType { Code = "TR", Description = "Transferência Interna", OperationType = OperationType.Internal };
        var open = new DocumentStatus { Code = "open", Description = "Aberto", Color = "#2E7D32" };
        var closed = new DocumentStatus { Code = "closed", Description = "Fechado", Color = "#616161" };
        // Both products share this tracking type instance, so only one "lot" row is created for
        // them.
        var lotTracking = new StockTrackingType { Code = "lot" };
        var rawEgg = new Product { Name = "Ovo Cru Classe L", ProductType = new ProductType { Code = "rawegg" }, StockTrackingType = lotTracking };
        var packagedEgg = new Product { Name = "Ovo Embalado M", ProductType = new ProductType { Code = "packagedegg" }, StockTrackingType = lotTracking };
        // The same packaging instance is used by several lines, so only one packaging row is
        // created.
        var box = new ProductPackaging { Name = "Caixa 12 ovos" };
        var supplier = new Supplier
        {
            Name = "Quinta das Galinhas",
            SupplierLayingHouses = [new() { EggProducerCode = "2PT1001" }, new() { EggProducerCode = "2PT1002" }]
        };
        var customer = new Customer { Name = "Supermercado Central" };
        var warehouse = new Location { Name = "Armazém Principal" };
        var coldRoom = new Location { Name = "Câmara Frigorífica" };

        // These rows are not reachable from any document, so they are added explicitly.
        db.HandlingUnitTypes.Add(new HandlingUnitType { Code = HandlingUnitType.Pallet });
        db.StockTrackingTypes.Add(new StockTrackingType { Code = "none" });
        db.UOMs.AddRange(new UOM { Name = "UN" }, new UOM { Name = "DZ" }, new UOM { Name = "CX" });
        // Adding the documents brings in everything reachable from them: types, statuses, supplier
        // and laying houses, customer, locations, lines, products and packaging. The barcodes
        // follow the code plus six-digit pattern, so the next RM created by DocumentDetail is
        // RM000004.
        db.Documents.AddRange(
            new Document
            {
                Barcode = "RM000001", DocumentType = rm, DocumentStatus = open, Supplier = supplier, DestinationLocation = warehouse,
                DocumentLines = [new() { Product = rawEgg, OrderedQuantity = 100 }, new() { Product = packagedEgg, ProductPackaging = box }]
            },
            new Document
            {
                Barcode = "RM000002", DocumentType = rm, DocumentStatus = open, Supplier = supplier, DestinationLocation = coldRoom,
                DocumentLines = [new() { Product = rawEgg, OrderedQuantity = 50 }]
            },
            new Document { Barcode = "RM000003", DocumentType = rm, DocumentStatus = closed, Supplier = supplier, DestinationLocation = warehouse },
            new Document
            {
                Barcode = "EX000001", DocumentType = ex, DocumentStatus = open, OriginLocation = warehouse, Customer = customer,
                DocumentLines = [new() { Product = packagedEgg, ProductPackaging = box, OrderedQuantity = 20 }]
            },
            new Document
            {
                Barcode = "EX000002", DocumentType = ex, DocumentStatus = open, OriginLocation = coldRoom, Customer = customer,
                DocumentLines = [new() { Product = packagedEgg, OrderedQuantity = 10 }]
            },
            new Document
            {
                Barcode = "TR000001", DocumentType = tr, DocumentStatus = open, OriginLocation = warehouse, DestinationLocation = coldRoom,
                DocumentLines = [new() { Product = packagedEgg, OrderedQuantity = 5 }]
            });
        // This first save assigns packagedEgg.Id. Without it, the lots below would get a null
        // ProductId.
        db.SaveChanges();

        // Lots exist only for the packaged egg product.
        db.Lots.AddRange(
            new Lot { ProductId = packagedEgg.Id, Code = "L2612A", BestBeforeDate = new DateTime(2027, 1, 10) },
            new Lot { ProductId = packagedEgg.Id, Code = "L2612B", BestBeforeDate = new DateTime(2027, 1, 17) });
        db.SaveChanges();
    }
}
