using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AppKit;
using Common.Client.Models;
using Common.Client.Settings;
using CoreGraphics;
using Foundation;
using Xunit;

namespace RemoteSupport.Mac.Tests
{
    /// <summary>
    /// The viewer window, opened as the program opens it: the Main storyboard's initial controller with a ConnectionInfo.
    /// </summary>
    [Collection("AppKit in this process")]
    public class ViewerTests : IDisposable
    {
        readonly StringWriter output = new StringWriter();
        readonly ViewerWindowController viewer;
        readonly List<(string Name, NSObject Value)> posted = new List<(string, NSObject)>();

        public ViewerTests()
        {
            NSApplication.Init();
            StandIn.Output = TextWriter.Synchronized(output);
            viewer = (ViewerWindowController)NSStoryboard.FromName("Main", null).InstantiateInitialController();
            viewer.Info = new ConnectionInfo { DisplayName = "Ann" };
            viewer.ShowWindow(viewer);
            foreach (var name in new[] { Strings.SendCommandRequestedName, Strings.UpdateBandwidthSettingName, Strings.EnableP2PName,
                Strings.EnableClipboardSynchronizationNotificationName, Strings.SendTextThroughClipboardName, Strings.ScreenshotNotificationName,
                Strings.UploadFileRequestedName, Strings.VideoRecordingStateChangedNotificationName, Strings.ChangeViewerMonitorButtonClickedName,
                Strings.CaptureUACButtonClickedName })
            {
                Center.AddObserver(new NSString(name), n => { lock (posted) posted.Add((n.Name, n.Object)); });
            }
        }

        public void Dispose() => viewer.Close();

        NSNotificationCenter Center => viewer.Window.ViewerNotificationCenter;

        /// <summary>Clicks the control; the lines typed first answer the menu or panel it opens.</summary>
        static void Click(string name, params string[] typed)
        {
            foreach (var line in typed)
            {
                StandIn.Type(line);
            }
            StandIn.Click(StandIn.Find(name));
        }

        string[] Values(string name)
        {
            lock (posted)
            {
                return posted.Where(p => p.Name == name).Select(p => p.Value?.ToString()).ToArray();
            }
        }

        [Fact]
        public void SendCommandPostsTheCodeOfTheChosenCommand()
        {
            Click("SendCommandButton", "1");
            Click("SendCommandButton", "4");
            Click("SettingToolsButton", "7");

            Assert.Equal(new[] { "3", "9", "19" }, Values(Strings.SendCommandRequestedName));
        }

        [Fact]
        public void SharerOperatingSystemHidesTheOtherSystemsItems()
        {
            Center.PostNotificationName(Strings.SharerOSChangedNotificationName, new NSString("Linux"));
            Click("SendCommandButton", "2");
            Click("SettingToolsButton", "1");

            Assert.Equal(new[] { "9", "101" }, Values(Strings.SendCommandRequestedName));
            Assert.DoesNotMatch("SettingToolsButton[^\n]*hidden", StandIn.Describe(viewer.Window));
        }

        [Fact]
        public void SharerSystemUserDisablesTheCaptureButtonForGoodAndOtherValuesAreIgnored()
        {
            Center.PostNotificationName(Strings.CaptureUACButtonChangedStateNotificationName, null);
            Center.PostNotificationName(Strings.SharerOSChangedNotificationName, new NSString("Plan9"));
            Assert.DoesNotMatch("^button .*( on| disabled)", Line("CaptureUACScreensButton"));
            Assert.EndsWith("hidden", Line("SettingToolsButton"));

            Center.PostNotificationName(Strings.CaptureUACButtonChangedStateNotificationName, NSNumber.FromBoolean(true));
            Center.PostNotificationName(Strings.CaptureUACButtonChangedStateNotificationName, NSNumber.FromBoolean(false));
            Assert.EndsWith(" disabled", Line("CaptureUACScreensButton"));
        }

        [Fact]
        public void VideoQualityPostsTheTagAndMovesTheCheckMark()
        {
            Click("SettingsButton", "1", "3");
            Click("SettingsButton", "1", "3");

            Assert.Equal(new[] { "55", "55" }, Values(Strings.UpdateBandwidthSettingName));
            var lastShown = Printed().Split("[menu] SettingsVideoQualityMenu").Last();
            Assert.Contains("  3) High 720p on\n", lastShown);
            Assert.DoesNotContain("  1) High 1440p on\n", lastShown);
        }

