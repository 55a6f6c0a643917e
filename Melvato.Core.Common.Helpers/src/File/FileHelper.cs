using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Melvato.Core.Logging;

namespace Melvato.Core.Common.Helpers.File
{
	/// <summary>
	/// File and folder operations of the program. The int results are 0 on success, or the
	/// program's file error codes: -11 read/write failed, -14 file not found, -16 invalid file
	/// name, -17 file exists and may not be overwritten.
	/// </summary>
	public static class FileHelper
	{
		#region Constants

		public const int RESULT_OK = 0;
		public const int RESULT_ERROR_ACCESS = -11;
		public const int RESULT_ERROR_NOT_FOUND = -14;
		public const int RESULT_ERROR_FILENAME = -16;
		public const int RESULT_ERROR_EXISTS = -17;

		/// <summary>
		/// Longest path that ShrinkPath leaves as it is.
		/// </summary>
		private const int SHRINKPATH_MAXLENGTH = 40;

		private const string SHRINKPATH_ELLIPSIS = "...";

		#endregion

		#region Exists

		public static bool FileExists(string filename)
		{
			return !string.IsNullOrEmpty(filename) && System.IO.File.Exists(filename);
		}

		public static bool FolderExists(string path)
		{
			return !string.IsNullOrEmpty(path) && Directory.Exists(path);
		}

		/// <summary>
		/// Creates the folder with its parents when it is missing; true when it exists afterwards.
		/// </summary>
		public static bool EnsureFolderExists(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return false;
			}
			try
			{
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
				return true;
			}
			catch (Exception exception)
			{
				Logger.ClassedError("FileHelper", "EnsureFolderExists " + path + ": " + exception.Message);
				return false;
			}
		}

		#endregion

		#region Names

		/// <summary>
		/// True for a path whose file name is not empty and holds no character that file names
		/// may not hold.
		/// </summary>
		public static bool CheckFileName(this string filename)
		{
			if (string.IsNullOrWhiteSpace(filename) || !CheckPathName(filename))
			{
				return false;
			}
			string name = Path.GetFileName(filename);
			return !string.IsNullOrWhiteSpace(name) && name.IndexOfAny(InvalidFileNameChars()) < 0;
		}

		/// <summary>
		/// True for a path without characters that paths may not hold.
		/// </summary>
		public static bool CheckPathName(string path)
		{
			return !string.IsNullOrWhiteSpace(path) && path.IndexOfAny(Path.GetInvalidPathChars()) < 0;
		}

		/// <summary>
		/// True when the text can be used as a file name as it is (e.g. a label that names a file).
		/// </summary>
		public static bool CheckInvalidFileNames(string name)
		{
			return !string.IsNullOrWhiteSpace(name) && name.IndexOfAny(InvalidFileNameChars()) < 0;
		}

