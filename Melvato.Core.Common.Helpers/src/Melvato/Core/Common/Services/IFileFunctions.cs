/*
 * Declares the file work each platform carries out: announcing a changed file, reading a file's
 * size and write time, handling zip archives and using the recycle bin. The zip and recycle-bin
 * members all return a bool.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Melvato.Core.Common.Services
{
	/// <summary>
	/// File work that the platform does: announcing changed files, zip archives, the recycle bin.
	/// </summary>
	public interface IFileFunctions
	{
		void UpdateFile(string path);
		double FileSize(string file);
		DateTime FileWriteTime(string file);
		/// <summary>
		/// Three overloads: extract the whole archive from a path or from a stream, or extract one
		/// named file from it, into path.
		/// </summary>
		bool ExtractZipFile(string zipfile, string path);
		bool ExtractZipFile(Stream stream, string path);
		bool ExtractZipFile(string zipfile, string file, string path);
		bool ExtractZipFileToDirectory(string zipfile, string directory);
		bool AddFilesToZipFile(string zipfile, List<string> files, bool overwrite);
		bool RemoveFilesFromZipFile(string zipfile, List<string> files);
		bool ContainsZipFile(string zipfile, string file);
		List<string> FilesOfZipFile(string zipfile);
		bool CreateZipFileFromDirectory(string zipfile, string directory);
		bool MoveToRecycleBin(string file);
		bool MoveDirectoryToRecycleBin(string directory);
	}
}
