using System.Net.Http;
using GALREVAN.Framework.ServiceClient.Configs;

namespace GALREVAN.Framework.ServiceClient
{
    /// <summary>
    /// Holds the HttpClient that a service client sends its requests through. The subclasses build
    /// absolute URLs and set the headers per request, so the client carries no base address.
    /// </summary>
    public abstract class BaseServiceClient
    {
        protected HttpClient Client { get; }

        protected BaseServiceClient(BaseServiceSettings settings)
        {
            this.Client = new HttpClient();
        }
    }
}
