/*
 * Exercises node calls of the registered clients against the service StandInFixture runs. The
 * first test alternates between IFolderManagementClient and INodeManagementClient, with and
 * without a settings argument, so each step also shows that both paths reach the same nodes. The
 * second test pages and filters through INodeV3QueryClient. Both tests create nodes under a fresh
 * application id, and the exact counts they assert assume the service keeps each application's
 * nodes apart.
 */
using GALREVAN.FileManagementService.Client.Configs;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.ApiUtils.Responses;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.FileManagementService.Client.Tests
{
    [Collection("stand-in")]
    public class NodeTests
    {
        private readonly IServiceProvider _clients;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own application id and
        /// sees only the nodes it created.
        /// </summary>
        private readonly Guid _app = Guid.NewGuid();

        public NodeTests(StandInFixture standIn)
        {
            _clients = standIn.Clients();
        }

        [Fact]
        public async Task Nodes_ThroughBothInterfacesAndBothOverloadForms()
        {
            var folders = _clients.GetRequiredService<IFolderManagementClient>();
            var nodes = _clients.GetRequiredService<INodeManagementClient>();
            var settings = _clients.GetRequiredService<FileManagementServiceSettings>();
            var related = Guid.NewGuid();

            // The parent goes through the folder interface without settings and the child through
            // the node interface with settings. Later assertions rely on the child's ParentId and
            // RelatedObjectId.
            var parent = (await folders.CreateAsync(_app, new CreateNodeRequestModel { Name = "projects", Type = "folder", Description = "all projects" })).Data;
            var child = (await nodes.CreateAsync(_app, new CreateNodeRequestModel { Name = "alpha", Type = "folder", ParentId = parent.Id, RelatedObjectId = related }, settings)).Data;

            // Finding the parent returns its children. A single child here shows that the create
            // with ParentId linked the two.
            var found = (await nodes.FindAsync(_app, parent.Id)).Data;
            Assert.Equal(("projects", "all projects"), (found.Name, found.Description));
            Assert.Equal(child.Id, found.Children.Single().Id);
            Assert.Equal(parent.Id, (await folders.FindAsync(_app, child.Id, settings)).Data.ParentId);

            var updated = (await folders.UpdateAsync(_app, child.Id, new UpdateNodeRequestModel { Name = "beta", Type = "project" })).Data;
            Assert.Equal(("beta", "project"), (updated.Name, updated.Type));
            // This update sets only Name, so the child is named gamma from here on, which the
            // listing at the end expects.
            Assert.Equal("gamma", (await nodes.UpdateAsync(_app, child.Id, new UpdateNodeRequestModel { Name = "gamma" }, settings)).Data.Name);

            // A patch changes only the fields it sets.
            var patched = (await nodes.PatchUpdateAsync(_app, parent.Id, new NodeBasePatchUpdateRequestModel { Description = "patched" })).Data;
            Assert.Equal(("projects", "patched"), (patched.Name, patched.Description));
            Assert.Equal("renamed", (await folders.PatchUpdateAsync(_app, parent.Id, new NodeBasePatchUpdateRequestModel { Name = "renamed" }, settings)).Data.Name);
            // Reading again after the name-only patch shows that the earlier description survived
            // it.
            Assert.Equal("patched", (await nodes.FindAsync(_app, parent.Id)).Data.Description);

            // Only the child carries the related id, so exactly one folder comes back.
            var relatedFolders = (await folders.GetRelatedFolders(_app, related)).Data;
            Assert.Equal((1, child.Id), (relatedFolders.TotalCount, relatedFolders.Items.Single().Id));
            Assert.Equal(child.Id, (await nodes.GetRelatedFolders(_app, related, settings)).Data.Items.Single().Id);

            // The query model's filters reach the service, and its page comes back.
            var below = ((ResponsePagination<NodeFullResponseModel>)await nodes.GetAllAsync(_app, new NodeQueryModel { CurrentPage = 1, PageSize = 10, ParentId = parent.Id })).Data;
            // Only the child sits below the parent, and it is still named gamma from the update
            // above.
            Assert.Equal((1, "gamma"), (below.TotalCount, below.Items.Single().Name));
            // Only the parent is named renamed, since the child became gamma. The cast exposes the
            // page's items.
            var named = (ResponsePagination<NodeFullResponseModel>)await folders.GetAllAsync(_app, new NodeQueryModel { Name = "renamed" }, settings);
            Assert.Equal(parent.Id, named.Data.Items.Single().Id);
        }

        [Fact]
        public async Task NodeQuery_PagesAndFiltersByBodyAndType()
        {
            var nodes = _clients.GetRequiredService<INodeManagementClient>();
            var query = _clients.GetRequiredService<INodeV3QueryClient>();
            foreach (var (name, type) in new[] { ("album one", "album"), ("album two", "album"), ("docs", "folder") })
                await nodes.CreateAsync(_app, new CreateNodeRequestModel { Name = name, Type = type });

            // Three nodes with page size 2 give a total of 3 and a first page with the two albums
            // in creation order, which leaves docs alone on page 2.
            var first = await query.GetAllNodes(_app, new NodeQueryModel { CurrentPage = 1, PageSize = 2 });
            Assert.Equal(3, first.TotalCount);
            Assert.Equal(new[] { "album one", "album two" }, first.Items.Select(n => n.Name));
            var second = await query.GetAllNodes(_app, new NodeQueryModel { CurrentPage = 2, PageSize = 2 });
            Assert.Equal("docs", second.Items.Single().Name);
            Assert.Equal("album two", (await query.GetAllNodes(_app, new NodeQueryModel { CurrentPage = 1, PageSize = 10, Name = "two" })).Items.Single().Name);

            var albums = await query.GetAllNodesByType(_app, "album", new NodeQueryModel { CurrentPage = 1, PageSize = 10 });
            Assert.Equal(new[] { "album one", "album two" }, albums.Items.Select(n => n.Name));
            // Type and name filters apply together. Docs is a folder but lacks album in its name,
            // and the albums are not folders, so nothing matches.
            Assert.Empty((await query.GetAllNodesByType(_app, "folder", new NodeQueryModel { CurrentPage = 1, PageSize = 10, Name = "album" })).Items);
        }
    }
}
