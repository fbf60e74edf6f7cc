// Stands in for the real file-management service, which can't be had here: see README.
using System.Collections.Concurrent;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;
using GALREVAN.SearchService.Entities;

namespace FileManagementService.StandIn
{
    /// <summary>
    /// The routes the clients build, answering in the envelopes they read. Each application's files
    /// and nodes are kept apart by X-ApplicationId; file bytes go to a folder of the stand-in's own
    /// (the setting StorageFolder, else a new folder under the temp folder).
    /// </summary>
    public static class StandInService
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var app = builder.Build();
            var folder = app.Configuration["StorageFolder"] ?? Path.Combine(Path.GetTempPath(), "file-management-stand-in", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var stores = new ConcurrentDictionary<string, AppStore>();
            AppStore Store(HttpRequest request, string applicationId = null) =>
                stores.GetOrAdd(request.Headers["X-ApplicationId"].FirstOrDefault() ?? applicationId ?? "", _ => new AppStore());

            // Files ---------------------------------------------------------------------------
            // A single, many-file or image upload answers with the first file it stored.
            async Task<IResult> UploadFile(HttpRequest request)
            {
                var saved = await Upload(Store(request), request, "file", folder);
                return Results.Json(new ResponseObject<FileResponseModel> { Data = saved.FirstOrDefault()?.ToModel(request, false) });
            }
            app.MapPost("/v1/files", UploadFile);
            app.MapPost("/v1/upload/image", UploadFile);
            app.MapPost("/v1/files/multiple", async (HttpRequest request) =>
            {
                var saved = await Upload(Store(request), request, "files", folder);
                return Results.Json(new ResponseList<FileResponseModel> { Data = saved.Select(f => f.ToModel(request, false)).ToList() });
            });
            app.MapGet("/v1/files/{id:guid}", (HttpRequest request, Guid id, bool getOriginUrl = false) =>
                Store(request).Files.TryGetValue(id, out var file)
                    ? Results.Json(new ResponseObject<FileResponseModel> { Data = file.ToModel(request, getOriginUrl) })
                    : NotFound("file", id));
            app.MapGet("/v1/files", (HttpRequest request, Guid? parentId, Guid? relatedObjectId, bool getOriginUrl = false) =>
                Results.Json(new ResponseList<FileResponseModel>
                {
                    Data = Store(request).Files.Values
                        .Where(f => parentId == null || f.ParentId == parentId)
                        .Where(f => relatedObjectId == null || f.RelatedObjectIds.Contains(relatedObjectId.Value))
                        .OrderBy(f => f.Name).Select(f => f.ToModel(request, getOriginUrl)).ToList()
                }));
            app.MapPatch("/v1/files/{id:guid}", (HttpRequest request, Guid id, PatchUpdateFileRequestModel model) =>
            {
                if (!Store(request).Files.TryGetValue(id, out var file))
                    return NotFound("file", id);
                file.Name = model.Name ?? file.Name;
                return Results.Json(new ResponseObject<FileResponseModel> { Data = file.ToModel(request, false) });
            });
            app.MapDelete("/v1/files/{id:guid}", (HttpRequest request, Guid id) =>
            {
                if (!Store(request).Files.TryRemove(id, out var file))
                    return NotFound("file", id);
                File.Delete(file.Path);
                return Results.Json(new ResponseDelete { Data = id });
            });
            app.MapPost("/v1/files/multiple/related-objects", (HttpRequest request, List<FileObjectsRelation> relations) =>
            {
                var files = Store(request).Files;
                var unknown = relations.FirstOrDefault(r => !files.ContainsKey(r.FileId));
                if (unknown != null)
                    return NotFound("file", unknown.FileId);
                foreach (var relation in relations.Where(r => !files[r.FileId].RelatedObjectIds.Contains(r.ObjectId)))
                    files[relation.FileId].RelatedObjectIds.Add(relation.ObjectId);
                return Results.Json(new ResponseList<FileResponseModel>
                {
                    Data = relations.Select(r => r.FileId).Distinct().Select(id => files[id].ToModel(request, false)).ToList()
                });
            });
            app.MapPost("/v1/download/{id:guid}/link", (HttpRequest request, Guid id, bool getOriginUrl = false) =>
            {
                if (!Store(request).Files.TryGetValue(id, out var file))
                    return NotFound("file", id);
                // The link carries the application, so it fetches the bytes without any header.
                var link = getOriginUrl ? new Uri(file.Path).AbsoluteUri
                    : $"{request.Scheme}://{request.Host}/v1/download/{id}?applicationId={request.Headers["X-ApplicationId"]}";
                return Results.Json(new ResponseObject<string> { Data = link });
            });
            app.MapGet("/v1/download/{id:guid}", (HttpRequest request, Guid id, string applicationId = null) =>
                Store(request, applicationId).Files.TryGetValue(id, out var file)
                    ? Results.File(file.Path, "application/octet-stream", file.Name)
                    : NotFound("file", id));

            // Nodes ---------------------------------------------------------------------------
            // The collection answers with a page of the nodes that match every filter given.
            app.MapGet("/v{version:int}/nodes", (HttpRequest request, Guid? relatedObjectId, string name = null, Guid? parentId = null, int currentPage = 1, int pageSize = 0) =>
                QueryNodes(Store(request).Nodes, new NodeQueryModel { Name = name, ParentId = parentId }, null, currentPage, pageSize, relatedObjectId));
            app.MapGet("/v{version:int}/nodes/{id:guid}", (HttpRequest request, Guid id) =>
            {
                var nodes = Store(request).Nodes;
                return nodes.TryGetValue(id, out var node)
                    ? Results.Json(new ResponseObject<NodeFullResponseModel> { Data = Full(nodes, node) })
                    : NotFound("node", id);
            });
            app.MapPost("/v{version:int}/nodes", (HttpRequest request, CreateNodeRequestModel model) =>
            {
                var node = new NodeFullResponseModel
                {
                    Id = Guid.NewGuid(),
                    Name = model.Name,
                    Type = model.Type,
                    Description = model.Description,
                    ParentId = model.ParentId,
                    RelatedObjectId = model.RelatedObjectId
                };
                var nodes = Store(request).Nodes;
                nodes[node.Id] = node;
                return Results.Json(new ResponseObject<NodeFullResponseModel> { Data = Full(nodes, node) });
            });
            app.MapPut("/v{version:int}/nodes/{id:guid}", (HttpRequest request, Guid id, UpdateNodeRequestModel model) =>
            {
                var nodes = Store(request).Nodes;
                if (!nodes.TryGetValue(id, out var node))
                    return NotFound("node", id);
                node.Name = model.Name;
                node.Type = model.Type;
                node.Description = model.Description;
                return Results.Json(new ResponseObject<NodeFullResponseModel> { Data = Full(nodes, node) });
            });
            app.MapPatch("/v{version:int}/nodes/{id:guid}", (HttpRequest request, Guid id, NodeBasePatchUpdateRequestModel model) =>
            {
                var nodes = Store(request).Nodes;
                if (!nodes.TryGetValue(id, out var node))
                    return NotFound("node", id);
                node.Name = model.Name ?? node.Name;
                node.Description = model.Description ?? node.Description;
                return Results.Json(new ResponseObject<NodeFullResponseModel> { Data = Full(nodes, node) });
            });

            // Node query (v3) -----------------------------------------------------------------
            app.MapPost("/v3/nodes-query", (HttpRequest request, NodeQueryModel model, int page = 1, int size = 0) =>
                QueryNodes(Store(request).Nodes, model, null, page, size));
            app.MapPost("/v3/nodes-query/{type}", (HttpRequest request, string type, NodeQueryModel model, int page = 1, int size = 0) =>
                QueryNodes(Store(request).Nodes, model, type, page, size));

            // Search --------------------------------------------------------------------------
            app.MapPost("/v{version:int}/search", (HttpRequest request, FileSearchQueryModel model) =>
            {
                var found = Store(request).Files.Values
                    .Where(f => f.Searchable && (model.Text == null || f.Name.Contains(model.Text, StringComparison.OrdinalIgnoreCase)))
                    .OrderBy(f => f.Name).Select(f => new SearchDocument { Id = f.Id, Name = f.Name });
                return Results.Json(new ResponsePagination<SearchDocument> { Data = Page(found, model.CurrentPage, model.PageSize) });
            });
            app.MapGet("/v{version:int}/search/{id:guid}", (HttpRequest request, Guid id) =>
                Store(request).Files.TryGetValue(id, out var file) && file.Searchable
                    ? Results.Json(new ResponseObject<SearchDocument> { Data = new SearchDocument { Id = file.Id, Name = file.Name } })
                    : NotFound("search document", id));

            return app;
        }

