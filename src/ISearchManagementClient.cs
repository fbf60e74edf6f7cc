/*
 * Declares search over the file service: one SearchDocument found by id, or a page of documents
 * matching a FileSearchQueryModel.
 */
using GALREVAN.FileManagementService.Client.Configs;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;
using GALREVAN.SearchService.Entities;
using System;
using System.Threading.Tasks;

namespace GALREVAN.FileManagementService.Client
{
    public interface ISearchManagementClient
    {
        Task<SearchDocument> FindAsync(Guid applicationId, Guid id);
        Task<Pagination<SearchDocument>> FilterAsync(Guid applicationId, FileSearchQueryModel model);
    }
}
