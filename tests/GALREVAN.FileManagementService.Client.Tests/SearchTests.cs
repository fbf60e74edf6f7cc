/*
 * Uploads four files through IFileManagementClient and checks two things: ISearchManagementClient
 * pages only searchable files whose name contains the text, and its single lookup skips files
 * marked not searchable.
 */
using GALREVAN.FileManagementService.Client.Models;
using GALREVAN.FileManagementService.Models;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.FileManagementService.Client.Tests
{
    [Collection("stand-in")]
    public class SearchTests
    {
        private readonly IServiceProvider _clients;
        private readonly Guid _app = Guid.NewGuid();

        public SearchTests(StandInFixture standIn)
        {
            _clients = standIn.Clients();
        }

        [Fact]
        public async Task Search_PagesSearchableFilesWhoseNameHoldsTheText()
        {
            var files = _clients.GetRequiredService<IFileManagementClient>();
            var search = _clients.GetRequiredService<ISearchManagementClient>();
            var ids = new Dictionary<string, Guid>();
            // IsSearchable is null, true, false and true in turn. The map keeps each file's id by
            // name for the lookups below.
            foreach (var (name, searchable) in new[] { ("a-report.txt", (bool?)null), ("b-report.txt", true), ("c-report.txt", false), ("notes.txt", true) })
                ids[name] = (await files.UploadSingleFile(_app, new UploadFileRequestModel { FileContent = new byte[] { 1 }, FileName = name, IsSearchable = searchable })).Id;

            var first = await search.FilterAsync(_app, new FileSearchQueryModel { Text = "report", CurrentPage = 1, PageSize = 1 });
            // Two of the three report files match, because the null file counts as searchable and
            // the false one is left out. With one item per page, the first page holds
            // a-report.txt, the first one uploaded.
            Assert.Equal((2, ids["a-report.txt"]), (first.TotalCount, first.Items.Single().Id));
            var second = await search.FilterAsync(_app, new FileSearchQueryModel { Text = "report", CurrentPage = 2, PageSize = 1 });
            Assert.Equal("b-report.txt", second.Items.Single().Name);

            Assert.Equal("notes.txt", (await search.FindAsync(_app, ids["notes.txt"])).Name);
            // A file uploaded with IsSearchable false is not found.
            Assert.Null(await search.FindAsync(_app, ids["c-report.txt"]));
        }
    }
}
