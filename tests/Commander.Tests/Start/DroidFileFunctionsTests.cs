/*
 * Tests of DroidFileFunctions on real files: zips are created, listed, searched, extracted and
 * changed. The tests also check what a missing file gives. xUnit creates a new instance for each
 * test, so each one gets its own temp folder from the constructor, and Dispose deletes it with all
 * its contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Platform.Droid.Common.Services;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// Zip and file facts of the Android file functions, in a temp folder.
    /// </summary>
    public class DroidFileFunctionsTests : IDisposable
    {
        /// <summary>
        /// A new GUID in the name keeps runs from sharing a folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "CommanderTestsStart_" + Guid.NewGuid().ToString("N"));

        public DroidFileFunctionsTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void FilesZippedAreListedAndExtracted()
        {
            DroidFileFunctions files = new DroidFileFunctions();
            string a = Path.Combine(_folder, "a.xml");
            string b = Path.Combine(_folder, "b.xml");
            File.WriteAllText(a, "A");
            File.WriteAllText(b, "B");
            string zip = Path.Combine(_folder, "data.zip");
            string target = Path.Combine(_folder, "out");
            Directory.CreateDirectory(target);

            Assert.True(files.AddFilesToZipFile(zip, new List<string> { a, b }, false));
            // Entries are listed by file name only, without the folder they were added from, in
            // the order they were added.
            Assert.Equal(new[] { "a.xml", "b.xml" }, files.FilesOfZipFile(zip));
            Assert.True(files.ContainsZipFile(zip, "b.xml"));
            // Only the named entry is extracted, and it is written directly into the target
            // folder.
            Assert.True(files.ExtractZipFile(zip, "b.xml", target));

            Assert.Equal("B", File.ReadAllText(Path.Combine(target, "b.xml")));
            // The file is removed from the zip by its full source path, and only b.xml is left.
            Assert.True(files.RemoveFilesFromZipFile(zip, new List<string> { a }));
            Assert.Equal(new[] { "b.xml" }, files.FilesOfZipFile(zip));
        }

        [Fact]
        public void ZipWithSubFoldersIsExtractedAndKeptOnOverwrite()
        {
            DroidFileFunctions files = new DroidFileFunctions();
            string source = Path.Combine(_folder, "station");
            Directory.CreateDirectory(Path.Combine(source, "s1"));
            Directory.CreateDirectory(Path.Combine(source, "empty"));
            File.WriteAllText(Path.Combine(source, "a.xml"), "A");
            File.WriteAllText(Path.Combine(source, "s1", "a.xml"), "S");
            string zip = Path.Combine(_folder, "station.zip");
            string target = Path.Combine(_folder, "out");
            Directory.CreateDirectory(target);
            // The whole directory tree is zipped, including the empty sub-folder.
            Assert.True(files.CreateZipFileFromDirectory(zip, source));

            Assert.True(files.ExtractZipFile(zip, target));
            Assert.Equal("S", File.ReadAllText(Path.Combine(target, "s1", "a.xml")));
            // The empty folder comes back as a directory, so folder entries survive the round
            // trip.
            Assert.True(Directory.Exists(Path.Combine(target, "empty")));

            string a = Path.Combine(_folder, "a.xml");
            File.WriteAllText(a, "B");
            // Here the entry is removed by its name in the zip, "a.xml", which names only the root
            // entry and not "s1/a.xml".
            Assert.True(files.RemoveFilesFromZipFile(zip, new List<string> { "a.xml" }));
            Assert.True(files.AddFilesToZipFile(zip, new List<string> { a }, true));
            // Entries in sub-folders are named with forward slashes, and the nested file is
            // untouched when the root file of the same name is removed and added again.
            Assert.Contains("s1/a.xml", files.FilesOfZipFile(zip));
            // Assert.Single with a value counts matches, so the root "a.xml" must appear exactly
            // once after it is added back.
            Assert.Single(files.FilesOfZipFile(zip), "a.xml");
        }

        [Fact]
        public void MissingFileHasNoSizeAndTheDefaultTime()
        {
            DroidFileFunctions files = new DroidFileFunctions();
            string missing = Path.Combine(_folder, "missing.txt");

            // A missing file gives NaN as its size, the default date as its write time, and false
            // on extract, with no exception in any case.
            Assert.True(double.IsNaN(files.FileSize(missing)));
            Assert.Equal(ValueConstants.DEFAULT_DATETIME, files.FileWriteTime(missing));
            Assert.False(files.ExtractZipFile(missing, "x", _folder));
        }
    }
}
