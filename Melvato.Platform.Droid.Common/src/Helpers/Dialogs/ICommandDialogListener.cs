/*
 * Declares command identifiers, a struct that pairs a command with its label and icon, and the
 * listener that receives the chosen command when a command dialog finishes.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Melvato.Platform.Droid.Common.Helpers.Dialogs
{
    public enum CommandTypes
    {
        None, Connect, Close, Open, OpenDevices, Save, Download, Share, Request
    }

    /// <summary>
    /// Every member after None has an explicit value, so reordering the list leaves the stored
    /// integers unchanged. The comments mark Separator1 to Separator3 as list titles and
    /// ItemCommands as a commands heading, not as actions.
    /// </summary>
    public enum DialogCommands
    {
        /// <summary>
        /// None takes the implicit value 0, directly before Separator1 = 1.
        /// </summary>
        None,
        //Titles
        Separator1              = 1,            //List Title 1
        Separator2              = 2,            //List Title 2
        Separator3              = 3,            //List Title 3
        //Commands
        ItemCommands            = 4,            //Commands

        New                     = 5,            //New
        Edit                    = 6,            //Edit
        Delete                  = 7,            //Delete
        Open                    = 8,            //Open
        OpenRequest             = 9,            //OpenRequest
        Save                    = 10,           //Save
        Clear                   = 11,           //Clear
        Select                  = 12,           //Select

        Transfer                = 13,           //Transfer
        TransferArchive         = 14,           //TransferArchive
        TransferManual          = 15,           //TransferManual
        Upload                  = 16,           //Upload
        UploadComplete          = 17,           //UploadComplete

        Assistant               = 18,           //Assistant
        /// <summary>
        /// Polling and Testmode have no label comments, but their values 19 and 20 keep the running
        /// sequence.
        /// </summary>
        Polling                 = 19,
        Testmode                = 20,
    
        Connect                 = 21,           //Connect
        ScanDevices             = 22,           //ScanDevices
        Plot                    = 23,           //Plot
        Report                  = 24,           //Report
        Export                  = 25,           //Export

        Folder                  = 26,           //Folder
        File                    = 27,           //File
        Picture                 = 28,           //Picture
        Measurement             = 29,           //Measurement
        Station                 = 30,           //Station
        SaveAs                  = 31,           //Save As
        ReturnToConnect         = 32            //Return To Connect
    };

    /// <summary>
    /// One entry of a command dialog. As a struct it is copied on assignment. A default instance
    /// has Command None, a null Label and IconId 0.
    /// </summary>
    public struct CommandDialogValue
    {
        public Melvato.Platform.Droid.Common.Helpers.Dialogs.DialogCommands Command;
        public string Label;
        public int IconId;
    }

    public interface ICommandDialogListener
    {
        /// <summary>
        /// The int id is passed alongside the command. This interface does not fix what the id
        /// means.
        /// </summary>
        void OnFinishCommandDialog(Dialogs.DialogCommands command, int id);
    }
}
