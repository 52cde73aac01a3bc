using Common.Client.Models;

namespace CentralizedAPI.Requests
{
    /// <summary>
    /// Body of the request that stores a new customization on the service.
    /// </summary>
    public class CreateCustomizationRequest
    {
        public CustomizationInfo CustomizationInfo { get; set; }
    }
}
