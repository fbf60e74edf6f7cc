/*
 * A plain settable set of upload form fields, which through LabelsObjs also meets
 * ILabelObjectsEntity.
 */
using System;
using System.Collections.Generic;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Entities;

namespace GALREVAN.Framework.ApiUtils.Models
{
    /// <summary>
    /// The form fields of an upload. Each one left null is left out of the request.
    /// </summary>
    public class FileUploadRequestBase : ILabelObjectsEntity
    {
        public Guid? Id { get; set; }
        public Guid? ParentId { get; set; }
        public Guid? ObjectId { get; set; }
        public string ObjectType { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// A list of parent ids, kept alongside the single ParentId above; neither one is derived
        /// from the other here.
        /// </summary>
        public List<Guid> ParentIds { get; set; }
        /// <summary>
        /// The ? only marks the list as allowed to be null. It is the member that
        /// ILabelObjectsEntity requires, so the class can be handled as that interface.
        /// </summary>
        public List<LabelsObj>? LabelsObjs { get; set; }
        public string ImageUrl { get; set; }
        public string Description { get; set; }
        public NodeType? NodeTypeObj { get; set; }
        /// <summary>
        /// These three fields and ACLObject are typed object, so any value can be given to them.
        /// </summary>
        public object MetadataContentObj { get; set; }
        public object MetadataObj { get; set; }
        public Guid? OwnerId { get; set; }
        public bool? IsPublish { get; set; }
        public bool? IsSearchable { get; set; }
        public object ACLObject { get; set; }
    }
}
