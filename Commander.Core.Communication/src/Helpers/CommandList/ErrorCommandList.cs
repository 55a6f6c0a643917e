/*
 * Maps each command name to a pair of 16-bit words, an error value and a parameter. Both are
 * parsed from an optional prefix on the command text.
 */
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Commander.Core.Communication.Helpers.CommandList
{
    public class ErrorCommandList : Dictionary<string,Tuple<UInt16,UInt16>>
    {
        public void AddItem(string item )
        {
            UInt16 Error = 0;
            UInt16 Parameter = 0;
            // Trace of "&0x0012:0x0003Foo=5". The text "0x0012" goes to HexStrToWord and seven
            // characters are dropped. Then "0x0003" goes to HexStrToWord and seven more are
            // dropped. The cut at "=" leaves the key "Foo".
            if (item.StartsWith("&0x"))
            {
                Error = ValueHelper.HexStrToWord(item.Substring("&".Length, 6));
                item = item.Remove(0, "&".Length + 6);

                // The parameter is read only after an error prefix. Text without "&0x" keeps both
                // words at 0. Text that starts with "&0x" but is shorter than seven characters
                // makes Substring throw.
                if (item.StartsWith(":0x"))
                {
                    Parameter = ValueHelper.HexStrToWord(item.Substring(":".Length, 6));
                    item = item.Remove(0, ":".Length + 6);
                    
                }
            }
            if (item.Contains("="))
            {
                item = item.Substring(0, item.IndexOf("="));
            }

            // Dictionary.Add throws ArgumentException if the same command name is added twice.
            Add(item, new Tuple<ushort, ushort>(Error, Parameter));
        }
    }
}