		/// <summary>
		/// Each character that file names may not hold becomes '_'.
		/// </summary>
		public static string ReplaceInvalidFileCharacters(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return name;
			}
			char[] invalid = InvalidFileNameChars();
			var builder = new StringBuilder(name.Length);
			foreach (char c in name)
			{
				builder.Append(Array.IndexOf(invalid, c) >= 0 ? '_' : c);
			}
			return builder.ToString();
		}

		/// <summary>
		/// A text made usable as one folder or file name: invalid characters and blanks become
		/// '_'.
		/// </summary>
		public static string FileSystemSafe(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return "_";
			}
			return ReplaceInvalidFileCharacters(name.Trim()).Replace(' ', '_');
		}

		/// <summary>
		/// The UTC time as ISO 8601 basic text, usable in file names: 20240131T093000Z.
		/// </summary>
		public static string UTCtoIso8601(DateTime datetime)
		{
			return datetime.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A long path for display: the root, "...", and as many trailing parts as fit in 40
		/// characters; the last part is always kept.
		/// </summary>
		public static string ShrinkPath(string path)
		{
			if (string.IsNullOrEmpty(path) || path.Length <= SHRINKPATH_MAXLENGTH)
			{
				return path;
			}
			char separator = path.Contains(Path.DirectorySeparatorChar) ? Path.DirectorySeparatorChar : Path.AltDirectorySeparatorChar;
			string[] parts = path.Split(separator);
			if (parts.Length < 3)
			{
				return path;
			}
			string head = parts[0] + separator + SHRINKPATH_ELLIPSIS;
			string tail = separator + parts[parts.Length - 1];
			for (int i = parts.Length - 2; i > 0; i--)
			{
				string longer = separator + parts[i] + tail;
				if (head.Length + longer.Length > SHRINKPATH_MAXLENGTH)
				{
					break;
				}
				tail = longer;
			}
			return head + tail;
		}

		private static char[] InvalidFileNameChars()
		{
			// The Windows set, so names stay valid when the files move between platforms.
			return Path.GetInvalidFileNameChars().Union(new char[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }).ToArray();
		}

		#endregion

		#region Checks

		/// <summary>
		/// True when the file exists and can be opened for reading now (no other program holds it
		/// exclusively).
		/// </summary>
		public static bool CheckFileOpen(string filename)
		{
			if (!FileExists(filename))
			{
				return false;
			}
			try
			{
				using (new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					return true;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// True when the file can be written: its name is valid and it is either missing or open
		/// for writing now.
		/// </summary>
		public static bool CheckFileWrite(string filename)
		{
			if (!CheckFileName(filename))
			{
				return false;
			}
			if (!FileExists(filename))
			{
				return true;
			}
			try
			{
				if ((System.IO.File.GetAttributes(filename) & FileAttributes.ReadOnly) != 0)
				{
					return false;
				}
				using (new FileStream(filename, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
				{
					return true;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		#endregion

		#region Lists

		/// <summary>
		/// Full names of the files in the folder, sorted; empty when the folder is missing.
		/// </summary>
		public static string[] GetFilesIn(string path)
		{
			if (!FolderExists(path))
			{
				return new string[0];
			}
			try
			{
				string[] files = Directory.GetFiles(path);
				Array.Sort(files, StringComparer.OrdinalIgnoreCase);
				return files;
			}
			catch (Exception exception)
			{
				Logger.ClassedError("FileHelper", "GetFilesIn " + path + ": " + exception.Message);
				return new string[0];
			}
		}

		/// <summary>
		/// Full names of the sub folders, sorted; empty when the folder is missing.
		/// </summary>
		public static string[] GetFoldersIn(string path)
		{
			if (!FolderExists(path))
			{
				return new string[0];
			}
			try
			{
				string[] folders = Directory.GetDirectories(path);
				Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
				return folders;
			}
			catch (Exception exception)
			{
				Logger.ClassedError("FileHelper", "GetFoldersIn " + path + ": " + exception.Message);
				return new string[0];
			}
		}

		#endregion

		#region Delete, copy, move

		public static int DeleteFile(string filename)
		{
			if (!FileExists(filename))
			{
				return RESULT_ERROR_NOT_FOUND;
			}
			try
			{
				System.IO.File.Delete(filename);
				return RESULT_OK;
			}
			catch (Exception exception)
			{
				Logger.ClassedError("FileHelper", "DeleteFile " + filename + ": " + exception.Message);
				return RESULT_ERROR_ACCESS;
			}
		}

		/// <summary>
		/// Deletes the folder, with its content when recursive is set; true when it is gone.
		/// </summary>
		public static bool DeleteFolder(string path, bool recursive)
		{
			if (!FolderExists(path))
			{
				return true;
			}
			try
			{
				Directory.Delete(path, recursive);
				return true;
			}
			catch (Exception exception)
			{
				Logger.ClassedError("FileHelper", "DeleteFolder " + path + ": " + exception.Message);
				return false;
			}
		}

		/// <summary>
		/// Copies the file, creating the target folder; false when the source is missing, the
		/// target exists and overwrite is not set, or the copy fails.
		/// </summary>
		public static bool TryCopy(string source, string target, bool overwrite)
		{
			if (!FileExists(source) || string.IsNullOrEmpty(target))
			{
				return false;
			}
			try
			{
				string folder = Path.GetDirectoryName(target);
				if (!string.IsNullOrEmpty(folder))
				{
					EnsureFolderExists(folder);
				}
				System.IO.File.Copy(source, target, overwrite);
				return true;
			}
			catch (Exception exception)
			{
				Logger.ClassedError("FileHelper", "TryCopy " + source + ": " + exception.Message);
				return false;
			}
		}

		/// <summary>
		/// Copies the folder with all files and sub folders; false as soon as one file fails.
		/// </summary>
		public static bool TryCopyFolder(string source, string target, bool overwrite)
		{
			if (!FolderExists(source) || !EnsureFolderExists(target))
			{
				return false;
			}
			foreach (string file in GetFilesIn(source))
			{
				if (!TryCopy(file, Path.Combine(target, Path.GetFileName(file)), overwrite))
				{
					return false;
				}
			}
			foreach (string folder in GetFoldersIn(source))
			{
				if (!TryCopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)), overwrite))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Moves the file, creating the target folder; an existing target is replaced only when
		/// overwrite is set.
		/// </summary>
		public static bool TryMove(string source, string target, bool overwrite)
		{
			if (!FileExists(source) || string.IsNullOrEmpty(target))
			{
				return false;
			}
			try
			{
				string folder = Path.GetDirectoryName(target);
				if (!string.IsNullOrEmpty(folder))
				{
					EnsureFolderExists(folder);
				}
				System.IO.File.Move(source, target, overwrite);
				return true;
			}
			catch (Exception exception)
			{
				Logger.ClassedError("FileHelper", "TryMove " + source + ": " + exception.Message);
				return false;
			}
		}

		#endregion

		#region Streams

		public static Stream OpenRead(string filename)
		{
			return new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		}

		/// <summary>
		/// Opens the file for writing from its start, creating it and its folder; old content is
		/// cut off.
		/// </summary>
		public static Stream OpenWrite(string filename)
		{
			string folder = Path.GetDirectoryName(filename);
			if (!string.IsNullOrEmpty(folder))
			{
				EnsureFolderExists(folder);
			}
			return new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read);
		}

		/// <summary>
		/// The whole stream as text, read from its start when it can seek (a BOM decides the
		/// encoding, UTF-8 otherwise). The stream stays open.
		/// </summary>
		public static string StreamToString(Stream stream)
		{
			if (stream == null)
			{
				return string.Empty;
			}
			if (stream.CanSeek)
			{
				stream.Position = 0;
			}
			using (var reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
			{
				return reader.ReadToEnd();
			}
		}

		public static byte[] StreamToByteArray(Stream stream)
		{
			if (stream == null)
			{
				return new byte[0];
			}
			if (stream.CanSeek)
			{
				stream.Position = 0;
			}
			using (var memory = new MemoryStream())
			{
				stream.CopyTo(memory);
				return memory.ToArray();
			}
		}

		#endregion

		#region Read and write

		public static string ReadFile(string filename)
		{
			if (!FileExists(filename))
			{
				return string.Empty;
			}
			using (var stream = OpenRead(filename))
			{
				return StreamToString(stream);
			}
		}

		public static byte[] ReadFileBytes(string filename)
		{
			if (!FileExists(filename))
			{
				return new byte[0];
			}
			using (var stream = OpenRead(filename))
			{
				return StreamToByteArray(stream);
			}
		}

		/// <summary>
		/// The lines of the text file; empty when it is missing or cannot be read.
		/// </summary>
		public static List<string> ReadFileLines(string filename)
		{
			var lines = new List<string>();
			if (!FileExists(filename))
			{
				return lines;
			}
			try
			{
				using (var reader = new StreamReader(OpenRead(filename), Encoding.UTF8, true))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						lines.Add(line);
					}
				}
			}
			catch (Exception exception)
			{
				Logger.ClassedError("FileHelper", "ReadFileLines " + filename + ": " + exception.Message);
			}
			return lines;
		}

		/// <summary>
		/// Writes the text as the whole file (UTF-8), creating the folder.
		/// </summary>
		public static int WriteFile(string filename, string text)
		{
			if (!CheckFileName(filename))
			{
				return RESULT_ERROR_FILENAME;
			}
			try
			{
				using (var writer = new StreamWriter(OpenWrite(filename), new UTF8Encoding(false)))
				{
					writer.Write(text ?? string.Empty);
				}
				return RESULT_OK;
			}
			catch (Exception exception)
			{
				Logger.ClassedError("FileHelper", "WriteFile " + filename + ": " + exception.Message);
				return RESULT_ERROR_ACCESS;
			}
		}

		/// <summary>
		/// Creates the file anew with these lines, each followed by the platform newline.
		/// </summary>
		public static int CreateLines(string filename, List<string> lines)
		{
			return WriteLines(filename, lines, false);
		}

		/// <summary>
		/// Appends the lines to the file, creating it when missing.
		/// </summary>
		public static int AppendLines(string filename, List<string> lines)
		{
			return WriteLines(filename, lines, true);
		}

		private static int WriteLines(string filename, List<string> lines, bool append)
		{
			if (!CheckFileName(filename))
			{
				return RESULT_ERROR_FILENAME;
			}
			try
			{
				string folder = Path.GetDirectoryName(filename);
				if (!string.IsNullOrEmpty(folder))
				{
					EnsureFolderExists(folder);
				}
				using (var writer = new StreamWriter(filename, append, new UTF8Encoding(false)))
				{
					if (lines != null)
					{
						foreach (string line in lines)
						{
							writer.Write(line);
							writer.Write(Environment.NewLine);
						}
					}
				}
				return RESULT_OK;
			}
			catch (Exception exception)
			{
				Logger.ClassedError("FileHelper", "WriteLines " + filename + ": " + exception.Message);
				return RESULT_ERROR_ACCESS;
			}
		}

		/// <summary>
		/// Writes the bytes as the file, like CreateFile with a stream.
		/// </summary>
		public static int CreateFile(string filename, byte[] bytes, bool overwrite = true)
		{
			if (bytes == null)
			{
				return RESULT_ERROR_ACCESS;
			}
			using (var stream = new MemoryStream(bytes, false))
			{
				return CreateFile(filename, stream, overwrite);
			}
		}

		/// <summary>
		/// Creates an empty file (an existing one is emptied).
		/// </summary>
		public static int CreateFile(string filename)
		{
			return CreateLines(filename, new List<string>());
		}

		/// <summary>
		/// Writes the stream's content (from its start when it can seek) as the file. An existing
		/// file is replaced only when overwrite is set (the default).
		/// </summary>
		public static int CreateFile(string filename, Stream stream, bool overwrite = true)
		{
			if (!CheckFileName(filename))
			{
				return RESULT_ERROR_FILENAME;
			}
			if (!overwrite && FileExists(filename))
			{
				return RESULT_ERROR_EXISTS;
			}
			if (stream == null)
			{
				return RESULT_ERROR_ACCESS;
			}
			try
			{
				if (stream.CanSeek)
				{
					stream.Position = 0;
				}
				using (var file = OpenWrite(filename))
				{
					stream.CopyTo(file);
				}
				return RESULT_OK;
			}
			catch (Exception exception)
			{
				Logger.ClassedError("FileHelper", "CreateFile " + filename + ": " + exception.Message);
				return RESULT_ERROR_ACCESS;
			}
		}

		/// <summary>
		/// Stores a picture stream as the file, replacing an older one.
		/// </summary>
		public static int CreatePicture(string filename, Stream stream)
		{
			return CreateFile(filename, stream, true);
		}

		#endregion
	}
}