        /// <summary>
        /// Stores every part of the form under partName. A field sent once a file (as
        /// UploadManyFiles does) goes with its own file; a field sent once goes with all of them.
        /// </summary>
        private static async Task<List<StoredFile>> Upload(AppStore store, HttpRequest request, string partName, string folder)
        {
            var form = await request.ReadFormAsync();
            var parts = form.Files.GetFiles(partName);
            var saved = new List<StoredFile>();
            for (var i = 0; i < parts.Count; i++)
            {
                string Field(string name) => form[name].Count == 0 ? null : form[name][Math.Min(i, form[name].Count - 1)];
                var file = new StoredFile
                {
                    Id = Guid.TryParse(Field("id"), out var id) ? id : Guid.NewGuid(),
                    Name = Field("name") ?? parts[i].FileName,
                    Size = parts[i].Length,
                    ParentId = Guid.TryParse(Field("parentId"), out var parentId) ? parentId : null,
                    Searchable = !bool.TryParse(Field("isSearchable"), out var searchable) || searchable,
                    Path = Path.Combine(folder, Guid.NewGuid().ToString("N"))
                };
                if (Guid.TryParse(Field("objectId"), out var objectId))
                    file.RelatedObjectIds.Add(objectId);
                await using (var target = File.Create(file.Path))
                    await parts[i].CopyToAsync(target);
                store.Files[file.Id] = file;
                saved.Add(file);
            }
            return saved;
        }

