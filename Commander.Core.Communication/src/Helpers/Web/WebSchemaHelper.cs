/*
 * Downloads a schema XML file from the configured schema link into a local file, using the file
 * name part of the local path as the last segment of the URI. WebTransferSchemaTask races the
 * transfer against a timeout task under a linked token and returns the transfer result only when
 * the transfer finishes first. TransferSchemaToFileTask checks the URI with an HTTP request, then
 * reads it with an XmlReader and copies the document into the file. On an exception it deletes the
 * partial file and maps the failure to a return code.
 */
#region Using Directives

using Commander.Core.Base.Helpers.Error;
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Xml;
using System.IO;
using Commander.Core.Base.Services;
using Commander.Core.Lng;
using MvvmCross;
using Commander.Core.Base.Progress;
using Melvato.Core.Common.Helpers.Web;
using Melvato.Core.Common.Helpers.File;

#endregion


namespace Commander.Core.Communication.Helpers.Web
{
    internal class WebSchemaHelper
    {
        internal static async Task<int> WebTransferSchemaTask(string filename, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            // Stays 99 when the timeout task finishes first.
            int retval = 99;

            using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                try
                {
                    string uri = Path.Combine(Mvx.IoCProvider.Resolve<IUIEnvironment>().SchemaLink(), Path.GetFileName(filename));

                    double timeout = WebConstants.WAITTIME_SCHEMA_REQUEST;

                    Task<int> readtask = TransferSchemaToFileTask(uri, filename, cts.Token);
                    // If the timeout task finishes first, readtask is not awaited here; the
                    // finally block cancels the linked token so the transfer can stop.
                    if (await Task.WhenAny(readtask, TaskProgress.TimeOutTask(timeout, cts.Token, progress)) == readtask)
                    {
                        // readtask has already completed at this point, so Result does not block.
                        retval = readtask.Result;
                        await readtask;
                    }
                }
                finally { cts.Cancel(); }
            }
            return retval;
        }

        private static async Task<int> TransferSchemaToFileTask(string request, string filename, CancellationToken cancellationtoken)
        {
            int retval = 0;

            try
            {
                await Task.Delay(0);

                WebStreamObject obj = new WebStreamObject();
                // A nonzero code from the request is returned as it is, and the local file is not
                // touched.
                retval = await WebHelpers.GetHttpWebRequest(request, obj, cancellationtoken);
                if (retval == 0)
                {
                    // Any earlier copy is removed before writing, so the file holds only this
                    // download.
                    if (FileHelper.FileExists(filename))
                        FileHelper.DeleteFile(filename);

                    XmlReaderSettings xmlrso = new XmlReaderSettings() { Async = true };

                    // The XmlReader opens the URI itself, separately from the request above.
                    using (XmlReader xmlr = XmlReader.Create(request, xmlrso))
                    using (Stream stream = FileHelper.OpenWrite(filename))
                    using (XmlWriter xmlw = XmlWriter.Create(stream))
                    {
                        // WriteNode with true copies the whole document, default attributes
                        // included, into the file.
                        xmlw.WriteNode(xmlr, true);

                        retval = 0;
                        return retval;
                    }
                }
            }
            catch (Exception ex)
            {
                if (FileHelper.FileExists(filename))
                    FileHelper.DeleteFile(filename);

                // Cancellation is checked before the exception type, so a timeout that cancels the
                // token yields 98 even if the exception was FileNotFoundException.
                if (cancellationtoken.IsCancellationRequested)
                    return 98;

                if (ex.GetType() == typeof(System.IO.FileNotFoundException))
                    return ErrorConstants.ERR_FILE_NOT_FOUND;

                // Return 99, because nothing server response
                return 99;
            }

            return retval;
        }
    }
}
