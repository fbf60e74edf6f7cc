/*
 * Runs node queries against a fixed v3 nodes-query endpoint by POST, with paging in the query
 * string and the whole query model, camel-cased, as the JSON body. Both methods build the URL,
 * call BuildHttpClient for the application, post, then unwrap the page from the ResponsePagination
 * envelope. They return null when the envelope or its Data is null. Unlike the other node and
 * search clients, the endpoint does not depend on the settings' Version.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using GALREVAN.FileManagementService.Client.Configs;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;
using System;

namespace GALREVAN.FileManagementService.Client
{
    public class NodeV3QueryClient : FileFolderServiceBaseClient, INodeV3QueryClient
    {
        public NodeV3QueryClient(IConfiguration configuration, FileManagementServiceSettings fileManagementServiceSettings)
            : base(configuration, fileManagementServiceSettings) { }

        public async Task<Pagination<NodeFullResponseModel>> GetAllNodes(Guid applicationId, NodeQueryModel model)
        {
            // CurrentPage and PageSize go in the URL as page and size, so 2 and 20 give
            // ?page=2&size=20. The whole model, paging included, is also serialized into the body.
            var url = $"{BuildBaseServiceUrl(applicationId)}?page={model.CurrentPage}&size={model.PageSize}";
            BuildHttpClient(applicationId);

            var serializeSettings = new JsonSerializerSettings();
            // Uses camel-case names, so CurrentPage goes out as currentPage. Null properties are
            // not dropped here, unlike in the query string built by
            // NodeManagementClient.GetAllAsync.
            serializeSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();

            var content = new StringContent(JsonConvert.SerializeObject(model, serializeSettings), Encoding.UTF8, "application/json");

            var response = await Client.PostAsync(url, content);
            var stringContent = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<ResponsePagination<NodeFullResponseModel>>(stringContent);
            // A null envelope or Data becomes a null result rather than an exception, so callers
            // must check for null.
            if (result == null || result.Data == null)
            {
                return null;
            }

            return result.Data;
        }

        public async Task<Pagination<NodeFullResponseModel>> GetAllNodesByType(Guid applicationId, string type, NodeQueryModel model)
        {
            // Makes the same request as GetAllNodes with type added as a path segment. For
            // example, type folder gives {base}/folder?page=1&size=10.
            var url = $"{BuildBaseServiceUrl(applicationId)}/{type}?page={model.CurrentPage}&size={model.PageSize}";
            BuildHttpClient(applicationId);

            var serializeSettings = new JsonSerializerSettings();
            serializeSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();

            var content = new StringContent(JsonConvert.SerializeObject(model, serializeSettings), Encoding.UTF8, "application/json");

            var response = await Client.PostAsync(url, content);
            var stringContent = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<ResponsePagination<NodeFullResponseModel>>(stringContent);
            if (result == null || result.Data == null)
            {
                return null;
            }

            return result.Data;
        }

        /// <summary>
        /// Passes a fixed path to BuildUrl and never reads settings.Version.
        /// </summary>
        protected override string BuildBaseServiceUrl(Guid applicationId)
        {
            return BuildUrl(applicationId, "/v3/nodes-query");
        }
    }
}
