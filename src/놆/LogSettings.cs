/*
 * Holds log file settings: a file name, an output format, a 5 MB size cap and five retained files.
 * It builds the log path under the user's personal folder from three nested directory names and a
 * file name.
 */
namespace 놆
{
	internal static class LogSettings
	{
		private const string LogFileName = "RemoteSupport.log";
		private const string OutputTemplate = "{Timestamp} [{Level:u3}] {Message:lj}{NewLine}{Exception}";
		/// <summary>
		/// 5242880 is 5 × 1024 × 1024 bytes.
		/// </summary>
		private const int FileSizeLimitBytes = 5242880;
		private const int RetainedFileCountLimit = 5;
		private static readonly string LogDirectory = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
																	a.bn.높(),
																	a.bn.뇅(),
																	a.bn.놃());
		public static readonly string LogFilePath = System.IO.Path.Combine(LogDirectory, a.bn.뇟());
	}
}
