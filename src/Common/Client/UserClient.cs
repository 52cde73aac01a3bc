using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CentralizedAPI.Requests;
using CentralizedAPI.Responses;
using Common.Client.Helpers;
using Common.Client.Models;
using Common.Client.Settings;
using Foundation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Serilog;

namespace Common.Client
{
    /// <summary>
    /// Talks to the central service at GlobalSettings.ApiBaseUrl: registers this computer (which
    /// gives its remote-support ID), signs users in and out and changes their accounts, keeps the
    /// signed-in user's information, and reads versions and customizations.
    /// </summary>
    public static class UserClient
    {
        private const int DefaultWaitSeconds = 15;
        private static readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private static readonly JsonSerializerSettings _jsonSettings = new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() };
        private static readonly ManualResetEvent _userInfoLoaded = new ManualResetEvent(false);
        private static readonly ManualResetEvent _computerInfoLoaded = new ManualResetEvent(false);
        /// <summary>Session of the signed-in user, sent as a bearer token; null when signed out.</summary>
        private static string _sessionToken;

        public static ClientUserInfoResponse userInfo { get; private set; }
        /// <summary>True while a user is signed in on this client.</summary>
        public static bool IsLoggedIn => !string.IsNullOrEmpty(_sessionToken);
        public static ClientComputerInfoResponse currentComputerInfo { get; private set; }

        /// <summary>Whether the signed-in user's subscription, which the administration console is part of, is running.</summary>
        public static bool HasAccessToAdministrationConsole => userInfo?.Subscription != null && userInfo.Subscription.Expiration > DateTime.UtcNow;

        /// <summary>Raised, on a background thread, when a refresh brings different user information.</summary>
        public static event Action OnUserStatusChanged;

        /// <summary>
        /// Starts registering this computer and fetching the user information in the background;
        /// WaitForCurrentComputerInfo and WaitForUserInfo wait for these results.
        /// </summary>
        public static void InitializeComputerAndUserInfo(string fingerprint, int screenWidth, int screenHeight)
        {
            _computerInfoLoaded.Reset();
            _userInfoLoaded.Reset();
            Task.Run(() => RegisterComputerAsync(fingerprint, screenWidth, screenHeight));
            Task.Run(RefreshUserInfoAsync);
        }

        /// <summary>False when the user information could not be fetched within the timeout.</summary>
        public static bool WaitForUserInfo(int timeoutInSeconds = DefaultWaitSeconds)
        {
            return _userInfoLoaded.WaitOne(timeoutInSeconds * 1000) && userInfo != null;
        }

        /// <summary>False when this computer could not be registered within the timeout.</summary>
        public static bool WaitForCurrentComputerInfo(int timeoutInSeconds = DefaultWaitSeconds)
        {
            return _computerInfoLoaded.WaitOne(timeoutInSeconds * 1000) && currentComputerInfo != null;
        }

        public static async Task RefreshUserInfoAsync()
        {
            string previous = JsonConvert.SerializeObject(userInfo);
            try
            {
                userInfo = await SendAsync<ClientUserInfoResponse>(HttpMethod.Get, "/api/users/me", null);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to get the user information");
            }
            finally
            {
                _userInfoLoaded.Set();
            }
            if (JsonConvert.SerializeObject(userInfo) != previous)
            {
                OnUserStatusChanged?.Invoke();
            }
        }

        /// <summary>
        /// Signs the user in; false when the service refuses the e-mail and password (the reason
        /// comes from GetUserExistsResponseAsync) or cannot be reached.
        /// </summary>
        public static async Task<bool> UserLoginAsync(string email, string password)
        {
            try
            {
                var session = await SendAsync<JObject>(HttpMethod.Post, "/api/auth/login", new { email, password });
                _sessionToken = (string)session?["token"];
            }
            catch (Exception e)
            {
                Log.Warning("Log in of {Email} failed: {Message}", email, e.Message);
                _sessionToken = null;
            }
            return !string.IsNullOrEmpty(_sessionToken);
        }

