using System;

namespace GALREVAN.SearchService.Entities
{
    /// <summary>
    /// A searchable file as the search finds it.
    /// </summary>
    public class SearchDocument
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