        private static IResult QueryNodes(ConcurrentDictionary<Guid, NodeFullResponseModel> nodes, NodeQueryModel model, string type, int page, int size, Guid? relatedObjectId = null)
        {
            var found = nodes.Values
                .Where(n => relatedObjectId == null || n.RelatedObjectId == relatedObjectId)
                .Where(n => type == null || string.Equals(n.Type, type, StringComparison.OrdinalIgnoreCase))
                .Where(n => model.Name == null || (n.Name ?? "").Contains(model.Name, StringComparison.OrdinalIgnoreCase))
                .Where(n => model.ParentId == null || n.ParentId == model.ParentId)
                .OrderBy(n => n.Name).Select(n => Full(nodes, n));
            return Results.Json(new ResponsePagination<NodeFullResponseModel> { Data = Page(found, page, size) });
        }

        /// <summary>
        /// A copy of the node with the nodes below it, all the way down.
        /// </summary>
        private static NodeFullResponseModel Full(ConcurrentDictionary<Guid, NodeFullResponseModel> nodes, NodeFullResponseModel node) => new()
        {
            Id = node.Id,
            Name = node.Name,
            Type = node.Type,
            Description = node.Description,
            ParentId = node.ParentId,
            RelatedObjectId = node.RelatedObjectId,
            Children = nodes.Values.Where(c => c.ParentId == node.Id).OrderBy(c => c.Name).Select(c => Full(nodes, c)).ToList()
        };

        /// <summary>
        /// Page numbers start at 1; a size of 0 or less gives every item on one page.
        /// </summary>
        private static Pagination<T> Page<T>(IEnumerable<T> all, int page, int size)
        {
            var list = all.ToList();
            var items = size > 0 ? list.Skip((Math.Max(page, 1) - 1) * size).Take(size).ToList() : list;
            return new Pagination<T> { Items = items, TotalCount = list.Count };
        }

        private static IResult NotFound(string what, Guid id) =>
            Results.Json(new Response { Message = $"No {what} with id {id}." }, statusCode: StatusCodes.Status404NotFound);
    }
}
