/*
 * Wires the file service clients into dependency injection. It binds the
 * FileManagementServiceSettings configuration section once, registers that one object as a
 * singleton, and registers each client as a singleton that receives it through its constructor.
 * NodeManagementClient is registered separately for IFolderManagementClient and
 * INodeManagementClient, so the container builds two distinct instances of it.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.FileManagementService.Client.Configs;

namespace GALREVAN.FileManagementService.Client
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection RegisterFileServiceComponents(
            this IServiceCollection services, IConfiguration configuration)
        {
            // The section name must match the configuration key exactly, and every client shares
            // the bound object.
            var fileManagementServiceSettings = configuration.GetSection("FileManagementServiceSettings").Get<FileManagementServiceSettings>();
            services.AddSingleton(typeof(FileManagementServiceSettings), fileManagementServiceSettings);
            services.AddSingleton<IFolderManagementClient, NodeManagementClient>();
            services.AddSingleton<INodeManagementClient, NodeManagementClient>();
            services.AddSingleton<IFileManagementClient, FileManagementClient>();
            services.AddSingleton<ISearchManagementClient, SearchManagementClient>();
            services.AddSingleton<INodeV3QueryClient, NodeV3QueryClient>();
            return services;
        }
    }
}