        /// <summary>Why these credentials can't sign in, or null when they can.</summary>
        public static Task<ExceptionResponse> GetUserExistsResponseAsync(string email, string password)
        {
            return SendForErrorAsync(HttpMethod.Post, "/api/users/check", new { email, password });
        }

        /// <summary>Creates an account without signing in; null on success.</summary>
        public static Task<ExceptionResponse> RegisterAsync(string email, string password, string displayName, string subscriptionKey)
        {
            return SendForErrorAsync(HttpMethod.Post, "/api/users", new { email, password, displayName, subscriptionKey });
        }

        /// <summary>
        /// Changes the signed-in user's e-mail (UserName), display name and, when not empty,
        /// password.
        /// </summary>
        public static async Task<bool> ChangeUserInfoAsync(ClientUserInfoResponse userInfo)
        {
            return await SendForErrorAsync(HttpMethod.Put, "/api/users/me", userInfo) == null;
        }

        /// <summary>Has the service send a reset token to the address; null on success.</summary>
        public static Task<ExceptionResponse> CreateResetPasswordToken(string email)
        {
            return SendForErrorAsync(HttpMethod.Post, "/api/auth/reset-tokens", new { email });
        }

        /// <summary>Sets the password of the account the token was sent for; null on success.</summary>
        public static Task<ExceptionResponse> ResetPassword(string newPassword, string token)
        {
            return SendForErrorAsync(HttpMethod.Post, "/api/auth/reset", new { password = newPassword, token });
        }

        /// <summary>
        /// Ends the session of the signed-in user; the user information is unchanged until the
        /// next RefreshUserInfoAsync.
        /// </summary>
        public static async Task LogoutAsync()
        {
            if (string.IsNullOrEmpty(_sessionToken))
                return;
            try
            {
                await SendAsync<JObject>(HttpMethod.Post, "/api/auth/logout", null);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to log out from the service");
            }
            _sessionToken = null;
        }

