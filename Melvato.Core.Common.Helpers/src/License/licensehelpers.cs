/*
 * Builds and checks license signatures whose first part is a CRC32 over a code, a key and a DOS
 * date. It also turns numeric server errors into negative license result codes. GenerateSignature
 * writes a braced, dash-separated string: group one is the checksum in hex and group two is the
 * DOS date in hex. CheckSignatureCRC32 and SignatureDate read those two groups back, and
 * SignatureTime reads the first four hex digits of the fifth group. HttpWebRequest wraps
 * WebHelpers.HttpWebRequest and, for most non-zero results, tries to replace the result with a
 * code taken from an "Error" field in the JSON body, translated by LicenseError.
 */
using Melvato.Core.Common.Helpers.Crc;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Web;
using Melvato.Core.Common.Helpers.Web.Items;
using System;
using System.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Melvato.Core.Common.Helpers.License
{
    public static class LicenseHelpers
    {
        /// <summary>
        /// -150 is the catch-all that LicenseError returns for any error number outside 1 to 13.
        /// </summary>
        private const int cLicenseError = -150;
        private const int cLicenseExpired = -151;
        private const int cLicenseSettingsNotFound = -152;
        private const int cLicenseCustomerNotFound = -153;
        private const int cLicenseMonitorJobNotFound = -154;
        private const int cLicenseTransferJobNotFound = -155;
        private const int cLicenseFtpJobNotFound = -156;
        private const int cLicenseFtpJobsLimitReached = -157;
        private const int cLicenseLicenseNotFound = -158;
        private const int cLicenseSubscribeUnknownError = -160;
        private const int cLicenseSubscribeInvalidArguments = -161;
        private const int cLicenseSubscribeLicenseAlreadyInUse = -162;
        private const int cLicenseSubscribeLicenseFailedValidation = -163;

#region Private

#region Signature

        /// <summary>
        /// Returns false when the signature has no dash. A first group that is not hex makes
        /// Convert.ToInt32 throw a FormatException.
        /// </summary>
        internal static bool CheckSignatureCRC32(string signature, string code, string key)
        {
            // Stripping the opening brace lets group one parse as hex. Group two is hashed as
            // text, so its case and width must match the X4 text used when generating.
            if (signature.StartsWith("{"))
                signature = signature.Replace("{", "");

            string[] split = signature.Split('-');

            if (split.Length > 1)
            {
                int vendorCheck = CalculateSignatureCRC32(code, key, split[1]);
                // X8 formatting of a negative int gives its two's complement hex, for example -1
                // becomes "FFFFFFFF", and parsing with base 16 returns -1 again, so the comparison
                // still holds.
                int vendorCheck1 = Convert.ToInt32(split[0], 16);

                return vendorCheck == vendorCheck1;
            }

            return false;
        }

        /// <summary>
        /// Calculates signature.
        /// </summary>
        private static int CalculateSignatureCRC32(string code, string key, string dosdate)
        {
            // The concatenation order must match between generation and checking, or every check
            // fails.
            string plainText = code + key + dosdate;
            
            byte[] data = Encoding.UTF8.GetBytes(plainText);
            
            Crc32 crc = new Crc32();
            crc.Update(data);

            return crc.Value;
        }

        /// <summary>
        /// Gets the license date.
        /// </summary>
        /// <param name="signature">The license signature.</param>
        /// <returns>The loaded date.</returns>
        internal static DateTime SignatureDate(string signature)
        {
            string[] split = signature.Split('-');

            // Date
            if (split.Length > 1)
                return ValueHelper.DosDateToDate(Convert.ToUInt16(split[1], 16));

            return DateTime.MinValue;
        }

        /// <summary>
        /// Gets the license time.
        /// </summary>
        /// <param name="signature">The license signature.</param>
        /// <returns>The loaded time.</returns>
        internal static DateTime SignatureTime(string signature)
        {
            string[] split = signature.Split('-');

            // Time
            if (split.Length > 4)
            {
                // GenerateSignature writes dostime as the first four characters of this group.
                // Fewer than four characters throws.
                string time = split[4].Substring(0, 4);
                return ValueHelper.DosDateToTime(Convert.ToUInt16(time, 16));
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Generates signature.
        /// </summary>
        internal static string GenerateSignature(string code, string key, DateTime datetime)
        {
            // A packed DOS date-time holds the date in the upper 16 bits and the time in the lower
            // 16.
            uint dosdatetime = ValueHelper.DateTimeToDosDateTime(datetime);

            ushort dosdate = (ushort)(dosdatetime >> 16);
            ushort dostime = (ushort)(dosdatetime & 0xFFFF);

            // Only the date enters the checksum, so the time and the later groups are not covered
            // by the check.
            int vendorCheck = CalculateSignatureCRC32(code, key, dosdate.ToString("X4"));

            // Group three is "4" plus code characters 5 to 7. The module digit is dosdatetime % 4
            // + 8, which is always 8 to B. Substring requires a code of at least 36 characters and
            // a key of at least 30.
            return "{" + vendorCheck.ToString("X8")                                                      //Signature
                     + "-" + dosdate.ToString("X4")                                                      //Date
                     + "-" + Convert.ToString(4) + code.Substring(5, 3)                                 //Type and code characters from string
                     + "-" + (dosdatetime % 4 + 8).ToString("X1") + key.Substring(2, 3)                  //Module and key characters from string
                     + "-" + dostime.ToString("X4") + code.Substring(32, 4) + key.Substring(26, 4) + "}"; //Time and code characters from string
        }

        public static string ProductLabel(LicenseModuleObject license)
        {
            if (license.IsModule)
                return license.Label;

            return license.Label;
        }

#endregion

        public static async Task<int> HttpWebRequest(WebItemWebserver item, string url, string content, WebStreamObject streamobject = null, CancellationToken cancellationtoken = default)
        {
            int result = await WebHelpers.HttpWebRequest(item, url, content, streamobject, cancellationtoken);

            // Results 0, 99, -122, -123 and -133 are returned as they are, without reading the
            // body.
            if (result != 0 && result != 99 && result != -122 && result != -123 && result != -133)
            {//Webserver responded but serverside error
             //streamobject must have json response

                if (streamobject != null)
                {
                    // Any failure while reading or parsing the body is swallowed, and the
                    // transport result is returned.
                    try
                    {
                        if (streamobject.Stream.Length > 0)
                        {
                            JsonValue jsonresponse = JsonValue.Load(streamobject.Stream);

                            if (jsonresponse.ContainsKey("Error"))
                            {
                                // An unknown error number maps to cLicenseError, so the original
                                // result is kept.
                                int css = LicenseError((int)jsonresponse["Error"]);

                                if (css != cLicenseError)
                                    return css;
                            }
                        }
                    }
                    catch { }
                }
            }

            return result;
        }

        /// <summary>
        /// Server errors 2 and 9 both map to -152, and 10 to 13 map to the subscribe codes; for
        /// example, 7 gives -157.
        /// </summary>
        public static int LicenseError(int error)
        {
            switch (error)
            {
                case 1: return cLicenseExpired;
                case 2: return cLicenseSettingsNotFound;
                case 3: return cLicenseCustomerNotFound;
                case 4: return cLicenseMonitorJobNotFound;
                case 5: return cLicenseTransferJobNotFound;
                case 6: return cLicenseFtpJobNotFound;
                case 7: return cLicenseFtpJobsLimitReached;
                case 8: return cLicenseLicenseNotFound;
                case 9: return cLicenseSettingsNotFound;
                case 10: return cLicenseSubscribeUnknownError;
                case 11: return cLicenseSubscribeInvalidArguments;
                case 12: return cLicenseSubscribeLicenseAlreadyInUse;
                case 13: return cLicenseSubscribeLicenseFailedValidation;
            }

            return cLicenseError;
        }
#endregion
    }
}
