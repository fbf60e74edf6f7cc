namespace GALREVAN.FileManagementService.Client
{
    /// <summary>
    /// The folder-facing name of the node operations; NodeManagementClient serves both.
    /// </summary>
    public interface IFolderManagementClient : INodeManagementClient
    {
    }
}
