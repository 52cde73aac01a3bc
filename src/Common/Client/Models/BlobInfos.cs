using System;

namespace Common.Client.Models
{
    /// <summary>
    /// Records which customization the cached customization JSON belongs to.
    /// </summary>
    public class BlobInfos
    {
        public Guid CustomizationId { get; set; }
    }
}
