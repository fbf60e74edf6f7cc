/*
 * Request payloads for uploads. UploadFileRequestModel and UploadMultipleFilesRequestModel extend
 * FileUploadRequestBase, while UploadImageFileSimpleRequestModel carries only raw bytes and a
 * name.
 */
using GALREVAN.Framework.ApiUtils.Models;
using GALREVAN.FileManagementService.Models;
using System.Collections.Generic;

namespace GALREVAN.FileManagementService.Client.Models
{
    public class UploadFileRequestModel : FileUploadRequestBase
    {
        public byte[] FileContent { get; set; }

        public string FileName { get; set; }
    }

    public class UploadImageFileSimpleRequestModel
    {
        public byte[] FileContent { get; set; }

        public string FileName { get; set; }
    }

    public class UploadMultipleFilesRequestModel : FileUploadRequestBase
    {
        public List<FileUploadInfo> Files { get; set; }
    }

    public class FileUploadInfo
    {
        /// <summary>
        /// Unlike the other models, content here is already wrapped as HTTP content, with its
        /// content type held in a separate property.
        /// </summary>
        public System.Net.Http.ByteArrayContent FileContent { get; set; }
        public string ContentType { get; set; }
        public string FileName { get; set; }
    }
}
