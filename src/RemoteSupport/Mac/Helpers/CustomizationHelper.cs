/*
 * Works out which customization the running app belongs to, loads its settings, applies them to
 * shared product state and builds customized app packages. The customization id is read from an
 * attribute on a path in the app. Load compares it with the id in a cached blob-info file, then
 * uses the cached customization JSON, builds a default customization, or requests one from the
 * server in the background. Load sets a ManualResetEvent when it finishes, so callers should call
 * WaitForCurrentCustomizationInfo before reading Info. GenerateCustomization gets a new id from
 * the server, and CreateCustomizedClient copies the app out of a mounted disk image, writes the id
 * onto it and packs it with tar.
 */
using AppKit;
using Common.Client;
using Common.Client.Models;
using Common.Client.Settings;
using Common.Wrappers.File;
using Common.Wrappers.ProcessWrapper;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CentralizedAPI.Requests;
using System.Net;
using Foundation;

namespace RemoteSupport.Mac.Helpers
{
    public static class CustomizationHelper
    {
        private static readonly string _customizationFolder;
        private static readonly string _customizationInfoJsonPath;
        private static readonly string _blobInfosJsonPath;
        private static readonly string _attributeName;
        /// <summary>
        /// Reset at the start of Load and set on every way out of it, including after the
        /// background request succeeds or fails. WaitForCurrentCustomizationInfo blocks on it.
        /// </summary>
        private static readonly ManualResetEvent _customizationLoaded;

        private static Guid _currentCustomizationId;
        private static CustomizationInfo _info;

        public static Guid CurrentCustomizationId
        {
            get => _currentCustomizationId;
            private set => _currentCustomizationId = value;
        }

        public static CustomizationInfo Info
        {
            get => _info;
            private set => _info = value;
        }

        /// <summary>
        /// Load runs during type initialization, so the first use of any member starts loading.
        /// </summary>
        static CustomizationHelper()
        {
            _customizationFolder = Path.Combine(Strings.CustomizationsPath);
            _customizationInfoJsonPath = Path.Combine(_customizationFolder, Strings.CustomizationsGenericJson);
            _blobInfosJsonPath = Path.Combine(_customizationFolder, Strings.BlobInfosGenericJson);
            _attributeName = Strings.CustomizationGuidAttributeName;
            _customizationLoaded = new ManualResetEvent(false);
            _currentCustomizationId = Guid.Empty;
            Load();
        }

