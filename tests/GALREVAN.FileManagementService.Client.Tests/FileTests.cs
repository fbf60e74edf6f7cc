using System.Net.Http;
using GALREVAN.FileManagementService.Client.Models;
using GALREVAN.FileManagementService.Models;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.FileManagementService.Client.Tests
{
    /// <summary>
    /// Classes in one xUnit collection share its fixture and do not run in parallel with one
    /// another.
    /// </summary>
    [Collection("stand-in")]
    public class FileTests
    {
        private readonly StandInFixture _standIn;
        private readonly IFileManagementClient _files;
        /// <summary>
        /// A fresh id for each test keeps exact counts true, such as the three files at the end of
        /// FindAndList.
        /// </summary>
        private readonly Guid _app = Guid.NewGuid();

        public FileTests(StandInFixture standIn)
        {
            _standIn = standIn;
            _files = standIn.Clients().GetRequiredService<IFileManagementClient>();
        }

        /// <summary>
        /// The texts used are ASCII, so the byte count equals the character count: "first" gives 5.
        /// </summary>
        private static byte[] Bytes(string text) => System.Text.Encoding.UTF8.GetBytes(text);

        /// <summary>
        /// Optional parentId and objectId are passed straight through, so a test can place a file
        /// under a parent, relate it to an object, do both or do neither.
        /// </summary>
        private Task<FileResponseModel> Upload(string name, string text, Guid? parentId = null, Guid? objectId = null) =>
            _files.UploadSingleFile(_app, new UploadFileRequestModel { FileContent = Bytes(text), FileName = name, ParentId = parentId, ObjectId = objectId });

        private static async Task<byte[]> ReadAll(Stream stream)
        {
            using var memory = new MemoryStream();
            await stream.CopyToAsync(memory);
            return memory.ToArray();
        }

        [Fact]
        public async Task Uploads_StoreEveryFileWithItsFields()
        {
            var parent = Guid.NewGuid();
            var single = await Upload("one.txt", "first", parent);
            Assert.Equal(("one.txt", 5L, (Guid?)parent), (single.Name, single.Size, single.ParentId));

            var many = await _files.UploadManyFiles(_app, new List<UploadFileRequestModel>
            {
                new() { FileContent = Bytes("second"), FileName = "two.txt", ParentId = parent },
                new() { FileContent = Bytes("third!"), FileName = "three.txt", ParentId = parent }
            });
            // UploadManyFiles answers with a single file, the first of the list.
            Assert.Equal("two.txt", many.Name);

            var multiple = await _files.UploadMultipleFiles(_app, new UploadMultipleFilesRequestModel
            {
                ParentId = parent,
                Files = new List<FileUploadInfo>
                {
                    new() { FileContent = new ByteArrayContent(Bytes("four")), ContentType = "text/plain", FileName = "four.txt" },
                    new() { FileContent = new ByteArrayContent(Bytes("fifth")), ContentType = "text/plain", FileName = "five.txt" }
                }
            });
            Assert.Equal(new[] { "four.txt", "five.txt" }, multiple.Select(f => f.Name));

            var image = await _files.UploadImage(_app, new UploadImageFileSimpleRequestModel { FileContent = Bytes("png"), FileName = "logo.png" });
            // The image was sent with no parent, so it is left out of the parent listing below,
            // which has 5 files, not 6.
            Assert.Equal(("logo.png", 3L, (Guid?)null), (image.Name, image.Size, image.ParentId));

            var listed = await _files.GetFilesByParent(_app, parent);
            // In name order, the files are five, four, one, three and two. Their texts are
            // "fifth", "four", "first", "third!" and "second", which gives sizes 5, 4, 5, 6 and 6.
            Assert.Equal(new[] { "five.txt", "four.txt", "one.txt", "three.txt", "two.txt" }, listed.Select(f => f.Name));
            Assert.Equal(new[] { 5L, 4L, 5L, 6L, 6L }, listed.Select(f => f.Size));
        }

        [Fact]
        public async Task UploadMultipleFiles_WithNoFiles_ThrowsBeforeAnyRequest()
        {
            await Assert.ThrowsAsync<ArgumentException>(() =>
                _files.UploadMultipleFiles(_app, new UploadMultipleFilesRequestModel { Files = new List<FileUploadInfo>() }));
            // The empty list has to fail in the client itself, since the fixture reports no
            // request at all for this application.
            Assert.Empty(_standIn.RequestsOf(_app));
        }

        [Fact]
        public async Task FindAndList_FilterByParentRelatedObjectBothOrNeither()
        {
            Guid parent = Guid.NewGuid(), related = Guid.NewGuid();
            var inParent = await Upload("a.txt", "a", parent);
            var inBoth = await Upload("b.txt", "b", parent, related);
            var relatedOnly = await Upload("c.txt", "c", null, related);

            Assert.Equal("b.txt", (await _files.FindFile(_app, inBoth.Id)).Name);
            Assert.Equal(new[] { inParent.Id, inBoth.Id }, (await _files.GetFiles(_app, parent)).Select(f => f.Id));
            Assert.Equal(new[] { inBoth.Id, relatedOnly.Id }, (await _files.GetFiles(_app, relatedObjectId: related)).Select(f => f.Id));
            Assert.Equal(new[] { inBoth.Id }, (await _files.GetFiles(_app, parent, related)).Select(f => f.Id));
            Assert.Equal(3, (await _files.GetFiles(_app)).Count);
            Assert.Equal(new[] { inParent.Id, inBoth.Id }, (await _files.GetFilesByParent(_app, parent)).Select(f => f.Id));
            Assert.Equal(new[] { inBoth.Id, relatedOnly.Id }, (await _files.GetFilesByRelatedObject(_app, related)).Select(f => f.Id));
#pragma warning disable CS0618 // the obsolete call is still offered and asks for origin URLs
            var obsolete = await _files.GetFileByRelatedObject(_app, related);
#pragma warning restore CS0618
            Assert.Equal(new[] { inBoth.Id, relatedOnly.Id }, obsolete.Select(f => f.Id));
            // The file: scheme shows that the obsolete call gets stored-bytes addresses instead of
            // service addresses.
            Assert.All(obsolete, f => Assert.StartsWith("file:", f.Url));
        }

        [Fact]
        public async Task GetOriginUrl_SwitchesBetweenServiceAddressAndStoredBytes()
        {
            var file = await Upload("origin.txt", "origin bytes");

            Assert.Equal($"{_standIn.BaseUrl}/v1/download/{file.Id}", (await _files.FindFile(_app, file.Id)).Url);
            // The origin URL is a local file URI, so its bytes can be read straight from disk.
            var origin = new Uri((await _files.FindFile(_app, file.Id, getOriginUrl: true)).Url);
            Assert.Equal("origin bytes", File.ReadAllText(origin.LocalPath));
            Assert.StartsWith("file:", (await _files.GetFiles(_app, getOriginUrl: true)).Single().Url);
            Assert.StartsWith("file:", await _files.GetDownloadLinkById(_app, file.Id, new FileDownloadRequestModel(), getOriginUrl: true));
        }

        [Fact]
        public async Task PatchUpdateAndRelations_ChangeTheStoredFile()
        {
            var parent = Guid.NewGuid();
            var file = await Upload("draft.txt", "text", parent);

            var patched = await _files.PatchUpdateFile(_app, file.Id, new PatchUpdateFileRequestModel { Name = "final.txt" });
            // The patch only sets Name, and the parent from the upload stays unchanged.
            Assert.Equal(("final.txt", (Guid?)parent), (patched.Name, patched.ParentId));
            Assert.Equal("final.txt", (await _files.FindFile(_app, file.Id)).Name);

            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            var related = await _files.AddFileRelations(_app, new List<FileObjectsRelation>
            {
                new() { FileId = file.Id, ObjectId = first },
                new() { FileId = file.Id, ObjectId = second }
            });
            // Two relations on the same file give back that one file, holding both object ids in
            // the order they were sent.
            Assert.Equal(new[] { first, second }, related.Single().RelatedObjectIds);
            Assert.Equal(file.Id, (await _files.GetFilesByRelatedObject(_app, second)).Single().Id);
        }

        [Fact]
        public async Task Download_LinkAndDirectGiveTheUploadedBytes()
        {
            var file = await Upload("data.bin", "downloaded bytes");

            var link = await _files.GetDownloadLinkById(_app, file.Id, new FileDownloadRequestModel());
            using var plain = new HttpClient();
            // The link is fetched with a plain HttpClient that has no application header, so the
            // link by itself must be enough to get the bytes.
            Assert.Equal(Bytes("downloaded bytes"), await plain.GetByteArrayAsync(link));
            Assert.Equal(Bytes("downloaded bytes"), await ReadAll(await _files.DownloadFileById(_app, file.Id)));
            // An unknown id gives null, not an exception.
            Assert.Null(await _files.DownloadFileById(_app, Guid.NewGuid()));
        }

        [Fact]
        public async Task DeleteFile_RemovesFileAndBytes_ThenFindGivesNull()
        {
            var file = await Upload("gone.txt", "bytes");
            // The positional true is getOriginUrl, so this yields the path of the stored bytes,
            // which is checked again after the delete.
            var stored = new Uri((await _files.FindFile(_app, file.Id, true)).Url).LocalPath;

            var deleted = await _files.DeleteFile(_app, file.Id);

            Assert.Equal(file.Id, deleted.Data);
            Assert.Null(await _files.FindFile(_app, file.Id));
            Assert.False(File.Exists(stored));
            // A second delete of the same id gives null.
            Assert.Null(await _files.DeleteFile(_app, file.Id));
        }
    }
}
