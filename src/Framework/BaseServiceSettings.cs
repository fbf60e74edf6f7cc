namespace GALREVAN.Framework.ServiceClient.Configs
{
    /// <summary>
    /// Where a service is and how to call it: its base address, an optional API version and one
    /// credential, read in the order APIKey, BasicAuthKey, PublicKey.
    /// </summary>
    public class BaseServiceSettings
    {
        public string ServiceBaseUrl { get; set; }
        public string Version { get; set; }
        public string APIKey { get; set; }
        public string BasicAuthKey { get; set; }
        public string PublicKey { get; set; }
    }
}