        [Fact]
        public void PeerToPeerIsSavedInTheSettingsAndPosted()
        {
            var before = GlobalSettings.EnableP2P;
            Click("SettingsButton", "3");

            Assert.Equal(!before, GlobalSettings.EnableP2P);
            Assert.Equal(new[] { (!before ? 1 : 0).ToString() }, Values(Strings.EnableP2PName));
            GlobalSettings.EnableP2P = before;
        }

        [Fact]
        public void ClipboardTextIsPostedOnlyWhileSynchronizationIsOn()
        {
            Copy("copied while off");
            Thread.Sleep(1500);
            Click("ClipboardSynchronizationButton");
            Copy("copied while on");

            Assert.True(SpinWait.SpinUntil(() => Values(Strings.SendTextThroughClipboardName).Length > 0, 5000));
            Assert.Equal(new[] { "1" }, Values(Strings.EnableClipboardSynchronizationNotificationName));
            Assert.Equal(new[] { "copied while on" }, Values(Strings.SendTextThroughClipboardName));
        }

        [Fact]
        public void ClipboardIsNoLongerReadOnceTheViewerWindowIsClosed()
        {
            Click("ClipboardSynchronizationButton");
            Copy("copied while shown");
            Assert.True(SpinWait.SpinUntil(() => Values(Strings.SendTextThroughClipboardName).Length > 0, 5000));
            viewer.Close();
            Copy("copied after closing");
            Thread.Sleep(2500);

            Assert.Equal(new[] { "copied while shown" }, Values(Strings.SendTextThroughClipboardName));
        }

        static void Copy(string text)
        {
            NSPasteboard.GeneralPasteboard.ClearContents();
            NSPasteboard.GeneralPasteboard.SetStringForType(text, NSPasteboard.NSPasteboardTypeString.ToString());
        }

        [Fact]
        public void ScreenshotAndMonitorRequestsArePosted()
        {
            Click("TakeScreenShotButton");
            Click("ChangeMonitorButton");

            Assert.Single(Values(Strings.ScreenshotNotificationName));
            Assert.Single(Values(Strings.ChangeViewerMonitorButtonClickedName));
        }

        [Fact]
        public void CaptureButtonOpensTheCredentialsScreenWhichChecksWhatIsTyped()
        {
            Click("CaptureUACScreensButton");
            var screen = (global::놆.CaptureUACScreensViewController)NSApplication.SharedApplication.KeyWindow.ContentViewController;
            var entered = new List<string>();
            screen.CredentialsEntered = (user, password) => entered.Add(user + "/" + password);
            Click("RestartAsAdminButton");
            Assert.Equal("label    \"Enter the administrator's user name and password.\"", Line("ErrorLabel", screen.View.Window));

            StandIn.Execute("set AdminUsernameTextField admin");
            StandIn.Execute("set AdminPasswordTextField secret");
            Click("RestartAsAdminButton");
            Assert.Equal(new[] { "admin/secret" }, entered);
            Assert.False(screen.View.Window.IsVisible);
            Assert.Single(Values(Strings.CaptureUACButtonClickedName));
        }

        [Fact]
        public void UploadPostsTheFilesChosenInTheOpenPanel()
        {
            var second = TempFile(10);
            Click("UploadFileButton", TempFile(10) + " | " + second);
            Click("UploadFileButton", "");

            var upload = posted.Single(p => p.Name == Strings.UploadFileRequestedName).Value as NSArray;
            Assert.Equal(2, (int)upload.Count);
            Assert.Equal(second, upload.GetItem<NSUrl>(1).Path);
        }

        [Fact]
        public void UploadWindowShowsProgressClosesAtTheEndAndCancelStopsIt()
        {
            Click("UploadFileButton", TempFile(16 << 20));
            Assert.True(SpinWait.SpinUntil(() => Printed().Contains("[window closed] Upload files"), 10000));

            Click("UploadFileButton", TempFile(1 << 30));
            var bar = (NSProgressIndicator)StandIn.Find("ProgressBar");
            var upload = ((ProgressViewController)bar.Window.ContentViewController).fileUploadManager;
            Click("CancelButton");
            var sent = upload.NbBytesUploaded;
            Thread.Sleep(300);
            Assert.InRange(upload.NbBytesUploaded, sent, Math.Min(sent + (64 << 10), (1L << 30) - 1));
            Assert.False(bar.Window.IsVisible);
        }

