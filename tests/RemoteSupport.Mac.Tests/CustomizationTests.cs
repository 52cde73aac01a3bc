using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using AppKit;
using Common.Client.Helpers;
using Common.Wrappers.File;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RemoteSupport.Mac.Tests
{
    public class CustomizationTests : IDisposable
    {
        const string CustomizationIdAttribute = "user.RemoteSupport.CustomizationId";

        readonly CentralServer.Server server = CentralServer.Server.Start();
        readonly string folder = Directory.CreateTempSubdirectory("rs-custom").FullName;

        /// <summary>A version of this class's own, so that the disk image the generation mounts gets a volume of its own.</summary>
        readonly string version = "98." + Environment.ProcessId % 1000 + "." + Random.Shared.Next(1000, 10000);

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
            foreach (var volume in Directory.Exists("/Volumes") ? Directory.GetDirectories("/Volumes", "RemoteSupport-" + version + "*") : new string[0])
                Directory.Delete(volume, true);
        }

        /// <summary>The stand-ins of the macOS tools (hdiutil, tar) in stubs/HostTools.</summary>
        internal static void WithHostTools(ProcessStartInfo start)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "HostTools")))
                dir = dir.Parent;
            start.Environment["RS_HOST_TOOLS"] = Path.Combine(dir.FullName, "stubs", "HostTools");
        }

        /// <summary>
        /// Types the commands, then waits until the output holds one of the texts before it types
        /// quit: the generation ends on its own after the download.
        /// </summary>
        string RunUntil(string commands, Action<ProcessStartInfo> setUp, params string[] texts)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "RemoteSupport.Mac.dll"));
            start.Environment["RS_API_BASEURL"] = server.BaseUrl;
            start.Environment["HOME"] = Directory.CreateTempSubdirectory("rs-home").FullName;
            setUp?.Invoke(start);
            var output = new StringBuilder();
            using var process = Process.Start(start);
            process.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            process.StandardInput.Write(commands);
            process.StandardInput.Flush();
            for (int i = 0; i < 600 && !texts.Any(t => { lock (output) return output.ToString().Contains(t); }); i++)
                Thread.Sleep(100);
            process.StandardInput.Write("quit\n");
            process.StandardInput.Close();
            if (!process.WaitForExit(60000))
                process.Kill(true);
            process.WaitForExit();
            return output.ToString();
        }

        [Fact]
        public void EditsReachThePreviewAtOnceAndTheModeSwitchesIt()
        {
            var logo = Path.Combine(folder, "acme-logo.png");
            File.WriteAllBytes(logo, new byte[] { 1 });

            var output = ProgramRun.Start(server, $"tab Advanced\ntab Customization\nset ProductNameTextField Acme\nset SubtitleTextField Your IT\nset ColorWell #102030\nset LogoPathControlWidget {logo}\nset CharactersStepper 9\nwindows\nclick LiteModeRadioButton\n");

            var preview = output.Substring(output.LastIndexOf("== window \"Remote Support ${RS_REMOTE_SUPPORT_ID} - Acme\""));
            Assert.Matches("LogoImageView +image +image acme-logo", preview);
            Assert.Matches("loginButton +button +\"Log in\" tint rgba\\(16,32,48,1\\)", preview);
            Assert.Matches("SubtitleLabel +label +\"Your IT\"", preview);
            Assert.Matches("MyPasswordTextField +label +\"\\w{9}\"", preview);
            Assert.Contains("[window closed] Remote Support ${RS_REMOTE_SUPPORT_ID} - Acme", preview);
            Assert.Contains("(LiteMainWindow)", preview);
            Assert.Matches("LogoImageView +image +image Logo\n", output);
        }

        [Fact]
        public void PageAppearingWhileNoWindowIsKeyPutsThePreviewBesideItsOwnWindow()
        {
            Environment.SetEnvironmentVariable("RS_API_BASEURL", server.BaseUrl);
            NSApplication.Init();
            var main = (NSWindowController)NSStoryboard.FromName("Main", null).InstantiateControllerWithIdentifier("SharerWindowController");
            main.ShowWindow(null);
            StandIn.Execute("tab Advanced");
            StandIn.Execute("tab Customization");
            var page = (CustomizationViewController)((NSButton)StandIn.Find("GenerateClientButton")).Target;
            // The application is not active: none of its windows is key.
            while (NSApplication.SharedApplication.KeyWindow is NSWindow shown)
                shown.Close();

            page.ViewDidAppear();

            var preview = NSApplication.SharedApplication.KeyWindow;
            Assert.NotSame(main.Window, preview);
            Assert.Equal(main.Window.Frame.Right + 10, preview.Frame.X);
        }

        [Fact]
        public void AdvancedPasswordDialogKeepsItsRulesAndSaveHandsTheChoicesOn()
        {
            var output = ProgramRun.Start(server, "tab Advanced\ntab Customization\nclick AdvancedPasswordButton\nclick CheckboxCanContainUppercase\nclick CheckboxCanContainNumbers\n"
                + "click CheckboxMustContainSpecialChars\nclick CheckboxCanContainSpecialChars\nclick CheckboxPasswordPersistent\nclick ButtonSaveAdvancedPassword\nwindows\n");

            var steps = output.Split("== window \"Password\"");
            // The last allowed kind stays checked, and the preview holds numbers only.
            Assert.Matches("CheckboxCanContainNumbers +button +\"Numbers\" on", steps[4]);
            Assert.Matches("LabelPreviewContent +label +\"\\d{6}\"", steps[4]);
            // Must contain checks can contain; unchecking can contain clears must contain.
            Assert.Matches("CheckboxCanContainSpecialChars +button +\"Special characters\" on", steps[5]);
            Assert.DoesNotMatch("CheckboxMustContainSpecialChars[^\\n]* on", steps[6]);
            Assert.Contains("[window closed] Password", output);
            Assert.Matches("PersistentCheck +button +\"Keep the same password\" on", steps.Last());
        }

        [Fact]
        public void AdvancedPasswordDialogOpensWithItsDefaultsWhenTheSavedChoicesAreNull()
        {
            var config = Path.Combine(folder, "config");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(config, "RemoteSupport", "CustomClient")).FullName, "customization-infos.json"), "null");

            var output = ProgramRun.Start(server, "tab Advanced\ntab Customization\nclick AdvancedPasswordButton\n", start => start.Environment["XDG_CONFIG_HOME"] = config);

            Assert.Contains("== window \"Password\"", output);
            var dialog = output.Substring(output.LastIndexOf("== window \"Password\""));
            Assert.Matches("CheckboxCanContainLowercase +button +\"Lowercase\"\n", dialog);
            Assert.Matches("CheckboxCanContainNumbers +button +\"Numbers\" on", dialog);
            Assert.Matches("LabelPreviewContent +label +\"\\w{6}\"", dialog);
        }

        [Fact]
        public void PasswordHoldsOnlyAllowedKindsAndEachRequiredOne()
        {
            for (int i = 0; i < 20; i++)
            {
                var password = Password.Generate(4, true, false, true, true, true, false, true, true);

                Assert.Equal(4, password.Length);
                Assert.Contains(password, char.IsLower);
                Assert.Contains(password, char.IsDigit);
                Assert.Contains(password, c => !char.IsLetterOrDigit(c));
                Assert.DoesNotContain(password, char.IsUpper);
            }
        }

        [Fact]
        public void GenerateWritesTheBrandedClientWithTheIdTheServiceGave()
        {
            server.AdvertiseVersion(version);
            var output = RunUntil($"tab Advanced\ntab Customization\nset ProductNameTextField Acme\nclick AdvancedPasswordButton\nclick CheckboxMustContainSpecialChars\nclick ButtonSaveAdvancedPassword\nclick GenerateClientButton\n{folder}\n",
                start => { WithHostTools(start); start.ArgumentList.Add("--update-checked"); start.Environment["TMPDIR"] = folder; }, "[open file]", "[alert]");

            var archive = Path.Combine(folder, "Acme.tgz");
            Assert.Contains("[open file] " + archive, output);
            var unpacked = Directory.CreateDirectory(Path.Combine(folder, "unpacked")).FullName;
            Process.Start("/bin/tar", new[] { "--xattrs", "--xattrs-include=user.*", "-xzf", archive, "-C", unpacked }).WaitForExit();
            var id = FileWrapper.ReadAttribute(Path.Combine(unpacked, "Acme.app"), CustomizationIdAttribute);
            using var http = new HttpClient();
            var info = JObject.Parse(http.GetStringAsync($"{server.BaseUrl}/api/customizations/{id}").Result);
            Assert.Equal("Acme", (string)info["name"]);
            Assert.True((bool)info["passwordMustContainAtLeast"]["specialChars"]);
        }

        [Fact]
        public void GenerateShowsTheErrorWhenTheClientCannotBeBuilt()
        {
            var requests = new System.Collections.Generic.List<string>();
            server.Log = line => { lock (requests) requests.Add(line); };
            // Without the hdiutil stand-in the client's disk image can't be mounted.
            var output = RunUntil($"tab Advanced\ntab Customization\nclick GenerateClientButton\n{folder}\n", null, "[open file]", "[alert]");

            // The download window fetched the disk image from the service; the alert is the page's answer to its end.
            lock (requests)
                Assert.Contains(requests, line => line.StartsWith("GET /api/files/RemoteSupport-") && line.EndsWith(".dmg -> 200"));

            Assert.Contains("[alert] Please switch the language to English and try again.", output);
            Assert.Contains("The branded client could not be created.", output);
            Assert.DoesNotContain("[open file]", output);
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void StartWithACustomizationIdAppliesIt()
        {
            var id = server.AddCustomization(new { name = "Acme Help", subtitle = "Your IT", colorR = 16, colorG = 32, colorB = 48, isColorConfigured = true,
                buyNowLink = server.BaseUrl + "/portal/acme", passwordLength = 9, fullMode = false }, new byte[] { 1 });

            var output = StartInBundle(id, "click BuyNowButton\ntab Advanced\ntab Customization\nwindows\n");

            Assert.Contains("== window \"Acme Help\" (MainWindow)", output);
            Assert.Matches($"LogoImageView +image +image {id:N}", output);
            Assert.Matches("BuyNowButton +button +\"Buy Now!\" tint rgba\\(16,32,48,1\\)", output);
            Assert.Contains($"[open url] {server.BaseUrl}/portal/acme", output);
            Assert.Matches("SubtitleTextField +field +\"Your IT\"", output);
            Assert.Matches("PasswordCharactersNumberTextField +label +\"9\"", output);
        }

        [Fact]
        public void StartWithAnUnknownCustomizationIdKeepsTheProduct()
        {
            var output = StartInBundle(Guid.NewGuid(), "");

            Assert.Contains("== window \"Remote Support\" (MainWindow)", output);
            Assert.Matches("LogoImageView +image +image Logo\n", output);
        }

        /// <summary>Runs the program from inside an application bundle that carries the customization id.</summary>
        string StartInBundle(Guid id, string commands)
        {
            var bundle = Path.Combine(folder, "Acme Help.app");
            var macOS = Directory.CreateDirectory(Path.Combine(bundle, "Contents", "MacOS")).FullName;
            Assert.True(FileWrapper.SetAttribute(bundle, CustomizationIdAttribute, id.ToString()));
            return ProgramRun.Start(server, commands, start => start.WorkingDirectory = macOS);
        }
    }
}
