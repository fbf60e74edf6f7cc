/*
 * Wraps the file-management HTTP API for one application id at a time: each request method builds
 * a URL with BuildUrl and a versioned path, calls BuildHttpClient(applicationId), then sends one
 * request through the inherited Client. JSON bodies are written and read with Newtonsoft.Json, and
 * results are unwrapped from ResponseObject, ResponseList or ResponseDelete envelopes, giving null
 * when the envelope or its Data is missing. Uploads go as multipart form data, and each optional
 * model field is added as its own text part only when it is set. Lookup and listing calls build
 * query strings by appending every parameter as '&name=value' after a leading '?'. The download
 * call is the only one that checks the status code, and it hands back the raw body stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GALREVAN.FileManagementService.Client.Configs;
using Microsoft.Extensions.Configuration;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Common;
using System.Net.Http;
using System.Text;
using GALREVAN.FileManagementService.Client.Models;

namespace GALREVAN.FileManagementService.Client
{
    /// <summary>
    /// Inherits Client, BuildUrl, BuildHttpClient and GetFileSettings from
    /// FileFolderServiceBaseClient; in this class Client is only used after
    /// BuildHttpClient(applicationId) has been called in the same method, and new calls should keep
    /// that order.
    /// </summary>
    public class FileManagementClient : FileFolderServiceBaseClient, IFileManagementClient
    {
        //Constructors -----------------------------------------------------------------------------
        public FileManagementClient(
            IConfiguration configuration,
            FileManagementServiceSettings fileManagementServiceSettings
        ) : base(configuration, fileManagementServiceSettings)
        {

        }

        /// <summary>
        /// Find File by Id from Api 
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public async Task<FileResponseModel> FindFile(Guid applicationId, Guid fileId, bool getOriginUrl)
        {
            // The trailing '?' lets each optional parameter be appended as '&name=value'. With
            // getOriginUrl true the URL becomes '<base>/v1/files/<fileId>?&getOriginUrl=True',
            // since bool.ToString gives 'True'; with false it ends in a bare '?'.
            var url = string.Concat(BuildUrl(applicationId, $"/v1/files/{fileId}"), "?");
            if (getOriginUrl)
            {
                url += "&getOriginUrl=" + getOriginUrl.ToString();
            }
            BuildHttpClient(applicationId);
            var httpClientResponse = await this.Client.GetAsync(url);
            var responseContent = await httpClientResponse.Content.ReadAsStringAsync();
            // The status code is not checked, so any body is parsed. An error reply whose JSON
            // lacks Data yields null, an empty body deserializes to null, and non-JSON text makes
            // JsonConvert throw.
            var resultData = JsonConvert.DeserializeObject<ResponseObject<FileResponseModel>>(responseContent);
            if (resultData == null || resultData.Data == null)
                return null;
            return resultData.Data;
        }

        /// <summary>
        /// Passes true for getOriginUrl on every call, while the newer overload leaves that choice
        /// to the caller.
        /// </summary>
        [Obsolete("Use GetFilesByRelatedObject instead.")]
        public async Task<List<FileResponseModel>> GetFileByRelatedObject(Guid applicationId, Guid relatedObjectId)
        {
            return await GetFilesByRelatedObject(applicationId, relatedObjectId, true);
        }

        /// <summary>
        /// Filters only by related object; parentId is passed as null, so GetFiles adds no parentId
        /// parameter.
        /// </summary>
        public async Task<List<FileResponseModel>> GetFilesByRelatedObject(Guid applicationId, Guid relatedObjectId, bool getOriginUrl)
        {
            return await GetFiles(applicationId, null, relatedObjectId, getOriginUrl);
        }

        /// <summary>
        /// Get Files By parent folder from Api 
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public async Task<List<FileResponseModel>> GetFilesByParent(Guid applicationId, Guid parentId, bool getOriginUrl)
        {
            // Same as GetFilesByRelatedObject with the filter swapped: only parentId reaches the
            // query.
            return await GetFiles(applicationId, parentId, null, getOriginUrl);
        }

        public async Task<List<FileResponseModel>> GetFiles(Guid applicationId, Guid? parentId, Guid? relatedObjectId, bool getOriginUrl)
        {
            // Both filters may be set together or both left null, and each one present adds its
            // own '&' parameter. For example, parentId set, relatedObjectId null and getOriginUrl
            // false give '<base>/v1/files?&parentId=<guid>'; with all three unset the URL is
            // '<base>/v1/files?' with no filter.
            var url = string.Concat(BuildUrl(applicationId, "/v1/files"), "?");

            if (parentId.HasValue)
            {
                // Interpolating the Guid? writes its value in the hyphenated 36-character form.
                url = $"{url}&parentId={parentId}";
            }
            if (relatedObjectId.HasValue)
            {
                url = $"{url}&relatedObjectId={relatedObjectId}";
            }
            if (getOriginUrl)
            {
                url += "&getOriginUrl=" + getOriginUrl.ToString();
            }
            BuildHttpClient(applicationId);
            var httpClientResponse = await this.Client.GetAsync(url);
            var responseContent = await httpClientResponse.Content.ReadAsStringAsync();
            // Parsed the same way as in FindFile, but into a ResponseList. A missing envelope or
            // Data gives null rather than an empty list, so callers need a null check.
            var resultData = JsonConvert.DeserializeObject<ResponseList<FileResponseModel>>(responseContent);
            if (resultData == null || resultData.Data == null)
                return null;
            return resultData.Data;
        }

        /// <summary>
        /// Delete specific file via API
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public async Task<ResponseDelete> DeleteFile(Guid applicationId, Guid fileId)
        {
            // The trailing '?' adds no parameters here; the DELETE goes to
            // '<base>/v1/files/<fileId>?'.
            var url = string.Concat(BuildUrl(applicationId, $"/v1/files/{fileId}"), "?");
            BuildHttpClient(applicationId);
            var httpClientResponse = await this.Client.DeleteAsync(url);
            var responseContent = await httpClientResponse.Content.ReadAsStringAsync();
            var resultData = JsonConvert.DeserializeObject<ResponseDelete>(responseContent);
            // Unlike the other methods, this one returns the whole ResponseDelete envelope, and
            // only when its Data is set; otherwise it returns null.
            if (resultData == null || resultData.Data == null)
                return null;
            return resultData;
        }

        /// <summary>
        /// Build the main service url , it may be differ in file service
        /// </summary>
        /// <param name="applicationId"></param>
        /// <returns></returns>
        protected override string BuildBaseServiceUrl(Guid applicationId)
        {
            var settings = GetFileSettings(applicationId);
            // This BuildUrl result is the default and is kept only when no version is configured.
            var baseUrl = BuildUrl(applicationId, "/v1/folders");
            // A version that is not blank or whitespace replaces the default path entirely:
            // Version '2' gives '<ServiceBaseUrl>/v2/folders'.
            if (!string.IsNullOrWhiteSpace(settings.Version))
            {
                baseUrl = $"{settings.ServiceBaseUrl}/v{settings.Version}/folders";
            }
            return baseUrl;
        }
        /// <summary>
        /// get the file link by file id
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<string> GetDownloadLinkById(Guid applicationId, Guid id, FileDownloadRequestModel model, bool getOriginUrl)
        {
            // The id and '/link' go after the BuildUrl result, giving
            // '<base>/v1/download/<id>/link'. With getOriginUrl true it gains
            // '?&getOriginUrl=True'; otherwise there is no query at all.
            var url = BuildUrl(applicationId, "/v1/download");
            url = $"{url}/{id}/link";

            if (getOriginUrl)
            {
                url += "?&getOriginUrl=" + getOriginUrl.ToString();
            }
            BuildHttpClient(applicationId);
            // The request model is sent as a UTF-8 JSON body with content type application/json; a
            // null model serializes to the JSON text 'null'.
            StringContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            var httpClientResponse = await this.Client.PostAsync(url, content);
            var responseContent = await httpClientResponse.Content.ReadAsStringAsync();
            // The link comes back as the string Data of a ResponseObject. A missing envelope or
            // Data returns null, so null means no link was given.
            var resultData = JsonConvert.DeserializeObject<ResponseObject<string>>(responseContent);
            if (resultData == null || resultData.Data == null)
                return null;
            return resultData.Data;
        }
        /// <summary>
        /// Download the specific
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<Stream> DownloadFileById(Guid applicationId, Guid id)
        {
            var url = BuildUrl(applicationId, "/v1/download");
            // No query string is used; the GET goes to '<base>/v1/download/<id>'.
            url = $"{url}/{id}";

            BuildHttpClient(applicationId);

            var httpClientResponse = await this.Client.GetAsync(url);
            // A missing or refused file gives null, never the error body as its content.
            if (!httpClientResponse.IsSuccessStatusCode)
                return null;
            // The returned stream reads the response body. The HttpResponseMessage is not disposed
            // here, and the stream is passed to the caller unchanged.
            return await httpClientResponse.Content.ReadAsStreamAsync();
        }
        /// <summary>
        /// Serializes the whole patch model to a UTF-8 JSON body and sends it with PATCH to
        /// '&lt;base&gt;/v1/files/&lt;id&gt;'; the updated file is read from the envelope's Data,
        /// or null is returned when it is missing.
        /// </summary>
        public async Task<FileResponseModel> PatchUpdateFile(Guid applicationId, Guid id, PatchUpdateFileRequestModel model)
        {
            var url = BuildUrl(applicationId, $"/v1/files/{id}");
            BuildHttpClient(applicationId);
            StringContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            var httpClientResponse = await this.Client.PatchAsync(url, content);
            var responseContent = await httpClientResponse.Content.ReadAsStringAsync();
            var resultData = JsonConvert.DeserializeObject<ResponseObject<FileResponseModel>>(responseContent);
            if (resultData == null || resultData.Data == null)
                return null;
            return resultData.Data;

        }

        /// <summary>
        /// All relations in the list travel as one JSON array in a single POST; the files returned
        /// in Data are passed back, or null when Data is missing.
        /// </summary>
        public async Task<List<FileResponseModel>> AddFileRelations(Guid applicationId, List<FileObjectsRelation> model)
        {
            var url = BuildUrl(applicationId, "/v1/files/multiple/related-objects");
            BuildHttpClient(applicationId);
            StringContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            var httpClientResponse = await this.Client.PostAsync(url, content);
            var responseContent = await httpClientResponse.Content.ReadAsStringAsync();
            var resultData = JsonConvert.DeserializeObject<ResponseList<FileResponseModel>>(responseContent);
            if (resultData == null || resultData.Data == null)
                return null;
            return resultData.Data;
        }

        /// <summary>
        /// stream content
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<List<FileResponseModel>> UploadMultipleFiles(Guid applicationId, UploadMultipleFilesRequestModel model)
        {
            var url = BuildUrl(applicationId, "/v1/files/multiple");

            url = url ?? "";
            BuildHttpClient(applicationId);

            var multiContent = new MultipartFormDataContent();

            // This check runs after BuildHttpClient, so an empty Files list still builds the
            // client before the ArgumentException. A null Files list makes Any throw
            // ArgumentNullException instead.
            if (!model.Files.Any())
            {
                throw new ArgumentException("FileContents cannot be null");
            }

            foreach (var file in model.Files)
            {
                // Each file's HttpContent has its Content-Type header replaced from
                // file.ContentType, and MediaTypeHeaderValue throws if that string is null, empty
                // or not a valid media type. Every file is added under the same part name 'files',
                // with its FileName as the part's file name.
                file.FileContent.Headers.ContentType = new MediaTypeHeaderValue(file.ContentType);
                multiContent.Add(file.FileContent, "files", file.FileName);
            }

            // The optional fields come after all the files. Each one is added only when it has a
            // value, so an unset field is left out of the form rather than sent empty. Nullable
            // values go through ToString, so Guids are sent in hyphenated form and booleans as
            // 'True' or 'False'.
            if (model.ParentId.HasValue)
            {
                multiContent.Add(new StringContent(model.ParentId.ToString()), "parentId");
            }

            if (model.Id.HasValue)
            {
                multiContent.Add(new StringContent(model.Id.ToString()), "id");
            }

            if (model.ObjectId.HasValue)
            {
                multiContent.Add(new StringContent(model.ObjectId.ToString()), "objectId");
            }

            if (model.ObjectType != null)
            {
                multiContent.Add(new StringContent(model.ObjectType.ToString()), "objectType");
            }

            if (model.Code != null)
            {
                multiContent.Add(new StringContent(model.Code), "code");
            }

            if (model.Name != null)
            {
                multiContent.Add(new StringContent(model.Name), "name");
            }

            if (model.Type != null)
            {
                multiContent.Add(new StringContent(model.Type), "type");
            }

            if (model.ParentIds != null)
            {
                // Collections and objects such as ParentIds are sent as JSON text inside a plain
                // form field, not as repeated fields.
                multiContent.Add(new StringContent(JsonConvert.SerializeObject(model.ParentIds)), "parentIds");
            }

            if (model.LabelsObjs != null)
            {
                multiContent.Add(new StringContent(JsonConvert.SerializeObject(model.LabelsObjs)), "labelsObjs");
            }

            if (model.ImageUrl != null)
            {
                multiContent.Add(new StringContent(model.ImageUrl), "imageUrl");
            }

            if (model.Description != null)
            {
                multiContent.Add(new StringContent(model.Description), "description");
            }
            if (model.NodeTypeObj != null)
            {
                // NodeTypeObj is cast to int, so the form carries its numeric value, not its name.
                multiContent.Add(new StringContent(((int)model.NodeTypeObj).ToString()), "nodeTypeObj");
            }
            if (model.MetadataContentObj != null)
            {
                multiContent.Add(new StringContent(JsonConvert.SerializeObject(model.MetadataContentObj)), "metadataContentObj");
            }

            if (model.MetadataObj != null)
            {
                multiContent.Add(new StringContent(JsonConvert.SerializeObject(model.MetadataObj)), "metadataObj");
            }

            if (model.OwnerId.HasValue)
            {
                multiContent.Add(new StringContent(model.OwnerId.ToString()), "ownerId");
            }

            if (model.IsPublish.HasValue)
            {
                multiContent.Add(new StringContent(model.IsPublish.ToString()), "isPublish");
            }

            if (model.IsSearchable.HasValue)
            {
                multiContent.Add(new StringContent(model.IsSearchable.ToString()), "isSearchable");
            }

            if (model.ACLObject != null)
            {
                // The part name is 'aCLObject' with this exact casing, and the other upload
                // methods use the same spelling.
                multiContent.Add(new StringContent(JsonConvert.SerializeObject(model.ACLObject)), "aCLObject");
            }

            // The whole form goes in one POST. The reply is parsed as a ResponseList whatever the
            // status code, and null is returned when the envelope or its Data is missing.
            var httpClientResponse = await this.Client.PostAsync(url, multiContent);

            var responseContent = await httpClientResponse.Content.ReadAsStringAsync();

            var resultData = JsonConvert.DeserializeObject<ResponseList<FileResponseModel>>(responseContent);

            if (resultData == null || resultData.Data == null)
                return null;

            return resultData.Data;
        }

        /// <summary>
        /// stream content
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<FileResponseModel> UploadSingleFile(Guid applicationId, UploadFileRequestModel model)
        {
            var url = BuildUrl(applicationId, "/v1/files");

            url = url ?? "";
            BuildHttpClient(applicationId);
            // ByteArrayContent wraps FileContent as the part body and throws if it is null. Unlike
            // UploadMultipleFiles, no Content-Type header is set on this part.
            var content = new ByteArrayContent(model.FileContent);
            var multiContent = new MultipartFormDataContent();

            // The single file goes under the part name 'file', not 'files'.
            multiContent.Add(content, "file", model.FileName);

            if (model.ParentId.HasValue)
            {
                multiContent.Add(new StringContent(model.ParentId.ToString()), "parentId");
            }

            if (model.Id.HasValue)
            {
                multiContent.Add(new StringContent(model.Id.ToString()), "id");
            }

            if (model.ObjectId.HasValue)
            {
                multiContent.Add(new StringContent(model.ObjectId.ToString()), "objectId");
            }

            if (model.ObjectType != null)
            {
                multiContent.Add(new StringContent(model.ObjectType.ToString()), "objectType");
            }

            if (model.FileName != null)
            {
                // FileName is sent twice: as the file part's file name and as this separate
                // 'fileName' text field. UploadMultipleFiles sends no such field.
                multiContent.Add(new StringContent(model.FileName), "fileName");
            }

            if (model.Code != null)
            {
                multiContent.Add(new StringContent(model.Code), "code");
            }

            if (model.Name != null)
            {
                multiContent.Add(new StringContent(model.Name), "name");
            }

            if (model.Type != null)
            {
                multiContent.Add(new StringContent(model.Type), "type");
            }

            if (model.ParentIds != null)
            {
                multiContent.Add(new StringContent(JsonConvert.SerializeObject(model.ParentIds)), "parentIds");
            }

            if (model.LabelsObjs != null)
            {
                multiContent.Add(new StringContent(JsonConvert.SerializeObject(model.LabelsObjs)), "labelsObjs");
            }

            if (model.ImageUrl != null)
            {
                multiContent.Add(new StringContent(model.ImageUrl), "imageUrl");
            }

            if (model.Description != null)
            {
                multiContent.Add(new StringContent(model.Description), "description");
            }
            if (model.NodeTypeObj != null)
            {
                multiContent.Add(new StringContent(((int)model.NodeTypeObj).ToString()), "nodeTypeObj");
            }
            if (model.MetadataContentObj != null)
            {
                multiContent.Add(new StringContent(JsonConvert.SerializeObject(model.MetadataContentObj)), "metadataContentObj");
            }

            if (model.MetadataObj != null)
            {
                multiContent.Add(new StringContent(JsonConvert.SerializeObject(model.MetadataObj)), "metadataObj");
            }

            if (model.OwnerId.HasValue)
            {
                multiContent.Add(new StringContent(model.OwnerId.ToString()), "ownerId");
            }

            if (model.IsPublish.HasValue)
            {
                multiContent.Add(new StringContent(model.IsPublish.ToString()), "isPublish");
            }

            if (model.IsSearchable.HasValue)
            {
                multiContent.Add(new StringContent(model.IsSearchable.ToString()), "isSearchable");
            }

            if (model.ACLObject != null)
            {
                multiContent.Add(new StringContent(JsonConvert.SerializeObject(model.ACLObject)), "aCLObject");
            }
            var httpClientResponse = await this.Client.PostAsync(url, multiContent);

            var responseContent = await httpClientResponse.Content.ReadAsStringAsync();

            // The single uploaded file comes back in a ResponseObject; a missing envelope or Data
            // gives null.
            var resultData = JsonConvert.DeserializeObject<ResponseObject<FileResponseModel>>(responseContent);

            if (resultData == null || resultData.Data == null)
                return null;

            return resultData.Data;
        }

        /// <summary>
        /// stream content
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<FileResponseModel> UploadManyFiles(Guid applicationId, List<UploadFileRequestModel> model)
        {
            // Posts to the same '/v1/files' address as UploadSingleFile, but packs every list
            // item's file and fields into one form.
            var url = BuildUrl(applicationId, "/v1/files");

            url = url ?? "";
            BuildHttpClient(applicationId);

            var multiContent = new MultipartFormDataContent();


            // Items are written in list order, each file part followed by that item's own fields,
            // so names such as 'file', 'parentId' or 'code' repeat once per item that sets them.
            // For example, two items that set only FileName, with Code also set on the first, give
            // the parts file, fileName, code, file, fileName. An empty list posts a form with no
            // parts.
            foreach (var file in model)
            {

                // A new ByteArrayContent is made for each item, and a null FileContent throws
                // before any request is sent.
                var content = new ByteArrayContent(file.FileContent);
                multiContent.Add(content, "file", file.FileName);

                if (file.ParentId.HasValue)
                {
                    multiContent.Add(new StringContent(file.ParentId.ToString()), "parentId");
                }

                if (file.Id.HasValue)
                {
                    multiContent.Add(new StringContent(file.Id.ToString()), "id");
                }

                if (file.ObjectId.HasValue)
                {
                    multiContent.Add(new StringContent(file.ObjectId.ToString()), "objectId");
                }

                if (file.ObjectType != null)
                {
                    multiContent.Add(new StringContent(file.ObjectType.ToString()), "objectType");
                }

                // A null FileName is skipped here, but it was still passed to the file part above.
                if (file.FileName != null)
                {
                    multiContent.Add(new StringContent(file.FileName), "fileName");
                }

                if (file.Code != null)
                {
                    multiContent.Add(new StringContent(file.Code), "code");
                }

                if (file.Name != null)
                {
                    multiContent.Add(new StringContent(file.Name), "name");
                }

                if (file.Type != null)
                {
                    multiContent.Add(new StringContent(file.Type), "type");
                }

                if (file.ParentIds != null)
                {
                    multiContent.Add(new StringContent(JsonConvert.SerializeObject(file.ParentIds)), "parentIds");
                }

                if (file.LabelsObjs != null)
                {
                    multiContent.Add(new StringContent(JsonConvert.SerializeObject(file.LabelsObjs)), "labelsObjs");
                }

                if (file.ImageUrl != null)
                {
                    multiContent.Add(new StringContent(file.ImageUrl), "imageUrl");
                }

                if (file.Description != null)
                {
                    multiContent.Add(new StringContent(file.Description), "description");
                }
                if (file.NodeTypeObj != null)
                {
                    multiContent.Add(new StringContent(((int)file.NodeTypeObj).ToString()), "nodeTypeObj");
                }
                if (file.MetadataContentObj != null)
                {
                    multiContent.Add(new StringContent(JsonConvert.SerializeObject(file.MetadataContentObj)), "metadataContentObj");
                }

                if (file.MetadataObj != null)
                {
                    multiContent.Add(new StringContent(JsonConvert.SerializeObject(file.MetadataObj)), "metadataObj");
                }

                if (file.OwnerId.HasValue)
                {
                    multiContent.Add(new StringContent(file.OwnerId.ToString()), "ownerId");
                }

                if (file.IsPublish.HasValue)
                {
                    multiContent.Add(new StringContent(file.IsPublish.ToString()), "isPublish");
                }

                if (file.IsSearchable.HasValue)
                {
                    multiContent.Add(new StringContent(file.IsSearchable.ToString()), "isSearchable");
                }

                if (file.ACLObject != null)
                {
                    multiContent.Add(new StringContent(JsonConvert.SerializeObject(file.ACLObject)), "aCLObject");
                }
            }




            var httpClientResponse = await this.Client.PostAsync(url, multiContent);

            var responseContent = await httpClientResponse.Content.ReadAsStringAsync();

            // The reply is read as a ResponseObject holding one FileResponseModel, and that single
            // model is what the caller gets; null when the envelope or Data is missing.
            var resultData = JsonConvert.DeserializeObject<ResponseObject<FileResponseModel>>(responseContent);

            if (resultData == null || resultData.Data == null)
                return null;

            return resultData.Data;
        }


        /// <summary>
        /// stream content
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<FileResponseModel> UploadImage(Guid applicationId, UploadImageFileSimpleRequestModel model)
        {
            // Posts to '/v1/upload/image' with only the file bytes under part name 'file' and its
            // FileName; no other form fields are added.
            var url = BuildUrl(applicationId, "/v1/upload/image");

            url = url ?? "";
            BuildHttpClient(applicationId);
            var content = new ByteArrayContent(model.FileContent);
            var multiContent = new MultipartFormDataContent();

            multiContent.Add(content, "file", model.FileName);


            var httpClientResponse = await this.Client.PostAsync(url, multiContent);


            var responseContent = await httpClientResponse.Content.ReadAsStringAsync();

            // Parsed as in UploadSingleFile: the status code is not checked, and a missing
            // envelope or Data returns null.
            var resultData = JsonConvert.DeserializeObject<ResponseObject<FileResponseModel>>(responseContent);

            if (resultData == null || resultData.Data == null)
                return null;

            return resultData.Data;
        }
    }
}
