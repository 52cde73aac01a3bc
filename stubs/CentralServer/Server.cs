// Stand-in for the maker's central web service: an in-memory HTTP/JSON service on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace CentralServer
{
    /// <summary>
    /// Answers the program's requests from memory. It never grants a licence on its own: a
    /// computer has no trial and a user no subscription until StartTrial / GiveSubscription set
    /// one. Routes (JSON in camelCase, errors as {type, title}):
    ///   POST /api/computers                 {fingerprint, screenWidth, screenHeight} -> computer
    ///   POST /api/users                     {email, password, displayName, subscriptionKey} -> {}
    ///   POST /api/users/check               {email, password} -> {} or why they can't sign in
    ///   GET  /api/users/me                  (Authorization: Bearer token) -> {userName, displayName, subscription}
    ///   PUT  /api/users/me                  (Authorization: Bearer token) {userName, displayName, password} -> {}
    ///   POST /api/auth/login                {email, password} -> {token}
    ///   POST /api/auth/logout               (Authorization: Bearer token) -> {}
    ///   POST /api/auth/reset-tokens         {email} -> {} (the token is "mailed": written to Log)
    ///   POST /api/auth/reset                {password, token} -> {}
    ///   GET  /api/version?current=X         -> {version, downloadUrl}
    ///   POST /api/customizations            {customizationInfo, logoContent, logoExtension} -> {id}
    ///   GET  /api/customizations/{id}       -> customizationInfo
    ///   GET  /api/files/{name}              -> file bytes
    ///   GET  /portal/{page}                 -> plain HTML page
    /// </summary>
    public sealed class Server : IDisposable
    {
        private static readonly JsonSerializerSettings JsonSettings = new() { ContractResolver = new CamelCasePropertyNamesContractResolver() };

        private readonly HttpListener _listener;
        private readonly object _lock = new();
        private readonly Dictionary<string, Computer> _computers = new();
        private readonly Dictionary<string, User> _users = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _sessions = new();
        private readonly Dictionary<string, string> _resetTokens = new();
        private readonly Dictionary<Guid, JObject> _customizations = new();
        private readonly Dictionary<string, byte[]> _files = new(StringComparer.OrdinalIgnoreCase);
        private string? _advertisedVersion;

        private sealed record Reply(int Status, string ContentType, byte[] Body);

        private Server(HttpListener listener, int port)
        {
            _listener = listener;
            BaseUrl = $"http://127.0.0.1:{port}";
            _ = Task.Run(AcceptLoopAsync);
        }

        public string BaseUrl { get; }

        /// <summary>Receives one line per request answered, when set.</summary>
        public Action<string>? Log { get; set; }

        /// <summary>Starts listening on 127.0.0.1 (and localhost); port 0 picks a free port.</summary>
        public static Server Start(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int chosen = port != 0 ? port : FreePort();
                var listener = new HttpListener();
                listener.Prefixes.Add($"http://127.0.0.1:{chosen}/");
                listener.Prefixes.Add($"http://localhost:{chosen}/");
                try
                {
                    listener.Start();
                    return new Server(listener, chosen);
                }
                catch (HttpListenerException) when (port == 0 && attempt < 5)
                {
                    listener.Close();
                }
            }
        }

        public void Stop()
        {
            if (_listener.IsListening)
                _listener.Stop();
            _listener.Close();
        }

        public void Dispose() => Stop();

        #region State set and read by tests
        /// <summary>Starts the trial of a computer given by remote-support ID or fingerprint.</summary>
        public void StartTrial(string fingerprintOrId, DateTime startedAt)
        {
            lock (_lock)
                (FindComputer(fingerprintOrId) ?? AddComputer(fingerprintOrId)).TrialStartedAt = startedAt.ToUniversalTime();
        }

        /// <summary>Gives a user (created when unknown) a subscription.</summary>
        public void GiveSubscription(string userName, string key, int users, DateTime expiration)
        {
            lock (_lock)
            {
                if (!_users.TryGetValue(userName, out var user))
                    _users[userName] = user = new User { UserName = userName };
                user.Subscription = new Subscription { Key = key, Users = users, Expiration = expiration.ToUniversalTime() };
            }
        }

        /// <summary>Sets the version the update check offers; by default it offers the caller's own.</summary>
        public void AdvertiseVersion(string version)
        {
            lock (_lock)
                _advertisedVersion = version;
        }

        /// <summary>Stores a customization and returns its new id; a logo becomes a file its LogoUrl points at.</summary>
        public Guid AddCustomization(object customizationInfo, byte[]? logo = null, string logoExtension = ".png")
        {
            JObject info = JObject.FromObject(customizationInfo, JsonSerializer.Create(JsonSettings));
            Guid id = Guid.NewGuid();
            lock (_lock)
            {
                if (logo != null)
                {
                    string name = id.ToString("N") + "." + logoExtension.TrimStart('.');
                    _files[name] = logo;
                    info["logoUrl"] = $"{BaseUrl}/api/files/{name}";
                }
                _customizations[id] = info;
            }
            return id;
        }

        /// <summary>Adds a user who can sign in with this password.</summary>
        public void AddUser(string userName, string password, string displayName = "")
        {
            lock (_lock)
                _users[userName] = new User { UserName = userName, Password = password, DisplayName = displayName };
        }

        public User? FindUser(string userName)
        {
            lock (_lock)
                return _users.GetValueOrDefault(userName);
        }

        public Computer? FindComputer(string fingerprintOrId)
        {
            lock (_lock)
                return _computers.Values.FirstOrDefault(c => c.RemoteSupportId == fingerprintOrId)
                    ?? _computers.GetValueOrDefault(fingerprintOrId);
        }
        #endregion

        private async Task AcceptLoopAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            Reply reply;
            try
            {
                string[] path = request.Url!.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
                reply = (request.HttpMethod, path) switch
                {
                    ("POST", ["api", "computers"]) => RegisterComputer(ReadBody(request)),
                    ("POST", ["api", "users"]) => Register(ReadBody(request)),
                    ("POST", ["api", "users", "check"]) => CheckUser(ReadBody(request)),
                    ("GET", ["api", "users", "me"]) => UserInfo(BearerToken(request)),
                    ("PUT", ["api", "users", "me"]) => ChangeUser(BearerToken(request), ReadBody(request)),
                    ("POST", ["api", "auth", "login"]) => Login(ReadBody(request)),
                    ("POST", ["api", "auth", "logout"]) => Logout(BearerToken(request)),
                    ("POST", ["api", "auth", "reset-tokens"]) => CreateResetToken(ReadBody(request)),
                    ("POST", ["api", "auth", "reset"]) => ResetPassword(ReadBody(request)),
                    ("GET", ["api", "version"]) => VersionInfo(request.QueryString["current"]),
                    ("POST", ["api", "customizations"]) => CreateCustomization(ReadBody(request)),
                    ("GET", ["api", "customizations", var id]) => ReadCustomization(id),
                    ("GET", ["api", "files", var name]) => ReadFile(name),
                    ("GET", ["portal", var page]) => Page(page),
                    _ => Error(404, "NotFound", $"No route for {request.HttpMethod} {request.Url.AbsolutePath}")
                };
            }
            catch (Exception e) when (e is JsonException or FormatException or ArgumentException)
            {
                reply = Error(400, "BadRequest", e.Message);
            }
            catch (Exception e)
            {
                reply = Error(500, "ServerError", e.Message);
            }
            Log?.Invoke($"{request.HttpMethod} {request.Url?.PathAndQuery} -> {reply.Status}");
            try
            {
                context.Response.StatusCode = reply.Status;
                context.Response.ContentType = reply.ContentType;
                context.Response.ContentLength64 = reply.Body.Length;
                context.Response.OutputStream.Write(reply.Body);
                context.Response.Close();
            }
            catch (HttpListenerException)
            {
            }
        }

        #region Routes
        private Reply RegisterComputer(JObject body)
        {
            string fingerprint = (string?)body["fingerprint"] ?? string.Empty;
            if (fingerprint.Length == 0)
                return Error(400, "BadRequest", "fingerprint is required");
            lock (_lock)
            {
                Computer computer = _computers.GetValueOrDefault(fingerprint) ?? AddComputer(fingerprint);
                computer.ScreenWidth = (int?)body["screenWidth"] ?? 0;
                computer.ScreenHeight = (int?)body["screenHeight"] ?? 0;
                return Json(computer);
            }
        }

        /// <summary>A token without a session gives the signed-out user: empty name, no subscription.</summary>
        private Reply UserInfo(string? token)
        {
            lock (_lock)
            {
                User? user = token != null && _sessions.TryGetValue(token, out var userName) ? _users.GetValueOrDefault(userName) : null;
                return Json(new { userName = user?.UserName ?? string.Empty, displayName = user?.DisplayName ?? string.Empty, subscription = user?.Subscription });
            }
        }

        /// <summary>A subscription key given at registration is never accepted.</summary>
        private Reply Register(JObject body)
        {
            string email = (string?)body["email"] ?? string.Empty;
            string password = (string?)body["password"] ?? string.Empty;
            if (!string.IsNullOrEmpty((string?)body["subscriptionKey"]))
                return Error(400, "InvalidCode", "The subscription key is not valid.");
            if (!email.Contains('@') || password.Length == 0)
                return Error(400, "BadRequest", "An e-mail address and a password are required.");
            lock (_lock)
            {
                if (_users.ContainsKey(email))
                    return Error(409, "EmailTaken", $"An account for {email} exists already.");
                _users[email] = new User { UserName = email, Password = password, DisplayName = (string?)body["displayName"] ?? string.Empty };
            }
            return Json(new { }, 201);
        }

        private Reply CheckUser(JObject body)
        {
            lock (_lock)
                return Refusal((string?)body["email"], (string?)body["password"]) ?? Json(new { });
        }

        private Reply Login(JObject body)
        {
            lock (_lock)
            {
                string? email = (string?)body["email"];
                if (Refusal(email, (string?)body["password"]) is Reply refusal)
                    return refusal;
                string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                _sessions[token] = _users[email!].UserName;
                return Json(new { token });
            }
        }

        /// <summary>Why these credentials can't sign in, or null when they can (under the lock).</summary>
        private Reply? Refusal(string? email, string? password)
        {
            if (email == null || !_users.TryGetValue(email, out var user))
                return Error(404, "UserNotFound", "There is no account with this e-mail address and password.");
            if (user.Password == null)
                return Error(403, "PasswordResetRequired", "The password of this account must be reset.");
            return user.Password == password ? null : Error(404, "UserNotFound", "There is no account with this e-mail address and password.");
        }

        /// <summary>Changes the signed-in user's e-mail and display name, and the password when one is given.</summary>
        private Reply ChangeUser(string? token, JObject body)
        {
            lock (_lock)
            {
                if (token == null || !_sessions.TryGetValue(token, out var userName))
                    return Error(401, "NotSignedIn", "Nobody is signed in.");
                User user = _users[userName];
                string email = (string?)body["userName"] ?? user.UserName;
                if (!email.Contains('@'))
                    return Error(400, "BadRequest", "An e-mail address is required.");
                if (!email.Equals(user.UserName, StringComparison.OrdinalIgnoreCase) && _users.ContainsKey(email))
                    return Error(409, "EmailTaken", $"An account for {email} exists already.");
                _users.Remove(user.UserName);
                foreach (var session in _sessions.Where(s => s.Value == userName).ToList())
                    _sessions[session.Key] = email;
                user.UserName = email;
                user.DisplayName = (string?)body["displayName"] ?? user.DisplayName;
                if (!string.IsNullOrEmpty((string?)body["password"]))
                    user.Password = (string?)body["password"];
                _users[email] = user;
            }
            return Json(new { });
        }

        private Reply CreateResetToken(JObject body)
        {
            string email = (string?)body["email"] ?? string.Empty;
            string token;
            lock (_lock)
            {
                if (!_users.TryGetValue(email, out var user))
                    return Error(404, "UserNotFound", "There is no account with this e-mail address.");
                token = Convert.ToHexString(RandomNumberGenerator.GetBytes(4));
                _resetTokens[token] = user.UserName;
            }
            Log?.Invoke($"Mail to {email}: your password reset token is {token}");
            return Json(new { });
        }

        /// <summary>A token sets the password once.</summary>
        private Reply ResetPassword(JObject body)
        {
            string token = (string?)body["token"] ?? string.Empty;
            string password = (string?)body["password"] ?? string.Empty;
            if (password.Length == 0)
                return Error(400, "BadRequest", "A password is required.");
            lock (_lock)
            {
                if (!_resetTokens.Remove(token, out var userName) || !_users.TryGetValue(userName, out var user))
                    return Error(400, "InvalidCode", "The reset token is not valid.");
                user.Password = password;
            }
            return Json(new { });
        }

        private Reply Logout(string? token)
        {
            lock (_lock)
                if (token != null)
                    _sessions.Remove(token);
            return Json(new { });
        }

        private Reply VersionInfo(string? current)
        {
            string? version;
            lock (_lock)
                version = _advertisedVersion ?? current;
            if (string.IsNullOrEmpty(version))
                return Error(400, "BadRequest", "current is required");
            return Json(new { version, downloadUrl = $"{BaseUrl}/api/files/RemoteSupport-{version}.dmg" });
        }

        private Reply CreateCustomization(JObject body)
        {
            if (body["customizationInfo"] is not JObject info)
                return Error(400, "BadRequest", "customizationInfo is required");
            string? logo = (string?)body["logoContent"];
            byte[]? logoBytes = string.IsNullOrEmpty(logo) ? null : Convert.FromBase64String(logo);
            return Json(new { id = AddCustomization(info, logoBytes, (string?)body["logoExtension"] ?? ".png") });
        }

        private Reply ReadCustomization(string id)
        {
            lock (_lock)
                return Guid.TryParse(id, out var guid) && _customizations.TryGetValue(guid, out var info)
                    ? Json(info)
                    : Error(404, "NotFound", "Unknown customization " + id);
        }

        private Reply ReadFile(string name)
        {
            lock (_lock)
                return _files.TryGetValue(name, out var content)
                    ? new Reply(200, "application/octet-stream", content)
                    : Error(404, "NotFound", "Unknown file " + name);
        }

        private static Reply Page(string page)
        {
            string title = WebUtility.HtmlEncode(page);
            return new Reply(200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes($"<!DOCTYPE html><html><head><title>{title}</title></head><body><h1>{title}</h1></body></html>"));
        }
        #endregion

        /// <summary>
        /// Adds a computer with a new 9-digit remote-support ID derived from its fingerprint (the
        /// next free number when taken), so a fingerprint keeps its ID across restarts.
        /// </summary>
        private Computer AddComputer(string fingerprint)
        {
            ulong hash = BitConverter.ToUInt64(SHA256.HashData(Encoding.UTF8.GetBytes(fingerprint)), 0);
            long number = 100_000_000 + (long)(hash % 900_000_000UL);
            while (_computers.Values.Any(c => c.RemoteSupportId == number.ToString()))
                number = number == 999_999_999 ? 100_000_000 : number + 1;
            var computer = new Computer { Fingerprint = fingerprint, RemoteSupportId = number.ToString() };
            _computers[fingerprint] = computer;
            return computer;
        }

        private static JObject ReadBody(HttpListenerRequest request)
        {
            using var reader = new StreamReader(request.InputStream, request.ContentEncoding);
            string text = reader.ReadToEnd();
            return text.Length == 0 ? new JObject() : JObject.Parse(text);
        }

        private static string? BearerToken(HttpListenerRequest request)
        {
            string? header = request.Headers["Authorization"];
            return header != null && header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header[7..].Trim() : null;
        }

        private static Reply Json(object value, int status = 200) =>
            new(status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, JsonSettings)));

        private static Reply Error(int status, string type, string title) => Json(new { type, title }, status);

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
