using System;
using System.IO;

namespace Common.Client
{
    /// <summary>
    /// Where the customization page keeps the choices of the last generated client, for the next
    /// time the page or the advanced password dialog opens.
    /// </summary>
    public static class ExeCustomPayload
    {
        public static readonly string TempCustomizationFolderName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "RemoteSupport", "CustomClient");
        public static readonly string TempCustomInfosFilePath = Path.Combine(TempCustomizationFolderName, "customization-infos.json");
    }
}
