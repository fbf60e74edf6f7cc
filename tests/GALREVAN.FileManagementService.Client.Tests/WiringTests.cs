using GALREVAN.FileManagementService.Client;
using GALREVAN.FileManagementService.Client.Configs;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.FileManagementService.Client.Tests
{
    public class WiringTests
    {
        [Fact]
        public void RegisterFileServiceComponents_ResolvesEveryClient()
        {
            var configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string>
                {
                    ["FileManagementServiceSettings:ServiceBaseUrl"] = "http://127.0.0.1:5080"
                })
                .Build();
            var provider = new ServiceCollection()
                .AddSingleton<IConfiguration>(configuration)
                .RegisterFileServiceComponents(configuration)
                .BuildServiceProvider();

            Assert.Equal("http://127.0.0.1:5080", provider.GetRequiredService<FileManagementServiceSettings>().ServiceBaseUrl);
            Assert.IsType<NodeManagementClient>(provider.GetRequiredService<IFolderManagementClient>());
            Assert.IsType<NodeManagementClient>(provider.GetRequiredService<INodeManagementClient>());
            Assert.IsType<FileManagementClient>(provider.GetRequiredService<IFileManagementClient>());
            Assert.IsType<SearchManagementClient>(provider.GetRequiredService<ISearchManagementClient>());
            Assert.IsType<NodeV3QueryClient>(provider.GetRequiredService<INodeV3QueryClient>());
        }
    }
}
