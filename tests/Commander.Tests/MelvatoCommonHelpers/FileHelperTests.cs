/*
 * Exercises the static file helpers against a temporary folder that is unique to each test
 * instance and that Dispose removes with everything under it. One test walks through write,
 * append, read, copy, listing and delete in order. Another checks that stream writes and reads
 * start at the stream's beginning. A third covers file name checks, character replacement,
 * timestamp text and path shortening. Several helpers report outcomes as integer codes, 0 for
 * success and negative values for failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Melvato.Core.Common.Helpers.File;
using Xunit;

namespace Commander.Tests.MelvatoCommonHelpers
{
	public class FileHelperTests : IDisposable
	{
		/// <summary>
		/// xUnit constructs the class anew for each test, so every test gets its own folder name;
		/// the helpers create the folder on first write.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "MelvatoCommonHelpers_" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			// Guarded because a test may already have removed the folder, as
			// WriteAppendReadCopyDelete does.
			if (Directory.Exists(_folder))
				Directory.Delete(_folder, true);
		}

		[Fact]
		public void WriteAppendReadCopyDelete()
		{
			string file = Path.Combine(_folder, "sub", "a.txt");
			// Returns 0 although neither the folder nor its sub folder exists yet, so the helper
			// creates missing parent directories.
			Assert.Equal(0, FileHelper.CreateLines(file, new List<string> { "one" }));
			Assert.Equal(0, FileHelper.AppendLines(file, new List<string> { "two" }));
			Assert.Equal(new List<string> { "one", "two" }, FileHelper.ReadFileLines(file));
			Assert.True(FileHelper.CheckFileOpen(file));

			string copy = Path.Combine(_folder, "copy", "b.txt");
			Assert.True(FileHelper.TryCopy(file, copy, false));
			// The target now exists and overwriting is off, so the second copy fails.
			Assert.False(FileHelper.TryCopy(file, copy, false));
			Assert.Single(FileHelper.GetFilesIn(Path.GetDirectoryName(copy)));
			// Two folders: sub and copy.
			Assert.Equal(2, FileHelper.GetFoldersIn(_folder).Length);

			Assert.Equal(0, FileHelper.DeleteFile(copy));
			// Deleting a file that is already gone returns -14 instead of 0.
			Assert.Equal(-14, FileHelper.DeleteFile(copy));
			Assert.True(FileHelper.DeleteFolder(_folder, true));
			Assert.False(FileHelper.FolderExists(_folder));
		}

		[Fact]
		public void StreamsAreReadFromTheirStart()
		{
			string file = Path.Combine(_folder, "s.bin");
			using (var stream = new MemoryStream(new byte[] { 0x41, 0x42 }))
			{
				// Position is at the end, yet the file receives both bytes and StreamToString
				// returns both, so these helpers read from position 0.
				stream.Position = 2;
				Assert.Equal(0, FileHelper.CreateFile(file, stream, false));
				// Writing to an existing file without overwrite gives -17.
				Assert.Equal(-17, FileHelper.CreateFile(file, stream, false));
				Assert.Equal("AB", FileHelper.StreamToString(stream));
			}
			Assert.Equal(new byte[] { 0x41, 0x42 }, FileHelper.ReadFileBytes(file));
		}

		[Fact]
		public void FileNames()
		{
			Assert.True(FileHelper.CheckFileName(Path.Combine(_folder, "ok.xml")));
			Assert.False("a?b.xml".CheckFileName());
			Assert.False(FileHelper.CheckInvalidFileNames("a:b"));
			Assert.Equal("a_b_c", FileHelper.ReplaceInvalidFileCharacters("a:b*c"));
			// The helper rejects '|' in the name and returns -16 instead of writing.
			Assert.Equal(-16, FileHelper.WriteFile(Path.Combine(_folder, "x|y.txt"), "t"));
			Assert.Equal("20240131T083000Z", FileHelper.UTCtoIso8601(new DateTime(2024, 1, 31, 8, 30, 0, DateTimeKind.Utc)));
			// Nine path parts are squeezed to at most 40 characters, keeping the file name and
			// marking the cut with "...".
			string shrunk = FileHelper.ShrinkPath("/data/one/two/three/four/five/six/seven/file.txt");
			Assert.True(shrunk.Length <= 40 && shrunk.EndsWith("file.txt") && shrunk.Contains("..."));
		}
	}
}
