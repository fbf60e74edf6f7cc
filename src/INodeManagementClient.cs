/*
 * Declares node operations on the file service: listing, related-folder lookup, finding, creating,
 * full update and patch, all scoped by application id. Each operation comes in two overloads, with
 * and without FileManagementServiceSettings. NodeManagementClient implements the shorter form by
 * forwarding the settings it was constructed with to the longer one. Results come wrapped in the
 * framework response types.
 */
using GALREVAN.FileManagementService.Client.Configs;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.ApiUtils.Responses;
using System;
using System.Threading.Tasks;

namespace GALREVAN.FileManagementService.Client
{
    public interface INodeManagementClient
    {
        /// <summary>
        /// Typed as the Response base. NodeManagementClient fills it with a
        /// ResponsePagination&lt;NodeFullResponseModel&gt;, so a caller that needs the page must
        /// cast.
        /// </summary>
        Task<Response> GetAllAsync(Guid applicationId, NodeQueryModel queryModel);
        /// <summary>
        /// In NodeManagementClient this asks for a single page of up to 999 nodes, so any nodes
        /// beyond that are not returned.
        /// </summary>
        Task<ResponsePagination<NodeFullResponseModel>> GetRelatedFolders(Guid applicationId, Guid relatedId);
        Task<ResponseObject<NodeFullResponseModel>> FindAsync(Guid applicationId, Guid folderId);
        Task<ResponseObject<NodeFullResponseModel>> CreateAsync(Guid applicationId, CreateNodeRequestModel request);
        Task<ResponseObject<NodeFullResponseModel>> UpdateAsync(Guid applicationId, Guid nodeId, UpdateNodeRequestModel request);
        Task<ResponseObject<NodeFullResponseModel>> PatchUpdateAsync(Guid applicationId, Guid nodeId, NodeBasePatchUpdateRequestModel folder);
        /// <summary>
        /// In NodeManagementClient, the settings argument on these overloads does not change
        /// the endpoint used.
        /// </summary>
        Task<Response> GetAllAsync(Guid applicationId, NodeQueryModel queryModel, FileManagementServiceSettings fileManagementServiceSettings);
        Task<ResponsePagination<NodeFullResponseModel>> GetRelatedFolders(Guid applicationId, Guid relatedId, FileManagementServiceSettings fileManagementServiceSettings);
        Task<ResponseObject<NodeFullResponseModel>> FindAsync(Guid applicationId, Guid folderId, FileManagementServiceSettings fileManagementServiceSettings);
        Task<ResponseObject<NodeFullResponseModel>> CreateAsync(Guid applicationId, CreateNodeRequestModel folder, FileManagementServiceSettings fileManagementServiceSettings);
        Task<ResponseObject<NodeFullResponseModel>> UpdateAsync(Guid applicationId, Guid folderId, UpdateNodeRequestModel folder, FileManagementServiceSettings fileManagementServiceSettings);
        Task<ResponseObject<NodeFullResponseModel>> PatchUpdateAsync(Guid applicationId, Guid folderId, NodeBasePatchUpdateRequestModel folder, FileManagementServiceSettings fileManagementServiceSettings);
    }
}
