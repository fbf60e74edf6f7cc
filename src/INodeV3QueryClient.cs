/*
 * Declares the version 3 node query. Both methods return the bare Pagination page, unwrapped from
 * its response. NodeV3QueryClient returns null when the response or its data is missing.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;

namespace GALREVAN.FileManagementService.Client
{
    public interface INodeV3QueryClient
    {
        Task<Pagination<NodeFullResponseModel>> GetAllNodes(Guid applicationId, NodeQueryModel model);

        Task<Pagination<NodeFullResponseModel>> GetAllNodesByType(Guid applicationId, string type, NodeQueryModel model);
    }
}
