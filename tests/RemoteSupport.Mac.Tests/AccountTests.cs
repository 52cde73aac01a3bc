using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using AppKit;
using Foundation;
using Xunit;

namespace RemoteSupport.Mac.Tests
{
    public class AccountTests : IDisposable
    {
        readonly CentralServer.Server server = CentralServer.Server.Start();
        readonly ConcurrentQueue<string> requests = new ConcurrentQueue<string>();

        public AccountTests() => server.Log = requests.Enqueue;

        public void Dispose() => server.Dispose();

        const string LoggedIn = "registerButton +button +\"ann@example.com\"";
        const string LoggedOut = "loginButton +button +\"Log in\"";

        /// <summary>Opens the account page of the main window with the top bar's log-in button, and types e-mail and password.</summary>
        Session LogInPage(string email, string password)
        {
            var session = new Session(server);
            session.Send("click loginButton");
            session.Send("set EmailTextField " + email);
            session.Send("set PasswordTextField " + password);
            return session;
        }

        [Fact]
        public void LogInFillsTheUserShowsTheSessionsTabAndTheUserInTheTopBar()
        {
            server.AddUser("ann@example.com", "secret1");
            using var session = LogInPage("ann@example.com", "secret1");
            session.Send("click LogInButton");

            var window = session.Poll(LoggedIn);
            Assert.Matches(@"tabs +\[Sessions: Sessions\]", window);
            Assert.DoesNotMatch(LoggedOut, window);
        }

        [Fact]
        public void LogInRefusesEmptyFieldsAndOffersForgotPasswordForAWrongPassword()
        {
            server.AddUser("ann@example.com", "secret1");
            using var session = LogInPage("ann@example.com", "");
            session.Send("click LogInButton");
            Assert.Contains("Please enter your password.", session.Alert("Error", "OK"));
            session.Send("1");
            Assert.DoesNotContain(requests, r => r.Contains("/api/auth/login"));

            session.Send("set PasswordTextField wrong");
            session.Send("click LogInButton");
            session.Alert("Log in failed", "Forgot password?");
            session.Send("2");
            session.Poll(@"\[ForgotPassword: Forgot password\]");
        }

        [Fact]
        public void LogInOfAnAccountWhosePasswordMustBeResetOffersRegistration()
        {
            server.GiveSubscription("ann@example.com", "KEY", 1, DateTime.UtcNow.AddDays(30));
            using var session = LogInPage("ann@example.com", "secret1");
            session.Send("click LogInButton");
            Assert.Contains("must be changed", session.Alert("Error", "Register"));
            session.Send("2");
            session.Poll(@"\[Register: Register\]");
        }

        /// <summary>Opens the registration page from the log-in page and fills it.</summary>
        Session RegisterPage(string email, string password, string displayName)
        {
            var session = LogInPage(email, password);
            session.Send("click RegisterHereButton");
            session.Send("set EmailTextField " + email);
            session.Send("set PasswordTextField " + password);
            session.Send("set DisplayNameTextField " + displayName);
            return session;
        }

        [Fact]
        public void RegisterCreatesTheAccountAndSignsIn()
        {
            using var session = RegisterPage("ann@example.com", "secret1", "Ann");
            session.Send("click RegisterButton");

            Assert.Matches(@"tabs +\[Sessions: Sessions\]", session.Poll(LoggedIn));
            Assert.Equal("Ann", server.FindUser("ann@example.com").DisplayName);
        }

        [Fact]
        public void RegisterRefusesAnInvalidAddressAndShowsTheServicesRefusals()
        {
            server.AddUser("ann@example.com", "old");
            using var session = RegisterPage("ann@example", "secret1", "Ann");
            session.Send("click RegisterButton");
            Assert.Contains("Please enter a valid e-mail address.", session.Alert("Error", "OK"));
            session.Send("1");
            Assert.DoesNotContain(requests, r => r.Contains("POST /api/users"));

            session.Send("set EmailTextField ann@example.com");
            session.Send("click RegisterButton");
            Assert.Contains("exists already", session.Alert("Registration failed", "OK"));
            session.Send("1");

            session.Send("set EmailTextField bob@example.com");
            session.Send("click SubscriptionKeyCheckBox");
            session.Send("set SubscriptionKeyTextField ANY-KEY");
            session.Send("click RegisterButton");
            Assert.Contains("Please try another one.", session.Alert("Registration failed", "LogInViewController"));
            session.Send("1");
            Assert.Null(server.FindUser("bob@example.com"));
        }

