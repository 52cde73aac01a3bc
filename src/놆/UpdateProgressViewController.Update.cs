using System;
using System.IO;
using Common.Client;
using RemoteSupport.Mac.Controllers;
using RemoteSupport.Mac.Helpers;

namespace 놆
{
	public partial class UpdateProgressViewController
	{
		/// <summary>
		/// The update thread. The running version downloads the offered disk image, mounts it and
		/// starts the application it holds with this process's ID and its own folder; that new
		/// version (step UpdateApp) waits for the old one to quit, copies itself there, starts the
		/// copy and cleans up. Each then quits; on a failure the window stays with the reason.
		/// </summary>
		private void PerformUpdate()
		{
			string error;
			if (CurrentStep == UpdateStep.UpdateApp)
			{
				ReportProgress("Waiting for the previous version to quit...");
				if (!WaitForProcessExit(ProcessId))
				{
					ReportProgress("The previous version is still running.");
					return;
				}
				string destination = string.IsNullOrEmpty(UpdateSource) ? targetAppPath : Path.Combine(UpdateSource, AppBundleName);
				ReportProgress("Installing the new version...");
				if (!DownloadedDmg.CopyFilesApp(Path.GetDirectoryName(appBundlePath), destination, out error))
				{
					ReportProgress(error);
					return;
				}
				if (!StartHelper(destination, "--update-checked", out error))
				{
					ReportProgress("The new version could not be started.");
					return;
				}
				CleanUp();
			}
			else
			{
				ReportProgress("Downloading the new version...");
				if (!Product.DownloadNewVersionDmgFile(out string dmgFilePath, out error))
				{
					ReportProgress(error);
					return;
				}
				ReportProgress("Mounting the new version...");
				if (!DownloadedDmg.ClientDmgMount(dmgFilePath, out string mountedPath))
				{
					ReportProgress("The new version's disk image could not be mounted.");
					return;
				}
				ReportProgress("Starting the new version...");
				string arguments = $"--update --wait-for-pid {Environment.ProcessId} --destination \"{Path.GetDirectoryName(appBundlePath)}\"";
				if (!StartHelper(Path.Combine(mountedPath, AppBundleName), arguments, out error))
				{
					ReportProgress("The new version could not be started.");
					return;
				}
			}
			QuitOnMainThread();
		}
	}
}
