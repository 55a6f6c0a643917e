/*
 * Escapes and unescapes item text so that #, ;, ?, | and the carriage return, line feed and tab
 * constants never appear literally. ConvertBack replaces each with a backslash code and doubles
 * every backslash; Convert restores them. For example "a#b" becomes "a\1b" and converts back to
 * "a#b".
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Commander.Core.Schema.Helper.Schema.Constants;

namespace Commander.Core.Schema.Converters {
    public class EscapeItemStringValueConverter : MvxValueConverter<string, string> {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo cultureInfo) {
            string s_buffer = "";

            // Set when the previous character was a backslash, so the current character is read as
            // an escape code instead of being copied.
            bool m_escaped = false;
            // The value must not be null, since its Length is read directly.
            for (int i = 0; i < value.Length; i++) {
                string g = value[i].ToString();
                if (m_escaped) {
                    m_escaped = false;

                    // A single character can match at most one of these checks; an escape code not
                    // listed here is dropped together with its backslash, and a lone backslash at
                    // the end produces nothing.
                    if (g.Equals("\\"))
                        s_buffer += "\\";

                    if (g.Equals("1"))
                        s_buffer += "#";

                    if (g.Equals("2"))
                        s_buffer += ";";

                    if (g.Equals("3"))
                        s_buffer += "?";

                    if (g.Equals("4"))
                        s_buffer += "|";

                    if (g.Equals("r"))
                        s_buffer += EscapeConstants.CARRIAGERETURN;

                    if (g.Equals("n"))
                        s_buffer += EscapeConstants.LINEFEED;

                    if (g.Equals("t"))
                        s_buffer += EscapeConstants.TAB;

                }
                else {
                    if (g.Equals("\\"))
                        m_escaped = true;
                    else
                        s_buffer += g;
                }

            }

            return s_buffer;
        }

        protected override string ConvertBack(string value, Type targetType, object parameter, CultureInfo culture) {
            string s_buffer = "";

            for (int i = 0; i < value.Length; i++) {
                string tmp = value[i].ToString();
                // Each character is checked on its own, so the output grows by one or two
                // characters per input character.
                if (tmp.Equals("#"))
                    s_buffer += "\\1";
                else if (tmp.Equals(";"))
                    s_buffer += "\\2";
                else if (tmp.Equals("?"))
                    s_buffer += "\\3";
                else if (tmp.Equals("|"))
                    s_buffer += "\\4";
                else if (tmp.Equals(EscapeConstants.CARRIAGERETURN))
                    s_buffer += "\\r";
                else if (tmp.Equals(EscapeConstants.LINEFEED))
                    s_buffer += "\\n";
                else if (tmp.Equals(EscapeConstants.TAB))
                    s_buffer += "\\t";
                else if (tmp.Equals("\\"))
                    s_buffer += "\\\\";
                else
                    s_buffer += tmp;

            }
            return s_buffer;
        }
    }
}