        /// <summary>Opens the forgotten password page from the log-in page and asks for a token.</summary>
        Session ForgotPasswordPage(string email, out string token)
        {
            var session = LogInPage(email, "");
            session.Send("click ForgotPasswordButton");
            session.Send("set EmailTextField " + email);
            session.Send("click SendResetPasswordTokenButton");
            session.Alert("Remote Support", "OK");
            session.Send("1");
            token = requests.Select(r => Regex.Match(r, "reset token is (\\w+)")).Single(m => m.Success).Groups[1].Value;
            return session;
        }

        [Fact]
        public void ForgottenPasswordIsResetWithTheMailedToken()
        {
            server.AddUser("ann@example.com", "old");
            using var session = ForgotPasswordPage("ann@example.com", out var token);
            session.Send("set TokenReceivedTextField " + token);
            session.Send("set PasswordTextField new1");
            session.Send("set ConfirmPasswordTextField new1");
            session.Send("click ChangePasswordButton");
            Assert.Contains("Your password was changed.", session.Alert("Remote Support", "OK"));
            session.Send("1");

            session.Poll(@"\[LogInViewController: Log in\]");
            session.Send("set EmailTextField ann@example.com");
            session.Send("set PasswordTextField new1");
            session.Send("click LogInButton");
            session.Poll(LoggedIn);
        }

        [Fact]
        public void ForgottenPasswordRefusesUnequalPasswordsAndAWrongToken()
        {
            server.AddUser("ann@example.com", "old");
            using var session = ForgotPasswordPage("ann@example.com", out var token);
            session.Send("set TokenReceivedTextField WRONG");
            session.Send("set PasswordTextField new1");
            session.Send("set ConfirmPasswordTextField new2");
            session.Send("click ChangePasswordButton");
            Assert.Contains("The passwords do not match.", session.Alert("Warning", "OK"));
            session.Send("1");

            session.Send("set ConfirmPasswordTextField new1");
            session.Send("click ChangePasswordButton");
            Assert.Contains("The reset token is not valid.", session.Alert("Remote Support", "OK"));
            session.Send("1");
            Assert.Equal("old", server.FindUser("ann@example.com").Password);
        }

        /// <summary>Logs in, then opens the your-information page from the top bar's account button.</summary>
        Session YourInformationPage()
        {
            server.AddUser("ann@example.com", "secret1", "Ann");
            var session = LogInPage("ann@example.com", "secret1");
            session.Send("click LogInButton");
            session.Poll(LoggedIn);
            session.Send("tab Account");
            session.Send("tab EditYourInformation");
            return session;
        }

        [Fact]
        public void YourInformationSavesTheDisplayNameAndPassword()
        {
            using var session = YourInformationPage();
            session.Send("set DisplayNameTextField Annie");
            session.Send("set PasswordTextField new1");
            session.Send("set ConfirmPasswordTextField new1");
            session.Send("click SaveButton");

            session.Poll("PUT /api/users/me -> 200\nGET /api/users/me -> 200", () => string.Join("\n", requests));
            var user = server.FindUser("ann@example.com");
            Assert.Equal(("Annie", "new1"), (user.DisplayName, user.Password));
        }

        [Fact]
        public void YourInformationRefusesAnInvalidAddressAndUnequalPasswords()
        {
            using var session = YourInformationPage();
            session.Send("set EmailTextField ann");
            session.Send("click SaveButton");
            Assert.Contains("eP", session.Alert("ae", "aF"));
            session.Send("1");

            session.Send("set EmailTextField ann@example.com");
            session.Send("set PasswordTextField new1");
            session.Send("set ConfirmPasswordTextField new2");
            session.Send("click SaveButton");
            Assert.Contains("et", session.Alert("ae", "aF"));
            session.Send("1");
            Assert.DoesNotContain(requests, r => r.StartsWith("PUT"));
        }

