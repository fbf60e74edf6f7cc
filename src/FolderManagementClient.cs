/*
 * Wraps a remote folder service's HTTP endpoints as typed methods that list, fetch, create,
 * replace and partially update folders for a given application. Each public operation has an
 * overload without settings, which forwards to the matching overload with the settings given at
 * construction. Every request follows the same sequence: build a versioned URL with
 * BuildBaseServiceUrl, prepare this.Client with BuildHttpClient for the same applicationId, send
 * the request, then deserialize the response body into a response wrapper. Request bodies go out
 * as UTF-8 JSON.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using GALREVAN.FileManagementService.Apis.Models;
using GALREVAN.FileManagementService.Business.Models;
using GALREVAN.FileManagementService.Client.Configs;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Common.Responses;
using GALREVAN.Framework.ServiceClient;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace GALREVAN.FileManagementService.Client
{
    public class FolderManagementClient : FileFolderServiceBaseClient, IFolderManagementClient
    {
        /// <summary>
        /// Holds the settings passed to the constructor, which the shorter overloads pass along to
        /// the overloads that take settings.
        /// </summary>
        private readonly FileManagementServiceSettings _defaultSettings;

        public FolderManagementClient(IConfiguration configuration, FileManagementServiceSettings fileManagementServiceSettings) : base(configuration, fileManagementServiceSettings)
        {
            _defaultSettings = fileManagementServiceSettings;
        }

        /// <summary>
        /// Forwards to the settings overload with the stored defaults. The value it returns is a
        /// ResponsePagination typed as Response, so callers cast it to reach the page data.
        /// </summary>
        public virtual async Task<Response> GetAllAsync(Guid applicationId, FolderQueryModel queryModel)
        {
            return await GetAllAsync(applicationId, queryModel, _defaultSettings);
        }

        public virtual async Task<ResponsePagination<VirtualFolderResponseModel>> GetRelatedFolders(Guid applicationId, Guid relatedId)
        {
            return await GetRelatedFolders(applicationId, relatedId, _defaultSettings);
        }

        public virtual async Task<ResponseObject<VirtualFolderResponseModel>> GetAsync(Guid applicationId, Guid folderId)
        {
            return await GetAsync(applicationId, folderId, _defaultSettings);
        }

        public virtual async Task<ResponseObject<VirtualFolderResponseModel>> CreateAsync(Guid applicationId, CreateFolderRequestModel folder)
        {
            return await CreateAsync(applicationId, folder, _defaultSettings);
        }

        public virtual async Task<ResponseObject<VirtualFolderResponseModel>> UpdateAsync(Guid applicationId, Guid folderId, UpdateFolderRequestModel folder)
        {
            return await UpdateAsync(applicationId, folderId, folder, _defaultSettings);
        }

        public virtual async Task<ResponseObject<VirtualFolderResponseModel>> PatchUpdateAsync(Guid applicationId, Guid folderId, PatchUpdateFolderRequestModel folder)
        {
            return await PatchUpdateAsync(applicationId, folderId, folder, _defaultSettings);
        }

        /// <summary>
        /// Serializes the query model to JSON, turns its properties into query parameters, sends a
        /// GET, and deserializes the body as a paginated folder list.
        /// </summary>
        public virtual async Task<Response> GetAllAsync(Guid applicationId, FolderQueryModel queryModel, FileManagementServiceSettings fileManagementServiceSettings)
        {
            // Ignoring nulls leaves unset filters out of the JSON, so they never reach the query
            // string. If no filter is set, the URL ends in a bare "?".
            var jsonFilters = JsonConvert.SerializeObject(queryModel, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore

            });

            var getUrl = BuildBaseServiceUrl(applicationId);
            // The set filters go in the query string, one parameter a property.
            getUrl += "?" + string.Join("&", Newtonsoft.Json.Linq.JObject.Parse(jsonFilters).Properties().Select(p => p.Name + "=" + Uri.EscapeDataString(p.Value.ToString())));

            BuildHttpClient(applicationId);
            var response = await this.Client.GetAsync(getUrl);

            // The body is deserialized whatever the HTTP status, so the result holds whatever JSON
            // the service sent.
            var deserializeObject = JsonConvert.DeserializeObject<ResponsePagination<VirtualFolderResponseModel>>(await response.Content.ReadAsStringAsync());

            return deserializeObject;
        }

        public virtual async Task<ResponsePagination<VirtualFolderResponseModel>> GetRelatedFolders(Guid applicationId, Guid relatedId, FileManagementServiceSettings fileManagementServiceSettings)
        {
            var getUrl = BuildBaseServiceUrl(applicationId);
            // Asks for folders linked to one related object, with a page size of 999 in a single
            // request. Any matches beyond the first 999 are not fetched.
            getUrl += $"?relatedObjectId={relatedId.ToString()}&pageSize=999";

            BuildHttpClient(applicationId);
            var response = await this.Client.GetAsync(getUrl);

            var deserializeObject = JsonConvert.DeserializeObject<ResponsePagination<VirtualFolderResponseModel>>(await response.Content.ReadAsStringAsync());

            return deserializeObject;
        }

        public virtual async Task<ResponseObject<VirtualFolderResponseModel>> GetAsync(Guid applicationId, Guid folderId, FileManagementServiceSettings fileManagementServiceSettings)
        {
            var getUrl = BuildBaseServiceUrl(applicationId);
            // Adds the folder id as a path segment, giving a URL such as
            // base/v1/folders/{folderId}.
            getUrl = $"{getUrl}/{folderId}";

            BuildHttpClient(applicationId);
            var response = await this.Client.GetAsync(getUrl);

            var deserializeObject = JsonConvert.DeserializeObject<ResponseObject<VirtualFolderResponseModel>>(await response.Content.ReadAsStringAsync());

            return deserializeObject;
        }

        /// <summary>
        /// Posts the new folder as JSON to the collection URL, which has no folder id, and returns
        /// the created folder as the service reports it.
        /// </summary>
        public virtual async Task<ResponseObject<VirtualFolderResponseModel>> CreateAsync(Guid applicationId, CreateFolderRequestModel folder, FileManagementServiceSettings fileManagementServiceSettings)
        {
            var postUrl = BuildBaseServiceUrl(applicationId);

            BuildHttpClient(applicationId);
            var content = new StringContent(JsonConvert.SerializeObject(folder), Encoding.UTF8, "application/json");
            var response = await this.Client.PostAsync(postUrl, content);


            var deserializeObject = JsonConvert.DeserializeObject<ResponseObject<VirtualFolderResponseModel>>(await response.Content.ReadAsStringAsync());

            return deserializeObject;
        }

        /// <summary>
        /// Sends the whole model with PUT to the folder's URL, so the service receives a full
        /// replacement rather than a partial change.
        /// </summary>
        public virtual async Task<ResponseObject<VirtualFolderResponseModel>> UpdateAsync(Guid applicationId, Guid folderId, UpdateFolderRequestModel folder, FileManagementServiceSettings fileManagementServiceSettings)
        {
            var postUrl = BuildBaseServiceUrl(applicationId);
            postUrl = $"{postUrl}/{folderId}";

            BuildHttpClient(applicationId);
            var content = new StringContent(JsonConvert.SerializeObject(folder), Encoding.UTF8, "application/json");
            var response = await this.Client.PutAsync(postUrl, content);

            var deserializeObject = JsonConvert.DeserializeObject<ResponseObject<VirtualFolderResponseModel>>(await response.Content.ReadAsStringAsync());

            return deserializeObject;
        }


        /// <summary>
        /// Sends the model with PATCH to the folder's URL, carrying only the changes the model
        /// holds. The URL pattern and the way the reply is read match UpdateAsync.
        /// </summary>
        public virtual async Task<ResponseObject<VirtualFolderResponseModel>> PatchUpdateAsync(Guid applicationId, Guid folderId, PatchUpdateFolderRequestModel folder, FileManagementServiceSettings fileManagementServiceSettings)
        {
            var url = BuildBaseServiceUrl(applicationId);
            url = $"{url}/{folderId}";

            BuildHttpClient(applicationId);
            var content = new StringContent(JsonConvert.SerializeObject(folder), Encoding.UTF8, "application/json");

            var response = await this.Client.PatchAsync(url, content);

            var deserializeObject = JsonConvert.DeserializeObject<ResponseObject<VirtualFolderResponseModel>>(await response.Content.ReadAsStringAsync());

            return deserializeObject;
        }
        /// <summary>
        /// Resolves the settings for the application through GetFileSetings and builds the folder
        /// collection URL from them. This override is what every method here uses as its starting
        /// URL.
        /// </summary>
        protected override string BuildBaseServiceUrl(Guid applicationId)
        {
            var fileManagementServiceSettings = GetFileSetings(applicationId);
            var url = fileManagementServiceSettings.ServiceBaseUrl + "/v1/folders";
            // The path defaults to "/v1/folders". A nonblank Version replaces the 1; for example,
            // Version "2" gives ServiceBaseUrl + "/v2/folders".
            if (!string.IsNullOrWhiteSpace(fileManagementServiceSettings.Version))
            {
                url = fileManagementServiceSettings.ServiceBaseUrl + "/v" + fileManagementServiceSettings.Version + "/folders";
            }
            return url;
        }

    }
}