        public static void Load()
        {
            // Resetting first makes waiters block until this run of Load has finished.
            _customizationLoaded.Reset();
            CurrentCustomizationId = GetCustomizationGuid();

            bool downloadWasBooted = false;
            // If the cached blob-info records a different id, the cached customization JSON
            // belongs to another customization, and downloadWasBooted forces a fresh request
            // instead of using it.
            if (File.Exists(_blobInfosJsonPath))
            {
                var info = JsonConvert.DeserializeObject<BlobInfos>(File.ReadAllText(_blobInfosJsonPath));
                if (info != null)
                {
                    if (CurrentCustomizationId != info.CustomizationId)
                    {
                        Log.Information(Strings.serilog_info_booting_customization_download, info.CustomizationId, CurrentCustomizationId);
                        Log.Information(Strings.serilog_file_updated);
                        downloadWasBooted = true;
                    }
                    else
                    {
                        Log.Information(Strings.serilog_file_not_need_update);
                    }
                }
            }
            // The cached JSON is also used when no blob-info file exists or it deserializes to
            // null. If the JSON itself deserializes to null, Info is null while the event is still
            // set.
            if (!downloadWasBooted && File.Exists(_customizationInfoJsonPath))
            {
                Log.Information(Strings.serilog_file_customized_exists);
                Info = JsonConvert.DeserializeObject<CustomizationInfo>(File.ReadAllText(_customizationInfoJsonPath));
                _customizationLoaded.Set();
                return;
            }

            // An empty id, meaning no attribute was found, selects the uncustomized product. Its
            // values are copied from the current Product and ArgbColor settings.
            if (Guid.Empty.Equals(CurrentCustomizationId))
            {
                Log.Information(Strings.serilog_file_not_customized);
                Info = new CustomizationInfo
                {
                    LogoUrl = string.Empty,
                    Name = Product.Name,
                    Subtitle = string.Empty,
                    FullMode = true,
                    BuyNowLink = Product.UrlBuyNow,
                    ColorR = ArgbColor.MainColor.Red,
                    ColorG = ArgbColor.MainColor.Green,
                    ColorB = ArgbColor.MainColor.Blue,
                    IsColorConfigured = true
                };
                _customizationLoaded.Set();
            }
            else
            {
                // The request runs on the thread pool and Load returns at once. Until it finishes,
                // Info keeps whatever value it had before.
                Task.Run(async () =>
                {
                    try
                    {

                        Log.Information(Strings.serilog_komunikator_client_begin_request_customization_info, CurrentCustomizationId);

                        Info = await UserClient.GetCustomizationInfos(CurrentCustomizationId);

                        // Both cache files are written only after a non-null response. The
                        // blob-info file records the id, so the next Load with the same id reads
                        // the cache instead of the server.
                        if (Info != null)
                        {
                            Directory.CreateDirectory(_customizationFolder);
                            File.WriteAllText(_blobInfosJsonPath, JsonConvert.SerializeObject(new BlobInfos
                            {
                                CustomizationId = CurrentCustomizationId
                            }));
                            File.WriteAllText(_customizationInfoJsonPath, JsonConvert.SerializeObject(Info));
                        }
                    }
                    catch (Exception err)
                    {
                        Log.Error(err, string.Format(Strings.serilog_komunikator_client_failed_request_customization_info, CurrentCustomizationId));
                        // After a failed request Info is null, so code that reads it after waiting
                        // must handle null.
                        Info = null;
                    }
                    finally
                    {
                        // Setting the event in finally keeps waiters from blocking until their
                        // timeout when the request throws.
                        _customizationLoaded.Set();
                    }
                });
            }
        }

        public static bool WaitForCurrentCustomizationInfo(int timeoutInSeconds)
        {
            Log.Debug(string.Format(Strings.serilog_wait_for_customization_load, timeoutInSeconds));
            // The timeout is converted to milliseconds, for example 10 becomes 10000. A value of 0
            // returns the current state at once, and the int product only fits for values up to
            // 2147483. A false result means loading is still in progress, and Info may still hold
            // an old value.
            bool loaded = _customizationLoaded.WaitOne(timeoutInSeconds * 1000);
            Log.Debug(loaded ? Strings.serilog_customization_load_success : Strings.serilog_customization_load_failed);
            return loaded;
        }

        public static Guid GetCustomizationGuid()
        {
            var guid = Guid.Empty;
            // The attribute is read from the current directory combined with
            // ContentsMacOSFolderName twice, so the result depends on the process's working
            // directory.
            var guidString = FileWrapper.ReadAttribute(Path.Combine(Environment.CurrentDirectory,Strings.ContentsMacOSFolderName, Strings.ContentsMacOSFolderName), _attributeName);
            if (!String.IsNullOrEmpty(guidString))
            {
                // Only a null or empty attribute yields Guid.Empty. A string that is not a valid
                // GUID makes the Guid constructor throw FormatException.
                guid = new Guid(guidString);
            }
            return guid;
        }
           

