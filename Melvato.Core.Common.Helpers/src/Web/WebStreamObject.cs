/*
 * A holder that lets IWeb calls hand a response stream back to the caller.
 */
using System.IO;

namespace Melvato.Core.Common.Helpers.Web
{
    public class WebStreamObject
    {

        public Stream Stream
        {
            get;
            set;
        }
    }
}
