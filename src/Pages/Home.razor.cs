/*
 * Loads all document types once when the page initializes so the page can list them.
 */
using Microsoft.AspNetCore.Components;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Client.Pages
{
    public partial class Home
    {
        [Inject]
        private IDocumentTypeService DocumentTypeService { get; set; } = default!;

        private List<DocumentType> documentTypes = [];

        protected override async Task OnInitializedAsync()
        {
            documentTypes = await DocumentTypeService.GetAllAsync();
        }
    }
}
