// Stands in for the real file-management service, which can't be had here: see README.
using System.Collections.Concurrent;
using GALREVAN.FileManagementService.Models;

namespace FileManagementService.StandIn
{
    /// <summary>
    /// What one application (one X-ApplicationId) has stored: its files and its nodes.
    /// </summary>
    public class AppStore
    {
        public ConcurrentDictionary<Guid, StoredFile> Files { get; } = new();
        public ConcurrentDictionary<Guid, NodeFullResponseModel> Nodes { get; } = new();
    }

    /// <summary>
    /// A file's fields and the path of its bytes in the stand-in's own folder.
    /// </summary>
    public class StoredFile
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public long Size { get; set; }
        public Guid? ParentId { get; set; }
        public List<Guid> RelatedObjectIds { get; set; } = new();
        public bool Searchable { get; set; } = true;
        public string Path { get; set; }

        /// <summary>
        /// The file as an answer: Url is its download address here, or the file: URI of its bytes.
        /// </summary>
        public FileResponseModel ToModel(HttpRequest request, bool getOriginUrl) => new()
        {
            Id = Id,
            Name = Name,
            Size = Size,
            ParentId = ParentId,
            RelatedObjectIds = RelatedObjectIds.ToList(),
            Url = getOriginUrl ? new Uri(Path).AbsoluteUri : $"{request.Scheme}://{request.Host}/v1/download/{Id}"
        };
    }
}
