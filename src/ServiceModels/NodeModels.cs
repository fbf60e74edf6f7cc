using System;
using System.Collections.Generic;

namespace GALREVAN.FileManagementService.Models
{
    /// <summary>
    /// A node (folder) with the nodes directly below it.
    /// </summary>
    public class NodeFullResponseModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public Guid? ParentId { get; set; }
        public Guid? RelatedObjectId { get; set; }
        public List<NodeFullResponseModel> Children { get; set; }
    }

    /// <summary>
    /// Paging plus optional filters; a null filter does not narrow the result.
    /// </summary>
    public class NodeQueryModel
    {
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public string Name { get; set; }
        public Guid? ParentId { get; set; }
    }

    public class CreateNodeRequestModel
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public Guid? ParentId { get; set; }
        public Guid? RelatedObjectId { get; set; }
    }

    /// <summary>
    /// A whole replacement of a node's fields.
    /// </summary>
    public class UpdateNodeRequestModel
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// A partial update of a node: a null field is left as it is.
    /// </summary>
    public class NodeBasePatchUpdateRequestModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
