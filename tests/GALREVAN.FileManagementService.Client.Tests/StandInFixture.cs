using System.Collections.Concurrent;
using FileManagementService.StandIn;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.FileManagementService.Client.Tests
{
    public record RecordedRequest(string ApplicationId, string Host, string Path, string Authorization, string PublicKey);

    /// <summary>
    /// Starts the stand-in service once on a free loopback port and records the headers of every
    /// request it gets; the clients are reached only through RegisterFileServiceComponents.
    /// </summary>
    public class StandInFixture : IAsyncLifetime
    {
        private WebApplication _service;
        /// <summary>
        /// The queue is concurrent because requests may arrive on several threads. It keeps arrival
        /// order for RequestsOf.
        /// </summary>
        private readonly ConcurrentQueue<RecordedRequest> _requests = new();

        public string BaseUrl { get; private set; }
        public int Port => new Uri(BaseUrl).Port;

        public async Task InitializeAsync()
        {
            // Port 0 lets the system pick a free port, which is why BaseUrl is read from Urls only
            // after StartAsync.
            _service = StandInService.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            // The middleware is added before the service starts and records before calling next,
            // so a request is logged even if a later handler fails. A missing header converts to
            // null, which the tests assert for absent keys.
            _service.Use(async (context, next) =>
            {
                var headers = context.Request.Headers;
                _requests.Enqueue(new RecordedRequest(headers["X-ApplicationId"], context.Request.Host.Value,
                    context.Request.Path, headers.Authorization, headers["X-PublicKey"]));
                await next(context);
            });
            await _service.StartAsync();
            BaseUrl = _service.Urls.First();
        }

        public Task DisposeAsync() => _service.DisposeAsync().AsTask();

        /// <summary>
        /// The registered clients, with FileManagementServiceSettings pointing at the stand-in plus
        /// any other settings given.
        /// </summary>
        public IServiceProvider Clients(IDictionary<string, string> settings = null)
        {
            // The later source wins on equal keys, so the given settings can replace the default
            // ServiceBaseUrl.
            var configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string> { ["FileManagementServiceSettings:ServiceBaseUrl"] = BaseUrl })
                .AddInMemoryCollection(settings ?? new Dictionary<string, string>())
                .Build();
            return new ServiceCollection()
                .AddSingleton<IConfiguration>(configuration)
                .RegisterFileServiceComponents(configuration)
                .BuildServiceProvider();
        }

        /// <summary>
        /// Matches on the Guid's default lowercase hyphenated text, so only requests that send the
        /// id in that form are found.
        /// </summary>
        public List<RecordedRequest> RequestsOf(Guid applicationId) =>
            _requests.Where(r => r.ApplicationId == applicationId.ToString()).ToList();
    }

    /// <summary>
    /// Classes marked with this collection share one fixture instance and do not run in parallel
    /// with each other.
    /// </summary>
    [CollectionDefinition("stand-in")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }
}