        /// <summary>
        /// Copies a loaded customization into Product, ArgbColor, SharerCredentials and
        /// GlobalSettings, downloading the logo once and caching it locally.
        /// </summary>
        internal static void ApplyCustomization(CustomizationInfo customizationInfo)
        {
            #region Image Inject
            if (!string.IsNullOrEmpty(customizationInfo?.LogoUrl))
            {
                NSImage logo = null;
                // The local copy is named after the last segment of the logo URL, so the file is
                // downloaded only once per file name.
                var localFilePath = Path.Combine(Strings.CustomizationsPath, Path.GetFileName(customizationInfo.LogoUrl));
                if (!File.Exists(localFilePath))
                {
                    // Blocks the calling thread until the download ends. Setting TLS 1.2 changes
                    // the protocol setting for the whole process.
                    byte[] byteArray = Task.Run(async () =>
                    {
                        ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                        return await UserClient.GetCustomizedLogo(customizationInfo.LogoUrl);
                    }).Result;
                    if (byteArray != null)
                    {
                        // A null download writes no file, so no logo is loaded and Product keeps
                        // its current logo.
                        File.WriteAllBytes(localFilePath, byteArray);
                    }
                }                

                if (File.Exists(localFilePath))
                {
                    logo = new NSImage(localFilePath);
                }

                if (logo != null)
                {
                    Product.Logo = logo;
                    Product.LogoPath = localFilePath;
                }
            }
            #endregion

            // Empty fields fall back: the name to the default product name, the subtitle to the
            // empty string and the buy-now link to its current value. The color changes only when
            // IsColorConfigured is set, with each channel cast to byte and alpha fixed at 255.
            Product.Name = !string.IsNullOrEmpty(customizationInfo.Name) ? customizationInfo.Name : Strings.Common_Client_Product_Name;
            ArgbColor.MainColor = customizationInfo.IsColorConfigured ? new ArgbColor(255, (byte)customizationInfo.ColorR, (byte)customizationInfo.ColorG, (byte)customizationInfo.ColorB) : ArgbColor.MainColor;
            Product.Subtitle = !string.IsNullOrEmpty(customizationInfo.Subtitle)
                    ? customizationInfo.Subtitle
                    : Strings.empty;
            Product.UrlBuyNow = !String.IsNullOrEmpty(customizationInfo.BuyNowLink)
                ? customizationInfo.BuyNowLink
                : Product.UrlBuyNow;
            // The password length is only ever raised above the default, never lowered.
            if (customizationInfo != null && customizationInfo.PasswordLength > CustomizationInfo.DefaultPasswordLength)
            {
                SharerCredentials.PasswordLength = customizationInfo.PasswordLength;
            }
            // For persistent passwords, the first run stores the current password in settings and
            // later runs restore the stored one, so the password stays the same across restarts.
            if (customizationInfo != null && customizationInfo.IsPasswordPersistent)
            {
                if (string.IsNullOrEmpty(GlobalSettings.SharerPassword))
                {
                    GlobalSettings.SharerPassword = SharerCredentials.MyPassword;
                }
                else
                {
                    SharerCredentials.MyPassword = GlobalSettings.SharerPassword;
                }
            }
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the backslashes added for quotes
        /// are not doubled again. For example, a"b\c becomes a\"b\\c. A null value returns null.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            return value?.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Runs the tar program named by _bin_tar to write a gzip archive (czf) to destPath. The -s
        /// '@^@./@' substitution puts ./ in front of each member path. Returns whether the archive
        /// exists afterwards.
        /// </summary>
        private static bool PackIntoTgz(string filepath, string destPath)
        {
            string fullPath = Path.GetFullPath(destPath);
            try
            {
                // The old archive is deleted first, so the final File.Exists check reflects this
                // run only.
                if (File.Exists(fullPath))
                {
                    File.Delete(fullPath);
                }


                // For a path ending in the bundle extension the archive member is the bundle's own
                // file name; otherwise it is the parent directory path.
                string name = Path.GetDirectoryName(filepath);
                if (filepath.EndsWith(Strings.AppBundleExtension))
                {
                    name = Path.GetFileName(filepath);
                }
                string workingDirectory = Path.GetFullPath(Path.Combine(filepath, Strings.ContentsMacOSFolderName));

                Process process = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = Strings._bin_tar,
                        Arguments = $"czf \"{EscapeArgument(fullPath)}\" -s '@^@./@' \"{EscapeArgument(name)}\"",
                        UseShellExecute = false,
                        WorkingDirectory = workingDirectory
                    }
                };
                process.Start();
                // The tar exit code is not read; success is judged only by whether the archive
                // file exists.
                process.WaitForExit();
            }
            catch (Exception ex)
            {
                Log.Error(ex, String.Format(Strings.err_tar_zip_path, filepath, destPath));
                return false;
            }
            return File.Exists(fullPath);

        }
        /// <summary>
        /// Copies a directory tree with the ditto program named by _usr_bin_ditto, after deleting
        /// any existing destination. A missing source returns false. Otherwise success means only
        /// that the process started and exited.
        /// </summary>
        private static bool CopyWithDitto(string filepath, string destPath)
        {
            try
            {
                if (!Directory.Exists(filepath))
                {
                    Log.Error(Strings.err_tmp_path_not_found_update_customization, filepath);
                    return false;
                }

                if (Directory.Exists(destPath))
                {
                    Directory.Delete(destPath, true);
                }

                Process process = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = Strings._usr_bin_ditto,
                        Arguments = $"\"{EscapeArgument(filepath)}\" \"{EscapeArgument(destPath)}\" ",
                        UseShellExecute = false
                    }
                };
                process.Start();
                process.WaitForExit();
            }
            catch (Exception ex)
            {
                Log.Error(ex, String.Format(Strings.err_unzip_path, filepath, destPath));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Blocks while the server creates the customization. Guid.Empty means it failed. The
        /// customization name becomes the bundle name in the package.
        /// </summary>
        public static bool GenerateCustomization(CreateCustomizationRequest createCustomizationRequest, string outTgzPath)
        {
            Guid customizationUID = Task.Run(async () =>
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                return await UserClient.CreateCustomization(createCustomizationRequest);
            }).Result;
            if (customizationUID == Guid.Empty)
            {
                return false;
            }

            return CreateCustomizedClient(customizationUID, createCustomizationRequest.CustomizationInfo.Name, outTgzPath);
        }

        /// <summary>
        /// Writes the attribute that GetCustomizationGuid reads, holding the GUID in its default
        /// hyphenated string form.
        /// </summary>
        public static bool SetCustomizationGuid(string filePath, Guid guid)
        {
            return FileWrapper.SetAttribute(filePath, _attributeName, guid.ToString());
        }

        /// <summary>
        /// Mounts the downloaded disk image, copies the app from the volume into ApplicationData
        /// under the new name, writes the id onto it and packs it into outTgzPath. The &amp;&amp;
        /// chain stops at the first failed step.
        /// </summary>
        public static bool CreateCustomizedClient(Guid customizedGuid, string appName, string outTgzPath)
        {
            string mountedDmgPath;
            if (!DownloadedDmg.ClientDmgMount(DownloadProgressViewController.DownloadedDmgFilePath, out mountedDmgPath))
            {
                Log.Error(Strings.error_generate_customization_cannot_mount_dmg);
                return false;
            }
            var destPath = Path.Combine(Strings.VolumesFolderPath, DownloadedDmg.VolumePath);
            // DoNotVerify returns the path even if the folder does not exist yet, which is why
            // CreateDirectory follows.
            var appContainerFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify);
            Directory.CreateDirectory(appContainerFolder);
            var customizedAppName = appName + Strings.AppBundleExtension;
            var destPathWithForlderName = Path.Combine(appContainerFolder, customizedAppName);
            bool success = DownloadedDmg.CopyFilesApp(destPath, destPathWithForlderName, out var error) && SetCustomizationGuid(destPathWithForlderName, customizedGuid) && PackIntoTgz(destPathWithForlderName, outTgzPath);
            // The temporary copy is removed whether or not packing succeeded.
            if (Directory.Exists(destPathWithForlderName))
                Directory.Delete(destPathWithForlderName, true);
            return success;
        }
    }
}