        [Fact]
        public void YourInformationPageTakesNoUserChangeOnceDisposed()
        {
            Environment.SetEnvironmentVariable("RS_API_BASEURL", server.BaseUrl);
            NSApplication.Init();
            var window = (NSWindowController)NSStoryboard.FromName("Main", null).InstantiateControllerWithIdentifier("SharerWindowController");
            window.ShowWindow(null);
            StandIn.Execute("tab Account");
            StandIn.Execute("tab EditYourInformation");
            var page = Controllers(window.ContentViewController).OfType<Controllers.EditYourInformationViewController>().Single();
            var field = (NSTextField)StandIn.Find("DisplayNameTextField");

            field.StringValue = "typed";
            NSNotificationCenter.DefaultCenter.PostNotificationName(ga.ht.aW(), null);
            Assert.Equal("", field.StringValue);

            window.Close();
            page.Dispose();
            field.StringValue = "typed";
            NSNotificationCenter.DefaultCenter.PostNotificationName(ga.ht.aW(), null);
            Assert.Equal("typed", field.StringValue);
        }

        static IEnumerable<NSViewController> Controllers(NSViewController controller) =>
            controller.ChildViewControllers.SelectMany(Controllers).Prepend(controller);

        [Fact]
        public void LogOutFromTheTopBarClearsTheUserAndShowsTheSessionsTab()
        {
            using var session = YourInformationPage();
            session.Send("click registerButton");

            var window = session.Poll(LoggedOut);
            Assert.Matches(@"tabs +\[Sessions: Sessions\]", window);
            Assert.Contains(requests, r => r.StartsWith("POST /api/auth/logout -> 200"));
        }

        /// <summary>
        /// The program run as a user would, typing one line at a time and waiting for what the
        /// program prints, since the account pages answer after the service does.
        /// </summary>
        sealed class Session : IDisposable
        {
            readonly Process process;
            readonly StringBuilder output = new StringBuilder();
            int seen;

            public Session(CentralServer.Server server)
            {
                process = Process.Start(ProgramRun.StartInfo(server));
                process.OutputDataReceived += (_, e) => { lock (output) output.Append(e.Data).Append('\n'); };
                process.ErrorDataReceived += (_, e) => { };
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                WaitFor("== window");
            }

            public void Send(string line) => process.StandardInput.WriteLine(line);

            /// <summary>The output since the last wait, once it matches.</summary>
            public string WaitFor(string pattern) => Poll(pattern, null);

            /// <summary>The alert of that title, once its last button is printed.</summary>
            public string Alert(string title, string lastButton) =>
                WaitFor($@"\[alert\] {Regex.Escape(title)}\n(.*\n)*?  \d\) {Regex.Escape(lastButton)}\n");

            /// <summary>Asks for the shown windows until they match.</summary>
            public string Poll(string pattern) => Poll(pattern, () => { Send("windows"); return null; });

            /// <summary>
            /// Waits until the output since the last wait, or what probe returns, matches; gives
            /// the matching text from the start of the window print it falls in.
            /// </summary>
            public string Poll(string pattern, Func<string> probe)
            {
                var deadline = DateTime.UtcNow.AddSeconds(30);
                while (DateTime.UtcNow < deadline)
                {
                    string text;
                    lock (output)
                        text = output.ToString(seen, output.Length - seen);
                    text = probe?.Invoke() ?? text;
                    var match = Regex.Match(text, pattern);
                    if (match.Success)
                    {
                        lock (output)
                            seen = output.Length;
                        int window = text.LastIndexOf("== window", match.Index);
                        return text.Substring(Math.Max(window, 0));
                    }
                    Thread.Sleep(300);
                }
                lock (output)
                    throw new TimeoutException($"No \"{pattern}\" in:\n{output.ToString(seen, output.Length - seen)}");
            }

            public void Dispose()
            {
                process.StandardInput.Close();
                if (!process.WaitForExit(20000))
                    process.Kill(true);
                process.Dispose();
            }
        }
    }
}
