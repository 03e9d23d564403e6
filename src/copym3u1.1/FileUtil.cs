/*
 * Shared path helper used by MainForm to extract the file-name part of a path.
 */
using System;

namespace CopyM3U
{
	/// <summary>
	/// Summary description for FileUtil.
	/// </summary>
	public class FileUtil
	{

		/// <summary>
		/// Returns the text after the last backslash, or else after the last slash.
		/// </summary>
		public static string GetFileName(string FullPath) {
			if (FullPath.IndexOf("\\")>-1) FullPath = FullPath.Substring(FullPath.LastIndexOf("\\")+1);
			else if (FullPath.IndexOf("/")>-1) FullPath = FullPath.Substring(FullPath.LastIndexOf("/")+1);
			return FullPath;
		}



	}
}
