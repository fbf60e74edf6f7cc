/*
 * Settings type for the file service clients, adding nothing to BaseServiceSettings; registration
 * binds it from configuration.
 */
using GALREVAN.Framework.Common;
using GALREVAN.Framework.ServiceClient.Configs;

namespace GALREVAN.FileManagementService.Client.Configs
{
    public class FileManagementServiceSettings : BaseServiceSettings
    {
        public FileManagementServiceSettings() : base()
        {
        }
    }
}
