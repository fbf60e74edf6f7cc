/*
 * Checks how the clients pick per-application settings from configuration, using the headers and
 * paths the fixture records for each application id. A section named after the application
 * overrides the injected FileManagementServiceSettings, the credential header follows a fixed
 * precedence, and Version changes the path of node and search calls.
 */
using GALREVAN.FileManagementService.Models;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.FileManagementService.Client.Tests
{
    [Collection("stand-in")]
    public class SettingsTests
    {
        private readonly StandInFixture _standIn;

        public SettingsTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public async Task OwnSectionIsUsed_OtherApplicationsFallBackToInjectedSettings()
        {
            Guid own = Guid.NewGuid(), other = Guid.NewGuid();
            var files = _standIn.Clients(new Dictionary<string, string>
            {
                ["FileManagementServiceSettings:PublicKey"] = "default-public",
                [$"{own}:ServiceBaseUrl"] = $"http://localhost:{_standIn.Port}",
                [$"{own}:APIKey"] = "own-key"
            }).GetRequiredService<IFileManagementClient>();

            await files.FindFile(own, Guid.NewGuid());
            await files.FindFile(other, Guid.NewGuid());

            var ownRequest = _standIn.RequestsOf(own).Single();
            // The own application sends its API key and no X-PublicKey, ignoring the default
            // public key.
            Assert.Equal(($"localhost:{_standIn.Port}", "APIKey own-key", null), (ownRequest.Host, ownRequest.Authorization, ownRequest.PublicKey));
            var fallback = _standIn.RequestsOf(other).Single();
            // An application without its own section falls back to the default settings, whose
            // public key goes both into a Bearer header and into X-PublicKey.
            Assert.Equal(($"127.0.0.1:{_standIn.Port}", "Bearer default-public", "default-public"), (fallback.Host, fallback.Authorization, fallback.PublicKey));
        }

        [Fact]
        public async Task Credential_APIKeyWinsOverBasicAuthKeyOverPublicKey()
        {
            Guid api = Guid.NewGuid(), basic = Guid.NewGuid(), publicKey = Guid.NewGuid();
            // The three applications hold three, two and one of the credential kinds, in that
            // order.
            var search = _standIn.Clients(new Dictionary<string, string>
            {
                [$"{api}:ServiceBaseUrl"] = _standIn.BaseUrl, [$"{api}:APIKey"] = "k1", [$"{api}:BasicAuthKey"] = "Basic b1", [$"{api}:PublicKey"] = "p1",
                [$"{basic}:ServiceBaseUrl"] = _standIn.BaseUrl, [$"{basic}:BasicAuthKey"] = "Basic b2", [$"{basic}:PublicKey"] = "p2",
                [$"{publicKey}:ServiceBaseUrl"] = _standIn.BaseUrl, [$"{publicKey}:PublicKey"] = "p3"
            }).GetRequiredService<ISearchManagementClient>();

            // The public-key application goes first: its X-PublicKey must not reach the others.
            foreach (var application in new[] { publicKey, api, basic })
                await search.FindAsync(application, Guid.NewGuid());

            Assert.Equal(("APIKey k1", null), (_standIn.RequestsOf(api).Single().Authorization, _standIn.RequestsOf(api).Single().PublicKey));
            // BasicAuthKey is sent as the whole Authorization value, so it already carries its
            // Basic prefix.
            Assert.Equal(("Basic b2", null), (_standIn.RequestsOf(basic).Single().Authorization, _standIn.RequestsOf(basic).Single().PublicKey));
            Assert.Equal(("Bearer p3", "p3"), (_standIn.RequestsOf(publicKey).Single().Authorization, _standIn.RequestsOf(publicKey).Single().PublicKey));
        }

        [Fact]
        public async Task Version_MovesNodeAndSearchCallsButNotTheNodeQuery()
        {
            var app = Guid.NewGuid();
            var clients = _standIn.Clients(new Dictionary<string, string>
            {
                [$"{app}:ServiceBaseUrl"] = _standIn.BaseUrl,
                [$"{app}:Version"] = "2"
            });

            var node = (await clients.GetRequiredService<INodeManagementClient>().CreateAsync(app, new CreateNodeRequestModel { Name = "v2 node" })).Data;
            await clients.GetRequiredService<ISearchManagementClient>().FilterAsync(app, new FileSearchQueryModel { Text = "x" });
            var queried = await clients.GetRequiredService<INodeV3QueryClient>().GetAllNodes(app, new NodeQueryModel { CurrentPage = 1, PageSize = 5 });

            // The node made on the v2 path is found through the v3 query, so both paths reach the
            // same data.
            Assert.Equal(node.Id, queried.Items.Single().Id);
            // Recorded requests keep their arrival order, so the paths match the call order. Three
            // paths also mean each call made exactly one request.
            Assert.Equal(new[] { "/v2/nodes", "/v2/search", "/v3/nodes-query" }, _standIn.RequestsOf(app).Select(r => r.Path));
        }
    }
}