        /// <summary>What the stand-in printed so far, read under the lock its writes take.</summary>
        string Printed()
        {
            lock (StandIn.Output)
                return output.ToString();
        }

        static string TempFile(long length)
        {
            var path = Path.GetTempFileName();
            using (var file = File.OpenWrite(path))
            {
                file.SetLength(length);
            }
            return path;
        }

        [Fact]
        public void RecordingGoesThroughItsStates()
        {
            Click("RecordingButton");
            Click("RecordingButton", "1");
            Click("RecordingButton", "1");
            Click("RecordingButton", "2");

            Assert.Equal(new[] { "Stop recording", "Resume recording", "Stop recording", "Start recording" }, Values(Strings.VideoRecordingStateChangedNotificationName));
        }

        [Fact]
        public void MouseOnThePictureGivesItsActionAndPositionInTheImage()
        {
            var picture = (PictureBoxView)StandIn.Find("PictureBoxView");
            picture.Image = new NSImage(new CGSize(1920, 1080));
            var raised = new List<MouseEventArgs>();
            picture.OnInputEvent += (_, e) => raised.Add(e);

            picture.MouseDown(Mouse(NSEventType.LeftMouseDown, 610, 400));
            Thread.Sleep(100);
            picture.MouseDragged(Mouse(NSEventType.LeftMouseDragged, 305, 400));
            picture.MouseUp(Mouse(NSEventType.LeftMouseUp, 305, 400));
            picture.RightMouseDown(Mouse(NSEventType.RightMouseDown, 915, 400, NSEventModifierMask.ShiftKeyMask));
            picture.MouseDown(Mouse(NSEventType.LeftMouseDown, 610, 400, NSEventModifierMask.ControlKeyMask));
            picture.ScrollWheel(NSEvent.ScrollEvent(new CGPoint(610, 400), 0, 2));
            picture.ScrollWheel(NSEvent.ScrollEvent(new CGPoint(610, 400), 0, -2));
            picture.MouseDown(Mouse(NSEventType.LeftMouseDown, 610, 20));
            Thread.Sleep(100);
            picture.MouseMoved(Mouse(NSEventType.MouseMoved, 1220 * 0.75, 400));

            Assert.Equal(new[] { MouseAction.LeftDown, MouseAction.Move, MouseAction.LeftUp, MouseAction.RightDown, MouseAction.ForwardDown,
                MouseAction.ScrollUp, MouseAction.ScrollDown, MouseAction.Move }, raised.Select(e => e.Action));
            Assert.Equal(0.5f, raised[0].MousePercentageWidth, 3);
            Assert.Equal(0.5f, raised[0].MousePercentageHeight, 2);
            Assert.Equal(0.25f, raised[1].MousePercentageWidth, 3);
            Assert.Equal(0.75f, raised[7].MousePercentageWidth, 3);
        }

        static NSEvent Mouse(NSEventType type, double x, double y, NSEventModifierMask flags = 0) =>
            NSEvent.MouseEvent(type, new CGPoint(x, y), flags, 0, 0, null, 0, 1, 1);

        [Fact]
        public void KeysOnTheStackViewGiveKeyboardEvents()
        {
            var stack = (ViewerStackView)StandIn.Find("ViewerStackView");
            var raised = new List<KeyboardEventArgs>();
            stack.OnKeyboardEvent += (_, e) => raised.Add(e);

            stack.KeyDown(NSEvent.KeyEvent(NSEventType.KeyDown, CGPoint.Empty, NSEventModifierMask.ShiftKeyMask, 0, 0, null, "A", "a", false, 0));
            stack.PerformKeyEquivalent(NSEvent.KeyEvent(NSEventType.KeyDown, CGPoint.Empty, NSEventModifierMask.CommandKeyMask, 0, 0, null, "v", "v", false, 9));
            stack.FlagsChanged(NSEvent.KeyEvent(NSEventType.FlagsChanged, CGPoint.Empty, NSEventModifierMask.CommandKeyMask, 0, 0, null, "", "", false, 55));
            stack.FlagsChanged(NSEvent.KeyEvent(NSEventType.FlagsChanged, CGPoint.Empty, 0, 0, 0, null, "", "", false, 55));

            Assert.Equal(3, raised.Count);
            Assert.True(raised[0].Shift && raised[0].IsDown && raised[0].Input == "a" && !raised[0].Command);
            Assert.True(raised[1].Command && raised[1].Input == "v");
            Assert.Equal(0x37, raised[2].Code);
        }

