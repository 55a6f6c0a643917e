/*
 * Checks that the CRC-32 accumulator gives the same value when data arrives in pieces. Also checks
 * that the INI reader matches sections and keys regardless of case, strips quotes, and falls back
 * to the caller's default for absent keys or a missing file.
 */
using System;
using System.IO;
using System.Text;
using Melvato.Core.Common.Helpers.Crc;
using Melvato.Core.Common.Helpers.Ini;
using Xunit;

namespace Commander.Tests.MelvatoCommonHelpers
{
	public class CrcIniTests
	{
		[Fact]
		public void Crc32CheckValueInPieces()
		{
			var crc = new Crc32();
			// "1234" followed by "56789" must equal one pass over "123456789", whose standard
			// CRC-32 check value is 0xCBF43926; the unchecked cast turns that unsigned literal
			// into an int for the comparison.
			crc.Update(Encoding.ASCII.GetBytes("1234"));
			crc.Update(Encoding.ASCII.GetBytes("56789"));
			Assert.Equal(unchecked((int)0xCBF43926), crc.Value);
		}

		[Fact]
		public void IniRead()
		{
			string file = Path.Combine(Path.GetTempPath(), "MelvatoCommonHelpers_" + Guid.NewGuid().ToString("N") + ".ini");
			File.WriteAllLines(file, new[] { "; comment", "[Install]", "InstallKey = ABC-123", "code=\"x y\"", "[other]", "InstallKey=no" });
			try
			{
				var ini = new IniFile(file);
				// Lookup is scoped to the section, so the InstallKey under [other] is never
				// returned.
				Assert.Equal("ABC-123", ini.GetValue("install", "installkey", ""));
				Assert.Equal("x y", ini.GetValue("install", "code", ""));
				Assert.Equal("def", ini.GetValue("install", "Signature", "def"));
				Assert.Equal("def", new IniFile(file + ".missing").GetValue("install", "code", "def"));
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
