/*
 * Plain settable data holder for a file's bytes, its name and a parent ids string, with no
 * validation.
 */
using System.Linq.Expressions;

// ReSharper disable once CheckNamespace
namespace GALREVAN.FileManagementService.Client
{
    public class UploadFilesRequestModel
    {
        public byte[] FileContent { get; set; }
        public string FileName { get; set; }
        public string ParentIds { get; set; }
    }
}