        [Fact]
        public void InformationButtonShowsTheInformationPanelWithItsText()
        {
            Assert.EndsWith("hidden", Line("RemoteComputerInformationTextView"));
            var information = viewer.ContentViewController.ChildViewControllers.OfType<RemoteComputerInformationViewController>().Single();
            information.RefreshText("macOS 14, 16 GB");
            Click("ComputerInformationButton");

            Assert.Equal("text     \"macOS 14, 16 GB\"", Line("RemoteComputerInformationTextView").Trim());
            Click("ComputerInformationButton");
            Assert.EndsWith("hidden", Line("RemoteComputerInformationTextView"));
        }

        [Fact]
        public void ChatButtonShowsTheChatWhereATypedMessageIsAppendedWithTimeAndUserAndHandedOn()
        {
            var chat = viewer.ContentViewController.ChildViewControllers.OfType<global::놆.ChatViewController>().Single();
            var sent = new List<string>();
            chat.MessageSent = (user, message) => sent.Add(user + ": " + message);
            Click("ChatButton");
            StandIn.Execute("set ChatMessageBar see https://example.com");
            Click("SendMessageButton");

            Assert.Matches("^text +\"\\d\\d:\\d\\d Ann: see https://example.com$", Line("ChatContent").Trim());
            StandIn.Execute("set ChatMessageBar and mail ann@example.com");
            ((NSResponder)StandIn.Find("ChatMessageBar")).KeyUp(NSEvent.KeyEvent(NSEventType.KeyUp, CGPoint.Empty, 0, 0, 0, null, "\r", "\r", false, 36));

            Assert.Equal(new[] { "Ann: see https://example.com", "Ann: and mail ann@example.com" }, sent);
            Assert.Empty(chat.SentToServer);
            Assert.EndsWith("hidden", Line("RemoteComputerInformationTextView"));
        }

        [Fact]
        public void ChatShowsMarkupInAMessageAsPlainText()
        {
            Click("ChatButton");
            StandIn.Execute("set ChatMessageBar a <b>bold</b><br>line");
            Click("SendMessageButton");

            Assert.Matches("^text +\"\\d\\d:\\d\\d Ann: a <b>bold</b><br>line$", Line("ChatContent").Trim());
        }

        [Fact]
        public void HudShowsTheFiguresOfItsInputsOnceASecond()
        {
            var hud = (HUDWindowController)NSStoryboard.FromName("Main", null).InstantiateControllerWithIdentifier("HUDWindowController");
            var figures = (HUDViewController)hud.ContentViewController;
            var upload = new FileUploadManager(new List<string> { TempFile(3 << 20) });
            figures.UploadDownloadInfo = upload;
            figures.Latency = new Latency();
            figures.Latency.AddLatency(TimeSpan.FromMilliseconds(22));
            figures.Latency.AddLatency(TimeSpan.FromMilliseconds(40));
            figures.RelayAddress = "relay.example";
            figures.NbFrames = 42;
            upload.StartUploading();
            hud.ShowWindow(hud);
            Assert.Equal("label    \"\"", Line("RelayLabel", hud.Window));

            var shown = DateTime.Now.AddSeconds(15);
            while (!Line("AverageDataUploadedLabel", hud.Window).Contains("KB\"") && !Line("AverageDataUploadedLabel", hud.Window).Contains("MB\"") && DateTime.Now < shown)
                Thread.Sleep(100);
            Thread.Sleep(200);
            Assert.Equal("label    \"Relay: relay.example\"", Line("RelayLabel", hud.Window));
            Assert.Equal("label    \"Latency: 31 ms\"", Line("LatencyLabel", hud.Window));
            Assert.Equal("label    \"Frames: 42\"", Line("FPSLabel", hud.Window));
            Assert.Equal("label    \"Uploaded: 3 MB\"", Line("DataUploadedLabel", hud.Window));
            Assert.Equal("label    \"Downloaded: 0 B\"", Line("DataDownloadedLabel", hud.Window));
            Assert.Matches("Upload speed: [0-9.]+ (MB|KB)", Line("AverageDataUploadedLabel", hud.Window));
            Assert.Equal("label    \"Direct connection: False\"", Line("DirectConnectionLabel", hud.Window));
            hud.Close();
        }

        string Line(string name, NSWindow window = null) =>
            StandIn.Describe(window ?? viewer.Window).Split('\n').Select(l => l.Trim()).First(l => l.StartsWith(name + " ")).Substring(name.Length).Trim();
    }
}
