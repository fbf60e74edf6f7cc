/*
 * Calls the node endpoints of the file management service over HTTP and turns each JSON reply into
 * the framework response types. Every operation has a settings-free overload that forwards the
 * FileManagementServiceSettings given at construction to the full overload. Each full overload
 * builds the URL with BuildBaseServiceUrl, calls BuildHttpClient for the same application before
 * using Client, sends the request and deserializes the body. The collection URL comes from
 * GetFileSettings for the application, and Version picks the path segment.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using GALREVAN.FileManagementService.Client.Configs;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.ApiUtils.Responses;
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text;

namespace GALREVAN.FileManagementService.Client
{
    /// <summary>
    /// Implements both interfaces with the same members, so folder and node callers reach identical
    /// requests.
    /// </summary>
    public class NodeManagementClient : FileFolderServiceBaseClient, INodeManagementClient, IFolderManagementClient
    {
        /// <summary>
        /// Holds the settings injected at construction, which the short overloads hand on. The URL
        /// itself is read through GetFileSettings, not from this field.
        /// </summary>
        private readonly FileManagementServiceSettings _defaultSettings;

        public NodeManagementClient(IConfiguration configuration, FileManagementServiceSettings fileManagementServiceSettings) : base(configuration, fileManagementServiceSettings)
        {
            this._defaultSettings = fileManagementServiceSettings;
        }
        public virtual async Task<Response> GetAllAsync(Guid applicationId, NodeQueryModel queryModel)
        {
            return await GetAllAsync(applicationId, queryModel, _defaultSettings);
        }

        public virtual async Task<ResponsePagination<NodeFullResponseModel>> GetRelatedFolders(Guid applicationId, Guid relatedId)
        {
            return await GetRelatedFolders(applicationId, relatedId, _defaultSettings);
        }

        public virtual async Task<ResponseObject<NodeFullResponseModel>> FindAsync(Guid applicationId, Guid nodeId)
        {
            return await FindAsync(applicationId, nodeId, _defaultSettings);
        }

        public virtual async Task<ResponseObject<NodeFullResponseModel>> CreateAsync(Guid applicationId, CreateNodeRequestModel folder)
        {
            return await CreateAsync(applicationId, folder, _defaultSettings);
        }

        public virtual async Task<ResponseObject<NodeFullResponseModel>> UpdateAsync(Guid applicationId, Guid nodeId, UpdateNodeRequestModel folder)
        {
            return await UpdateAsync(applicationId, nodeId, folder, _defaultSettings);
        }

        public virtual async Task<ResponseObject<NodeFullResponseModel>> PatchUpdateAsync(Guid applicationId, Guid nodeId, NodeBasePatchUpdateRequestModel folder)
        {
            return await PatchUpdateAsync(applicationId, nodeId, folder, _defaultSettings);
        }

        /// <summary>
        /// queryModel must not be null, because it would serialize to the JSON literal null, which
        /// JObject.Parse rejects with an exception.
        /// </summary>
        public virtual async Task<Response> GetAllAsync(Guid applicationId, NodeQueryModel queryModel, FileManagementServiceSettings fileManagementServiceSettings)
        {
            // The JSON, with nulls left out, gives the set filters and paging, which go in the
            // query string one parameter a property.
            var json = JsonConvert.SerializeObject(queryModel, Newtonsoft.Json.Formatting.None,
            new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });

            var url = BuildBaseServiceUrl(applicationId);
            // Each property becomes name=value. Names go in as serialized, values are escaped with
            // Uri.EscapeDataString, and nested objects or arrays go in as their JSON text. For
            // example, a property serialized as PageSize with value 20 and one serialized as Name
            // with value a b give ?PageSize=20&Name=a%20b. If every property is null, the URL ends
            // in a bare ?.
            url = url + "?" + string.Join("&", Newtonsoft.Json.Linq.JObject.Parse(json).Properties().Select(p => p.Name + "=" + Uri.EscapeDataString(p.Value.ToString())));

            // Called before Client is used, here and in every other method, with the same
            // application id used for the URL.
            BuildHttpClient(applicationId);

            // As in every method here, the status code is not checked, and the body is
            // deserialized whatever it holds.
            var response = await Client.GetAsync(url);
            var content = await response.Content.ReadAsStringAsync();
            // The collection answers with a page of nodes, returned through the Response base type.
            Response result = JsonConvert.DeserializeObject<ResponsePagination<NodeFullResponseModel>>(content);

            return result;
        }

        public virtual async Task<ResponsePagination<NodeFullResponseModel>> GetRelatedFolders(Guid applicationId, Guid relatedId, FileManagementServiceSettings fileManagementServiceSettings)
        {
            var url = BuildBaseServiceUrl(applicationId);
            // Uses a fixed query: the related object id plus a page size of 999. One request
            // returns at most 999 nodes, and later pages are never requested. The paging of a
            // NodeQueryModel plays no part.
            url = url + "?relatedObjectId=" + relatedId.ToString() + "&pageSize=999";

            BuildHttpClient(applicationId);


            var response = await Client.GetAsync(url);
            var content = await response.Content.ReadAsStringAsync();
            ResponsePagination<NodeFullResponseModel> result = JsonConvert.DeserializeObject<ResponsePagination<NodeFullResponseModel>>(content);

            return result;
        }

        public virtual async Task<ResponseObject<NodeFullResponseModel>> FindAsync(Guid applicationId, Guid nodeId, FileManagementServiceSettings fileManagementServiceSettings)
        {
            var url = BuildBaseServiceUrl(applicationId);
            // A single node is addressed as the collection URL plus the node id, for example
            // B/v1/nodes/{nodeId} when no Version is set.
            url = $"{url}/{nodeId}";

            BuildHttpClient(applicationId);

            var response = await Client.GetAsync(url);
            var content = await response.Content.ReadAsStringAsync();

            var result = JsonConvert.DeserializeObject<ResponseObject<NodeFullResponseModel>>(content);
            return result;

        }

        public virtual async Task<ResponseObject<NodeFullResponseModel>> CreateAsync(Guid applicationId, CreateNodeRequestModel node, FileManagementServiceSettings fileManagementServiceSettings)
        {
            var url = BuildBaseServiceUrl(applicationId);

            BuildHttpClient(applicationId);

            // The body is the node serialized with default Newtonsoft settings, so property names
            // keep the model's casing and null properties are sent. The same holds for the update
            // and patch bodies below.
            var content = new StringContent(JsonConvert.SerializeObject(node), Encoding.UTF8, "application/json");

            var response = await Client.PostAsync(url, content);
            var responseContent = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<ResponseObject<NodeFullResponseModel>>(responseContent);

            return result;
        }

        public virtual async Task<ResponseObject<NodeFullResponseModel>> UpdateAsync(Guid applicationId, Guid folderId, UpdateNodeRequestModel folder, FileManagementServiceSettings fileManagementServiceSettings)
        {
            var url = BuildBaseServiceUrl(applicationId);
            url = $"{url}/{folderId}";

            BuildHttpClient(applicationId);

            var content = new StringContent(JsonConvert.SerializeObject(folder), Encoding.UTF8, "application/json");

            // Sends the whole model with PUT to the node URL. PatchUpdateAsync sends a
            // NodeBasePatchUpdateRequestModel with PATCH to the same URL.
            var response = await Client.PutAsync(url, content);
            var responseContent = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<ResponseObject<NodeFullResponseModel>>(responseContent);

            return result;
        }

        public virtual async Task<ResponseObject<NodeFullResponseModel>> PatchUpdateAsync(Guid applicationId, Guid folderId, NodeBasePatchUpdateRequestModel folder, FileManagementServiceSettings fileManagementServiceSettings)
        {

            var url = BuildBaseServiceUrl(applicationId);
            url = $"{url}/{folderId}";

            BuildHttpClient(applicationId);

            var content = new StringContent(JsonConvert.SerializeObject(folder), Encoding.UTF8, "application/json");

            var response = await Client.PatchAsync(url, content);
            var responseContent = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<ResponseObject<NodeFullResponseModel>>(responseContent);

            return result;
        }

        /// <summary>
        /// Builds the collection URL from the application's settings. With ServiceBaseUrl B and
        /// Version 2 it is B/v2/nodes, while a null, empty or whitespace Version gives B/v1/nodes.
        /// Version follows a literal v, so a Version of v2 would give B/vv2/nodes.
        /// </summary>
        protected override string BuildBaseServiceUrl(Guid applicationId)
        {
            var settings = GetFileSettings(applicationId);
            var url = settings.ServiceBaseUrl + "/v1/nodes";
            if (!String.IsNullOrWhiteSpace(settings.Version))
            {
                url = settings.ServiceBaseUrl + "/v" + settings.Version + "/nodes";
            }
            return url;
        }
    }
}
