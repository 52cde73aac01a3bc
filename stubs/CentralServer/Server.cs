// Stand-in for the maker's central web service: an in-memory HTTP/JSON service on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Formats.Tar;
using System.IO;
using System.IO.Compression;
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
    ///   PUT  /api/users/me                  (Authorization: Bearer token) {userName, displayName, password} -> {};
    ///                                       a {subscription: {key}} is refused: the licence server stand-in
    ///                                       activates no key
    ///   POST /api/auth/login                {email, password} -> {token}
    ///   POST /api/auth/logout               (Authorization: Bearer token) -> {}
    ///   POST /api/auth/reset-tokens         {email} -> {} (the token is "mailed": written to Log)
    ///   POST /api/auth/reset                {password, token} -> {}
    ///   GET  /api/version?current=X         -> {version, downloadUrl}
    ///   POST /api/customizations            {customizationInfo, logoContent, logoExtension} -> {id}
    ///   GET  /api/customizations/{id}       -> customizationInfo
    ///   GET  /api/files/{name}              -> file bytes (RemoteSupport-X.dmg: the client's disk image)
    ///   GET  /portal/{page}                 -> plain HTML page (POST too, for the error page)
    /// Portal pages shown in the program's web views (HTML; a signature is the lowercase hex
    /// HMAC-SHA256, under the installation's key, of the text named):
    ///   POST /Applications/RemotePlatform/Devices[{customizationId}]/...   form signature, guid, expires;
    ///        text "GET" + base URL + "/Applications/RemotePlatform/Devices" + guid + expires -> devices page
    ///   POST /Client/Login/...              form bearer (the signature), uid (guid), timestamp;
    ///        text "GET" + base URL + "/Client/Login" + uid + timestamp -> console page and session cookie
    ///   POST /Client/Logout                 (console session cookie) form timestamp -> logged-out page
    ///   GET  /Client/TwoFactor/Option       headers X-Signature, X-Guid, X-Timestamp;
    ///        text "GET" + URL + guid + timestamp -> two-factor option page
    ///   POST /Client/TwoFactor/Validation   form username, password -> code page
    /// A wrong or stale (over 5 minutes) signature, or an unknown installation, gets 401.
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
        private readonly Dictionary<Guid, string> _installations = new();
        private readonly HashSet<string> _consoleSessions = new();
        private string? _advertisedVersion;

        private const string ClientImagePrefix = "RemoteSupport-";
        private const string ClientImageExtension = ".dmg";
        private const string ClientAppName = "Remote Support.app";

        private sealed record Reply(int Status, string ContentType, byte[] Body, string? SetCookie = null);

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

        /// <summary>Makes an installation known: the guid and key that the program reads from its settings.</summary>
        public void AddInstallation(Guid guid, string key)
        {
            lock (_lock)
                _installations[guid] = key;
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
                    ("GET" or "POST", ["portal", var page]) => Page(page),
                    ("POST", ["Applications", "RemotePlatform", var devices, ..]) when devices.StartsWith("Devices") => DevicesPage(request, devices["Devices".Length..]),
                    ("POST", ["Client", "Login", ..]) => ConsoleLogin(request),
                    ("POST", ["Client", "Logout"]) => ConsoleLogout(request.Cookies["console"]?.Value),
                    ("GET", ["Client", "TwoFactor", "Option"]) => TwoFactorOption(request),
                    ("POST", ["Client", "TwoFactor", "Validation"]) => TwoFactorValidation(ReadForm(request)),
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
                if (reply.SetCookie != null)
                    context.Response.AppendHeader("Set-Cookie", reply.SetCookie);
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
                // A subscription key goes to the licence server, whose stand-in refuses every key.
                if (!string.IsNullOrEmpty((string?)(body["subscription"] as JObject)?["key"]))
                    return Error(403, "LicenceRefused", "The licence server did not activate the key.");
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
            return Json(new { version, downloadUrl = $"{BaseUrl}/api/files/{ClientImagePrefix}{version}{ClientImageExtension}" });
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
            {
                if (!_files.ContainsKey(name) && name.StartsWith(ClientImagePrefix) && name.EndsWith(ClientImageExtension))
                    _files[name] = ClientDiskImage(name[ClientImagePrefix.Length..^ClientImageExtension.Length]);
                return _files.TryGetValue(name, out var content)
                    ? new Reply(200, "application/octet-stream", content)
                    : Error(404, "NotFound", "Unknown file " + name);
            }
        }

        /// <summary>
        /// The client's disk image of a version, in the form the hdiutil stand-in mounts (a gzip
        /// tar archive): the application bundle with its version in Info.plist.
        /// </summary>
        private static byte[] ClientDiskImage(string version)
        {
            using var image = new MemoryStream();
            using (var gzip = new GZipStream(image, CompressionLevel.Fastest, leaveOpen: true))
            using (var tar = new TarWriter(gzip))
            {
                foreach (var (path, text) in new[]
                {
                    ($"{ClientAppName}/Contents/Info.plist", $"<plist><dict><key>CFBundleShortVersionString</key><string>{version}</string></dict></plist>"),
                    ($"{ClientAppName}/Contents/MacOS/RemoteSupport", "Remote Support " + version)
                })
                {
                    tar.WriteEntry(new PaxTarEntry(TarEntryType.RegularFile, path) { DataStream = new MemoryStream(Encoding.UTF8.GetBytes(text)) });
                }
            }
            return image.ToArray();
        }

        private static Reply Page(string page) => Html(page, string.Empty);

        /// <summary>The computers of this service, each with the connect button the program's script reads.</summary>
        private Reply DevicesPage(HttpListenerRequest request, string rest)
        {
            var form = ReadForm(request);
            string? guid = form["guid"], expires = form["expires"];
            if (!IsSigned("GET" + Authority(request) + "/Applications/RemotePlatform/Devices" + guid + expires, guid, form["signature"], expires))
                return Html("Signature refused", "The request is not signed by a known installation.", 401);
            string customizationId = Guid.TryParse(rest.Trim('/').Split('/')[0], out var id) ? id.ToString() : string.Empty;
            var items = new StringBuilder();
            int count;
            lock (_lock)
            {
                count = _computers.Count;
                foreach (var computer in _computers.Values)
                    items.Append($"<div class=\"remote-control-device-connection\"><span>{computer.RemoteSupportId}</span> <button class=\"remote-support-macintosh-button\" data-connectionkey=\"{computer.RemoteSupportId}\" data-customizationid=\"{customizationId}\">Connect</button></div>");
            }
            return Html($"Devices ({count})", $"<div class=\"card-body remote-support-macintosh-button-container\">{items}</div>");
        }

        /// <summary>Opens a console session for a signed login; its page posts settings as {key, value}.</summary>
        private Reply ConsoleLogin(HttpListenerRequest request)
        {
            var form = ReadForm(request);
            string? uid = form["uid"], timestamp = form["timestamp"];
            if (!IsSigned("GET" + Authority(request) + "/Client/Login" + uid + timestamp, uid, form["bearer"], timestamp))
                return Html("Signature refused", "The login is not signed by a known installation.", 401);
            string session = Guid.NewGuid().ToString("N");
            lock (_lock)
                _consoleSessions.Add(session);
            return Html("Administration console", "<button onclick=\"window.webkit.messageHandlers.RemoteSupportMacOSApplication.postMessage({key: 'AutoUpdate', value: 'false'})\">Turn off automatic updates</button>") with { SetCookie = $"console={session}; Path=/" };
        }

        private Reply ConsoleLogout(string? session)
        {
            lock (_lock)
                return session != null && _consoleSessions.Remove(session)
                    ? Html("Logged out", "The console session has ended.")
                    : Html("Not logged in", "There is no console session.", 401);
        }

        private Reply TwoFactorOption(HttpListenerRequest request)
        {
            string? guid = request.Headers["X-Guid"], timestamp = request.Headers["X-Timestamp"];
            if (!IsSigned("GET" + Authority(request) + request.Url!.PathAndQuery + guid + timestamp, guid, request.Headers["X-Signature"], timestamp))
                return Html("Signature refused", "The request is not signed by a known installation.", 401);
            return Html("Two-factor authentication", "<p>Protect your account with a code from your authenticator app.</p>");
        }

        /// <summary>For a known user name and password, the page where the code is typed; it hands {code, passwort} to the program.</summary>
        private Reply TwoFactorValidation(System.Collections.Specialized.NameValueCollection form)
        {
            lock (_lock)
                if (!_users.TryGetValue(form["username"] ?? string.Empty, out var user) || user.Password == null || user.Password != form["password"])
                    return Html("Wrong user name or password", "The user name or the password is wrong.", 401);
            return Html("Enter your code", "<input id=\"code\"> <button onclick=\"window.postMessage({code: document.getElementById('code').value, passwort: ''}, '*')\">Confirm</button>");
        }

        private bool IsSigned(string text, string? guid, string? signature, string? unixSeconds)
        {
            string? key;
            lock (_lock)
                key = Guid.TryParse(guid, out var id) ? _installations.GetValueOrDefault(id) : null;
            if (key == null || signature == null || !long.TryParse(unixSeconds, out var time) || Math.Abs(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - time) > 300)
                return false;
            string expected = Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(text)));
            return string.Equals(expected, signature, StringComparison.OrdinalIgnoreCase);
        }

        private static string Authority(HttpListenerRequest request) => request.Url!.GetLeftPart(UriPartial.Authority);

        private static Reply Html(string title, string body, int status = 200)
        {
            string encoded = WebUtility.HtmlEncode(title);
            return new Reply(status, "text/html; charset=utf-8", Encoding.UTF8.GetBytes($"<!DOCTYPE html><html><head><title>{encoded}</title></head><body><h1>{encoded}</h1>{body}</body></html>"));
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

        private static System.Collections.Specialized.NameValueCollection ReadForm(HttpListenerRequest request)
        {
            using var reader = new StreamReader(request.InputStream, request.ContentEncoding);
            return System.Web.HttpUtility.ParseQueryString(reader.ReadToEnd());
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
