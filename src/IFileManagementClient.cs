/*
 * Declares the application-scoped operations on stored files: several upload shapes, download as a
 * link or a stream, lookup and listing by parent or related object, patching, deletion and adding
 * object relations. Every method takes the application id first. Methods with getOriginUrl default
 * it to false, so a caller opts in per call. ServiceCollectionExtensions registers
 * FileManagementClient as the singleton behind this interface.
 */
using GALREVAN.FileManagementService.Client.Configs;
using GALREVAN.FileManagementService.Client.Models;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.ApiUtils.Responses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace GALREVAN.FileManagementService.Client
{
    public interface IFileManagementClient
    {
        public Task<FileResponseModel> UploadSingleFile(Guid applicationId, UploadFileRequestModel model);

        /// <summary>
        /// Takes a list of upload models but returns a single FileResponseModel, whereas
        /// UploadMultipleFiles returns one result per file.
        /// </summary>
        public Task<FileResponseModel> UploadManyFiles(Guid applicationId, List<UploadFileRequestModel> model);

        public Task<FileResponseModel> UploadImage(Guid applicationId, UploadImageFileSimpleRequestModel model);

        public Task<List<FileResponseModel>> UploadMultipleFiles(Guid applicationId, UploadMultipleFilesRequestModel model);

        public Task<string> GetDownloadLinkById(Guid applicationId, Guid id, FileDownloadRequestModel model, bool getOriginUrl = false);

        public Task<Stream> DownloadFileById(Guid applicationId, Guid fileId);

        public Task<ResponseDelete> DeleteFile(Guid applicationId, Guid fileId);
        public Task<FileResponseModel> FindFile(Guid applicationId, Guid fileId, bool getOriginUrl = false);

        [Obsolete("Use GetFilesByRelatedObject instead.")]
        public Task<List<FileResponseModel>> GetFileByRelatedObject(Guid applicationId, Guid relatedObjectId);

        public Task<List<FileResponseModel>> GetFilesByRelatedObject(Guid applicationId, Guid relatedObjectId, bool getOriginUrl = false);

        public Task<List<FileResponseModel>> GetFilesByParent(Guid applicationId, Guid parentId, bool getOriginUrl = false);

        /// <summary>
        /// Both filters are optional and default to null, so one signature serves a call with a
        /// parent, a related object, both or neither.
        /// </summary>
        public Task<List<FileResponseModel>> GetFiles(Guid applicationId, Guid? parentId = null, Guid? relatedObjectId = null, bool getOriginUrl = false);

        public Task<FileResponseModel> PatchUpdateFile(Guid applicationId, Guid id, PatchUpdateFileRequestModel model);

        public Task<List<FileResponseModel>> AddFileRelations(Guid applicationId, List<FileObjectsRelation> model);
    }
}
