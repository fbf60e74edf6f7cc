// Creates a folder, uploads the files named on the command line into it, lists it, searches by the
// first file's name, downloads that file and deletes the files again, printing each result.
using GALREVAN.FileManagementService.Client;
using GALREVAN.FileManagementService.Client.Models;
using GALREVAN.FileManagementService.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

// At least one path is required, because the code below reads uploaded[0] and args[0].
if (args.Length == 0)
{
    Console.Error.WriteLine("Usage: dotnet run --project examples/FileManagementExample -- FILE [FILE ...]");
    return 1;
}

// appsettings.json is looked up in the build output folder, not the working directory, so it has
// to be copied next to the binaries.
var configuration = new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory).AddJsonFile("appsettings.json").Build();
var services = new ServiceCollection()
    .AddSingleton<IConfiguration>(configuration)
    .RegisterFileServiceComponents(configuration)
    .BuildServiceProvider();
// Guid.Parse throws when ApplicationId is missing or is not a GUID. Every call below is made for
// this one application.
var applicationId = Guid.Parse(configuration["ApplicationId"]);
var folders = services.GetRequiredService<IFolderManagementClient>();
var files = services.GetRequiredService<IFileManagementClient>();
var search = services.GetRequiredService<ISearchManagementClient>();

// The name carries the local time down to the second, so runs started at least a second apart
// create differently named folders.
var folder = (await folders.CreateAsync(applicationId, new CreateNodeRequestModel { Name = $"example-{DateTime.Now:yyyyMMdd-HHmmss}", Type = "folder" })).Data;
Console.WriteLine($"Created folder {folder.Name} ({folder.Id})");

var uploaded = new List<FileResponseModel>();
foreach (var path in args)
{
    // Each file is read whole into memory before it is sent.
    var file = await files.UploadSingleFile(applicationId, new UploadFileRequestModel
    {
        FileContent = File.ReadAllBytes(path),
        FileName = Path.GetFileName(path),
        ParentId = folder.Id
    });
    Console.WriteLine($"Uploaded {file.Name}: {file.Size} bytes ({file.Id})");
    uploaded.Add(file);
}

var listed = await files.GetFilesByParent(applicationId, folder.Id);
Console.WriteLine($"Folder {folder.Name} holds {listed.Count} file(s):");
foreach (var file in listed)
    Console.WriteLine($"  {file.Name}: {file.Size} bytes");

// Uploads follow the order of args, so this is the file from args[0].
var first = uploaded[0];
// Asks for page 1 with at most 10 hits, searching for the whole name of the first file.
var found = await search.FilterAsync(applicationId, new FileSearchQueryModel { Text = first.Name, CurrentPage = 1, PageSize = 10 });
Console.WriteLine($"Search for \"{first.Name}\" found {found.TotalCount}: {string.Join(", ", found.Items.Select(d => $"{d.Name} ({d.Id})"))}");

// The link is only printed; the bytes themselves come from DownloadFileById below.
var link = await files.GetDownloadLinkById(applicationId, first.Id, new FileDownloadRequestModel());
Console.WriteLine($"Download link of {first.Name}: {link}");
using var downloaded = new MemoryStream();
await (await files.DownloadFileById(applicationId, first.Id)).CopyToAsync(downloaded);
// The downloaded bytes are checked against args[0], read again from disk.
Console.WriteLine($"Downloaded {downloaded.Length} bytes of {first.Name}; equal to the file: {downloaded.ToArray().SequenceEqual(File.ReadAllBytes(args[0]))}");

foreach (var file in uploaded)
{
    var deleted = await files.DeleteFile(applicationId, file.Id);
    // Prints True only when the answer's Data equals the file's id. A null answer prints False.
    Console.WriteLine($"Deleted {file.Name}: {deleted?.Data == file.Id}");
}
return 0;
