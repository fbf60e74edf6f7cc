/*
 * Checks that RegisterFileServiceComponents, given only the fixture's default configuration, binds
 * FileManagementServiceSettings to the fixture's base URL and resolves each client interface to
 * its concrete class.
 */
using GALREVAN.FileManagementService.Client.Configs;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.FileManagementService.Client.Tests
{
    [Collection("stand-in")]
    public class WiringTests
    {
        private readonly StandInFixture _standIn;

        public WiringTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public void RegisterFileServiceComponents_ResolvesEveryClient()
        {
            // Nothing here calls the service, so only the container wiring is checked.
            var provider = _standIn.Clients();

            Assert.Equal(_standIn.BaseUrl, provider.GetRequiredService<FileManagementServiceSettings>().ServiceBaseUrl);
            // The folder and node interfaces both resolve to NodeManagementClient.
            Assert.IsType<NodeManagementClient>(provider.GetRequiredService<IFolderManagementClient>());
            Assert.IsType<NodeManagementClient>(provider.GetRequiredService<INodeManagementClient>());
            Assert.IsType<FileManagementClient>(provider.GetRequiredService<IFileManagementClient>());
            Assert.IsType<SearchManagementClient>(provider.GetRequiredService<ISearchManagementClient>());
            Assert.IsType<NodeV3QueryClient>(provider.GetRequiredService<INodeV3QueryClient>());
        }
    }
}
