/*
 * Holds one file's raw bytes and name for an upload, with optional parent ids and labels.
 */
using System.Collections.Generic;
using GALREVAN.Framework.Entities;

namespace GALREVAN.FileManagementService.Client.Models
{
    public class UploadFilesRequestModel : ILabelObjectsEntity
    {
        public byte[] FileContent { get; set; }
        public string FileName { get; set; }
        public string? ParentIds { get; set; }
        /// <summary>
        /// Nullable, so a request may carry no labels.
        /// </summary>
        public virtual List<LabelsObj>? LabelsObjs { get; set; }
    }
}
