/*
 * Resolves file-management settings for each application and uses them to prepare the shared HTTP
 * client and request URLs. BuildHttpClient and BuildUrl both go through GetFileSettings, so
 * overriding that method changes both. Because headers are written to the client's default
 * headers, a request is sent with whichever application BuildHttpClient was last called for.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.FileManagementService.Client.Configs;
using GALREVAN.Framework.Configuration;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.ServiceClient;
using System.Net.Http.Headers;

namespace GALREVAN.FileManagementService.Client
{
    public abstract class FileFolderServiceBaseClient : BaseServiceClient
    {
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Fallback used when configuration holds no settings for the requested application id.
        /// </summary>
        private readonly FileManagementServiceSettings _settings;

        public FileFolderServiceBaseClient(IConfiguration configuration, FileManagementServiceSettings fileManagementServiceSettings) : base(fileManagementServiceSettings)
        {
            this._configuration = configuration;
            this._settings = fileManagementServiceSettings;
        }

        protected virtual void BuildHttpClient(Guid applicationId)
        {
            var settings = GetFileSettings(applicationId);

            // Add appends to any existing value, so without this Remove, repeated calls would send
            // several application ids.
            this.Client.DefaultRequestHeaders.Remove("X-ApplicationId");
            this.Client.DefaultRequestHeaders.Add("X-ApplicationId", applicationId.ToString());

            // Authorization and X-PublicKey are cleared first so a key from a previous application
            // never carries over; only one scheme is added, in the order API key, basic, public key.
            this.Client.DefaultRequestHeaders.Remove("Authorization");
            this.Client.DefaultRequestHeaders.Remove("X-PublicKey");
            if (!string.IsNullOrEmpty(settings.APIKey))
            {
                this.Client.DefaultRequestHeaders.Add("Authorization", "APIKey " + settings.APIKey);
                return;
            }

            if (!string.IsNullOrEmpty(settings.BasicAuthKey))
            {
                // The stored value becomes the whole header with no scheme prefix added here.
                this.Client.DefaultRequestHeaders.Add("Authorization", settings.BasicAuthKey);
                return;
            }

            if (!string.IsNullOrEmpty(settings.PublicKey))
            {
                this.Client.DefaultRequestHeaders.Add("X-PublicKey", settings.PublicKey);

                // The public key is sent twice: once as its own header and once as a bearer token.
                this.Client.DefaultRequestHeaders.Add("Authorization", "Bearer " + settings.PublicKey);
            }
        }

        protected virtual string BuildUrl(Guid applicationId, string url)
        {
            var settings = GetFileSettings(applicationId);

            // Plain concatenation with no separator inserted, so a base of "svc/" and a url of
            // "files" give "svc/files".
            return settings.ServiceBaseUrl + url;
        }

        protected abstract string BuildBaseServiceUrl(Guid applicationId);

        protected virtual FileManagementServiceSettings GetFileSettings(Guid applicationId)
        {
            // Looks up the section named by the application id in default Guid string form; a null
            // result falls back to the constructor settings.
            var settings =this._configuration.GetSetting<FileManagementServiceSettings>(applicationId.ToString());
            if(settings == null)
                return this._settings;
            return settings;
        }
    }
}
