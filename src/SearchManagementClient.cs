/*
 * Queries the search endpoints of the file service. FilterAsync posts a FileSearchQueryModel and
 * returns the page of SearchDocument results, and FindAsync gets one document by id. Both build
 * the URL, call BuildHttpClient for the application, then unwrap Data from the response envelope,
 * returning null when the envelope or its Data is null. The status code is not checked before
 * deserializing.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using GALREVAN.FileManagementService.Client.Configs;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;
using GALREVAN.SearchService.Entities;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text;

namespace GALREVAN.FileManagementService.Client
{
    public class SearchManagementClient : FileFolderServiceBaseClient, ISearchManagementClient
    {
        public SearchManagementClient(IConfiguration configuration, FileManagementServiceSettings fileManagementServiceSettings) : base(configuration, fileManagementServiceSettings)
        {
        }

        public async Task<Pagination<SearchDocument>> FilterAsync(Guid applicationId, FileSearchQueryModel model)
        {
            var url = BuildBaseServiceUrl(applicationId);

            BuildHttpClient(applicationId);

            // Uses default Newtonsoft serialization, so names keep the model's casing rather than
            // being camel-cased as in NodeV3QueryClient.
            var content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            var response = await Client.PostAsync(url, content);
            var responseContent = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<ResponsePagination<SearchDocument>>(responseContent);
            if (result != null && result.Data != null)
            {
                return result.Data;
            }
            return null;
        }

        public async Task<SearchDocument> FindAsync(Guid applicationId, Guid id)
        {
            // Appends the document id as a path segment after the search base URL.
            var url = BuildBaseServiceUrl(applicationId) + "/" + id.ToString();

            BuildHttpClient(applicationId);

            var response = await Client.GetAsync(url);
            var content = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<ResponseObject<SearchDocument>>(content);
            if (result != null && result.Data != null)
            {
                return result.Data;
            }
            return null;
        }

        protected override string BuildBaseServiceUrl(Guid applicationId)
        {
            var settings = GetFileSettings(applicationId);
            // With no Version, the URL comes from BuildUrl with the v1 path. With a Version, it is
            // composed directly from ServiceBaseUrl, bypassing BuildUrl. For example, Version 2
            // gives ServiceBaseUrl/v2/search.
            var url = BuildUrl(applicationId, "/v1/search");
            if (!String.IsNullOrWhiteSpace(settings.Version))
            {
                url = settings.ServiceBaseUrl + "/v" + settings.Version + "/search";
            }
            return url;
        }
    }
}