        /// <summary>
        /// The relay where the computer with that remote-support ID waits for viewers. Throws,
        /// with the service's error as its message, when the service knows no such computer.
        /// </summary>
        public static async Task<ClientComputerRelayResponse> GetComputerRelayAsync(string remoteSupportId)
        {
            using var request = CreateRequest(HttpMethod.Get, "/api/computers/" + Uri.EscapeDataString(remoteSupportId) + "/relay", null);
            using var response = await _httpClient.SendAsync(request);
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException((string)JObject.Parse(content)["title"], null, response.StatusCode);
            }
            return JsonConvert.DeserializeObject<ClientComputerRelayResponse>(content);
        }

        /// <summary>Null when the customization is unknown to the service.</summary>
        public static Task<CustomizationInfo> GetCustomizationInfos(Guid customizationId)
        {
            return SendAsync<CustomizationInfo>(HttpMethod.Get, $"/api/customizations/{customizationId}", null);
        }

        /// <summary>Null when the logo cannot be downloaded. A relative URL is taken from the service.</summary>
        public static Task<byte[]> GetCustomizedLogo(string logoUrl) => DownloadAsync(logoUrl);

        /// <summary>Null when the file cannot be downloaded. A relative URL is taken from the service.</summary>
        internal static async Task<byte[]> DownloadAsync(string url)
        {
            try
            {
                return await _httpClient.GetByteArrayAsync(new Uri(new Uri(GlobalSettings.ApiBaseUrl), url));
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to download {Url}", url);
                return null;
            }
        }

        /// <summary>The new customization's id, or Guid.Empty when the service refused it.</summary>
        public static async Task<Guid> CreateCustomization(CreateCustomizationRequest request)
        {
            try
            {
                var created = await SendAsync<JObject>(HttpMethod.Post, "/api/customizations", request);
                return (Guid?)created?["id"] ?? Guid.Empty;
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to create the customization");
                return Guid.Empty;
            }
        }

        /// <summary>The version the service offers to a client at currentVersion, and its disk image's URL; null when unreachable.</summary>
        internal static async Task<JObject> GetVersionInfoAsync(string currentVersion)
        {
            try
            {
                return await SendAsync<JObject>(HttpMethod.Get, "/api/version?current=" + Uri.EscapeDataString(currentVersion), null);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to get the version information");
                return null;
            }
        }

        /// <summary>
        /// Registers this computer and publishes its remote-support ID through SharerCredentials
        /// and the "MyRSIdChanged" notification. The wait is released before the notification, so
        /// an observer may wait on the main thread.
        /// </summary>
        private static async Task RegisterComputerAsync(string fingerprint, int screenWidth, int screenHeight)
        {
            ClientComputerInfoResponse computer = null;
            try
            {
                computer = await SendAsync<ClientComputerInfoResponse>(HttpMethod.Post, "/api/computers", new { fingerprint, screenWidth, screenHeight });
                if (computer != null)
                {
                    currentComputerInfo = computer;
                    SharerCredentials.MyRemoteSupportId = computer.RemoteSupportId;
                    Log.Information("This computer's remote-support ID is {RemoteSupportId}", computer.RemoteSupportId);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to register this computer with the service");
            }
            finally
            {
                _computerInfoLoaded.Set();
            }
            if (computer != null)
            {
                NSNotificationCenter.DefaultCenter.PostNotificationName(new NSString("MyRSIdChanged"), null);
            }
        }

        /// <summary>
        /// A request to url signed with this installation's key: X-Signature holds the HMAC-SHA256
        /// of the method, the url, the installation's guid and the time (Unix seconds), joined
        /// with no separators; X-Guid and X-Timestamp hold the guid and the time. A body is sent
        /// as JSON.
        /// </summary>
        public static HttpRequestMessage CreateSignedMessage(HttpMethod method, string url, object body)
        {
            string guid = GlobalSettings.SignatureGuid.ToString();
            string timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            var request = new HttpRequestMessage(method, url);
            request.Headers.Add("X-Signature", SignatureHelper.ComputeHmacSha256(method.Method + url + guid + timestamp, GlobalSettings.SignatureKey));
            request.Headers.Add("X-Guid", guid);
            request.Headers.Add("X-Timestamp", timestamp);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body, _jsonSettings), Encoding.UTF8, "application/json");
            return request;
        }

        /// <summary>
        /// Sends a JSON request and returns the service's error, or null on success. When the
        /// service can't be reached the error's type is "ServiceUnavailable".
        /// </summary>
        private static async Task<ExceptionResponse> SendForErrorAsync(HttpMethod method, string path, object body)
        {
            try
            {
                using var request = CreateRequest(method, path, body);
                using var response = await _httpClient.SendAsync(request);
                if (response.IsSuccessStatusCode)
                    return null;
                return JsonConvert.DeserializeObject<ExceptionResponse>(await response.Content.ReadAsStringAsync())
                    ?? new ExceptionResponse { type = response.StatusCode.ToString(), title = response.ReasonPhrase };
            }
            catch (Exception e)
            {
                Log.Error(e, "Request {Path} failed", path);
                return new ExceptionResponse { type = "ServiceUnavailable", title = e.Message };
            }
        }

        /// <summary>
        /// Sends a JSON request (camelCase) with the session token; 404 gives default, any other
        /// failure status throws.
        /// </summary>
        private static async Task<T> SendAsync<T>(HttpMethod method, string path, object body)
        {
            using var request = CreateRequest(method, path, body);
            using var response = await _httpClient.SendAsync(request);
            if (response.StatusCode == HttpStatusCode.NotFound)
                return default;
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        private static HttpRequestMessage CreateRequest(HttpMethod method, string path, object body)
        {
            var request = new HttpRequestMessage(method, GlobalSettings.ApiBaseUrl.TrimEnd('/') + path);
            if (!string.IsNullOrEmpty(_sessionToken))
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _sessionToken);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body, _jsonSettings), Encoding.UTF8, "application/json");
            return request;
        }
    }
}
