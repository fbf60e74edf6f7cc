using System;
using System.Collections.Generic;

namespace GALREVAN.FileManagementService.Models
{
    /// <summary>
    /// A stored file. Url is its download address on the service, or the address of the stored
    /// bytes themselves when the call asked for the origin URL.
    /// </summary>
    public class FileResponseModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public long Size { get; set; }
        public Guid? ParentId { get; set; }
        public List<Guid> RelatedObjectIds { get; set; }
        public string Url { get; set; }
    }

    /// <summary>
    /// The body of a download link request. No call here sets any of its fields.
    /// </summary>
    public class FileDownloadRequestModel
    {
    }

    /// <summary>
    /// A partial update of a file: a null field is left as it is.
    /// </summary>
    public class PatchUpdateFileRequestModel
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Relates one file to one object.
    /// </summary>
    public class FileObjectsRelation
    {
        public Guid FileId { get; set; }
        public Guid ObjectId { get; set; }
    }

    /// <summary>
    /// Search query: the text a file's name must hold, and the page wanted.
    /// </summary>
    public class FileSearchQueryModel
    {
        public string Text { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
    }

    /// <summary>
    /// What an uploaded entry is, sent as its number.
    /// </summary>
    public enum NodeType
    {
        File = 0,
        Folder = 1
    }
}
