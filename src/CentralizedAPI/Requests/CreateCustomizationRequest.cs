using Common.Client.Models;

namespace CentralizedAPI.Requests
{
    /// <summary>
    /// Body of the request that stores a new customization on the service.
    /// </summary>
    public class CreateCustomizationRequest
    {
        public CustomizationInfo CustomizationInfo { get; set; }
        /// <summary>The logo file's content in base 64; empty for no logo.</summary>
        public string LogoContent { get; set; }
        /// <summary>The logo file's extension, such as ".png".</summary>
        public string LogoExtension { get; set; }
    }
}
