/*
 * Holds the settings of one modem data-transmission slot as bindable properties for a settings
 * editor: target server type, schedule, content, FTP and HTTP endpoints, basic authentication and
 * access. UpdateParameter reads the slot's values from a SchemaObject's main menu by keys that end
 * in the slot index. UpdateSchema writes them back under the same keys, so the index given to the
 * constructor picks which of four key sets both methods use. Setters clamp times and ports against
 * limits held in the schema, mark the object Modified and raise change notifications, and Modified
 * in turn drives the OnModifiedChanged event. An editor copy is filled with CopyParameterToEditor,
 * and its changes are carried back with CopyParameterFromEditor.
 */
using System;
using System.Collections.Generic;

using System.Linq.Expressions;
using System.Runtime.CompilerServices;

using MvvmCross.ViewModels;

using Commander.Core.Base.Model.Config;

using Commander.Core.Lng;

using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Schema.Converters.Parameter.ModemSettings;
using Commander.Core.Schema.Converters.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.ModemSettings.Constants;
using Commander.Core.Schema.Helper.Schema;

using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.ModemSettings
{
    #region ModemDataTransmissionObject

    /// <summary>
    /// Every setter here uses RaisePropertyChanged from MvxNotifyPropertyChanged with a lambda that
    /// names the property. A renamed property therefore keeps its notification in step.
    /// </summary>
    public class ModemDataTransmissionObject : MvxNotifyPropertyChanged
    {
        #region variables

        /// <summary>
        /// Slot number that selects the schema keys; the constructor always overwrites this
        /// initializer. Neither switch in UpdateParameter or UpdateSchema has a default case, so
        /// any number other than 1 to 4 makes both methods do nothing.
        /// </summary>
        private readonly int _index = 1;

        /// <summary>
        /// Enum-valued fields start at their enum's default value, and the string and port fields
        /// below start with the values shown. These stand until UpdateParameter finds a matching
        /// schema item or a copy replaces them.
        /// </summary>
        private DataTransmissionParameterTargetServerType _targetservertype;
        /// <summary>
        /// Interval and offset are kept as text in the same form as these defaults. They are turned
        /// into TimeSpan values only for clamping inside their setters.
        /// </summary>
        private string _interval = "01:00:00";
        private string _offset = "00:01:19";
        private DataTransmissionParameterContent _content;
        private string _ftpserver = "mds.datalogger.example";
        private string _ftpusername = "";
        private string _ftppassword = "";
        private string _ftpdirectory = "";
        /// <summary>
        /// Ports start at 21 and 80. The same numbers are passed to ValueHelper as the second
        /// argument when the port items are parsed on load and formatted on write-back.
        /// </summary>
        private int _ftpport = 21;
        private DataTransmissionParameterFtpMode _ftpmode;
        private string _httpserver = "mds.datalogger.example";
        private string _httppath = "/Web-Service/transmission.php";
        private int _httpport = 80;

        /// <summary>
        /// Records that the loaded schema has at least one of the three HTTP basic authentication
        /// items for this slot. UpdateSchema writes those three items back only while this is true.
        /// </summary>
        private bool _basicauthenticationactive = false;
        private CommonSettingsParameterOnOff _basicauthentication;
        private string _basicusername = "";
        private string _basicpassword = "";

        /// <summary>
        /// Plays the same role for the access combo: it is set only when that item exists as a
        /// SchemaItemCombo, and it gates the write-back of Access.
        /// </summary>
        private bool _accessactive = false;
        private ModemSettingsParameterAccess _access;

        /// <summary>
        /// Shared language manager used by the string indexer, so bindings can look up translated
        /// labels by key.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// Set by every setter that changes a value, and cleared after loading, writing back or
        /// copying. Changes go through the Modified property so that PropertyChanged and
        /// OnModifiedChanged fire.
        /// </summary>
        private bool _modified = false;

        /// <summary>
        /// Supplies the main menu that holds the slot's items and, through Parameter.ModemSettings,
        /// the limits and combo lists. The setters for Interval, Offset, FtpPort and HttpPort
        /// dereference it on every non-empty assignment, so it must not be null when they run.
        /// </summary>
        private SchemaObject _schema = null;

        #endregion variables

        #region constructors

        /// <summary>
        /// Stores the slot index and schema without reading any values. Fields keep their initial
        /// defaults until UpdateParameter or a copy fills them.
        /// </summary>
        public ModemDataTransmissionObject(SchemaObject schema, int index)
        {
            _index = index;

            _schema = schema;
        }

        #endregion constructors

        #region eventhandling

        /// <summary>
        /// Delegate for OnModifiedChanged; the object itself is the sender and the arguments are an
        /// empty EventArgs.
        /// </summary>
        public delegate void DataTransmissionModifiedChangedEvent(object sender, EventArgs e);
        public event DataTransmissionModifiedChangedEvent OnModifiedChanged;

        /// <summary>
        /// Raises OnModifiedChanged only if a handler is attached and Modified is true. Listeners
        /// therefore hear when the object becomes dirty, but not when the flag is cleared again.
        /// </summary>
        public void CallModifiedChanged()
        {
            if (OnModifiedChanged != null)
            {
                // The Modified setter calls this method after every change of the flag; this check
                // filters out the change back to false.
                if (Modified)
                {
                    OnModifiedChanged(this, new EventArgs());
                }
            }
        }

        #endregion eventhandling

        #region METHOD

        /// <summary>
        /// Resets only the access flag, so a following UpdateSchema skips the access item until
        /// UpdateParameter or CopyInformation sets the flag again. The basic authentication flag
        /// and all values stay as they are, and no notification is raised.
        /// </summary>
        public void Clear()
        {
            _accessactive = false;
        }

        /// <summary>
        /// Fills this object, used as the editor copy, from item. Values go through the setters, so
        /// clamping and notifications apply. Next the two presence flags are copied, and Modified
        /// is cleared so the fresh editor starts clean. If item is null, both helpers do nothing,
        /// but Modified is still cleared.
        /// </summary>
        public void CopyParameterToEditor(ModemDataTransmissionObject item)
        {
            // Values must be copied before Modified is cleared, because the setter calls inside
            // CopyParameter set the flag to true whenever a value differs.
            CopyParameter(item);
            CopyInformation(item);

            // Setting false here raises PropertyChanged for Modified only if the copy had changed
            // something; OnModifiedChanged is not raised by this reset.
            Modified = false;
        }

        /// <summary>
        /// Takes the editor's values back only if the editor reports Modified; an unchanged editor
        /// leaves this object untouched. The presence flags are not copied on this path, so the
        /// editor cannot change which optional items get written. Modified is read before any null
        /// check, so item must not be null here.
        /// </summary>
        public void CopyParameterFromEditor(ModemDataTransmissionObject item)
        {
            if (item.Modified)
            {
                CopyParameter(item);
            }
        }

        /// <summary>
        /// Copies every editable value from item through the public setters. Each differing value
        /// sets Modified and raises change notifications, and the first such change raises
        /// OnModifiedChanged once. Interval, Offset and both ports are clamped again against this
        /// object's own schema limits, so a value that was valid for item's schema may change here.
        /// A null item does nothing.
        /// </summary>
        private void CopyParameter(ModemDataTransmissionObject item)
        {
            if (item != null)
            {
                // The setters for TargetServerType, Content, FtpMode, BasicAuthentication and
                // Access also raise the matching Selected property, so combo bindings follow the
                // copied values.
                TargetServerType = item.TargetServerType;
                Interval = item.Interval;
                Offset = item.Offset;
                Content = item.Content;

                FtpServer = item.FtpServer;
                FtpUsername = item.FtpUsername;
                FtpPassword = item.FtpPassword;
                FtpDirectory = item.FtpDirectory;
                FtpPort = item.FtpPort;
                FtpMode = item.FtpMode;

                HttpServer = item.HttpServer;
                HttpPath = item.HttpPath;
                HttpPort = item.HttpPort;

                // The authentication and access values are copied even when the presence flags are
                // off; the flags decide only whether UpdateSchema writes these values.
                BasicAuthentication = item.BasicAuthentication;
                BasicUsername = item.BasicUsername;
                BasicPassword = item.BasicPassword;

                Access = item.Access;

                // Clears the flag that the assignments above may have set. The copy counts as a
                // sync, not an edit; this reset raises PropertyChanged for Modified but no
                // OnModifiedChanged.
                Modified = false;
            }
        }
        /// <summary>
        /// Copies the two presence flags straight into the fields, so BasicAuthenticationActive and
        /// AccessActive raise no PropertyChanged here. In this class it is only called by
        /// CopyParameterToEditor.
        /// </summary>
        private void CopyInformation(ModemDataTransmissionObject item)
        {
            if (item != null)
            {
                _basicauthenticationactive = item._basicauthenticationactive;

                _accessactive = item._accessactive;
            }
        }

        #region global functions

        /// <summary>
        /// Loads this slot's values from schema.MainMenu. For each key ending in the slot index,
        /// SchemaHelper.ItemOfIndex looks up an item, and a missing item leaves the current value
        /// untouched. Enum values are taken only from items that are SchemaItemCombo and are
        /// converted by the parameter helpers with this schema. The presence of any authentication
        /// item or of the access combo turns the matching flag on; this method never turns either
        /// flag off. The four cases differ only in the key suffix, so a change to one case must be
        /// repeated in the other three.
        /// </summary>
        public void UpdateParameter(SchemaObject schema)
        {
            // Stored before the switch because the Interval, Offset and port setters called below
            // read their limits from _schema. Setting it afterwards would clamp against the
            // previous schema, or fail if there was none.
            _schema = schema;

            // Every lookup starts at the main menu root; SchemaHelper.ItemOfIndex is given that
            // root and a key string.
            SchemaItem root = schema.MainMenu;
            SchemaItem item;

            // Example: an object built with index 3 reads mrl-ftp-port-3, mrl-http-path-3 and
            // MRL_DATA_TRANSMISSION_ACCESS_3. With index 5 no case matches, nothing is read and
            // Modified keeps whatever value it had.
            switch (_index)
            {
                case 1:
                    item = SchemaHelper.ItemOfIndex(root, "mrl-target-server-type-1");
                    if (item != null)
                    {
                        // A non-combo item under this key is ignored, so TargetServerType keeps
                        // its previous value.
                        if (item is SchemaItemCombo)
                        {
                            // This overload maps the item's raw value to the enum using this
                            // schema. UpdateSchema calls an overload of the same name with an enum
                            // argument for the opposite direction.
                            TargetServerType = ModemSettingsParameterHelpers.DataTransmissionTargetServerType(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-interval-1");
                    if (item != null)
                    {
                        // Assigned through the setter, so an interval outside the schema's minimum
                        // and maximum is clamped before it is stored.
                        Interval = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-offset-1");
                    if (item != null)
                    {
                        // The offset is clamped the same way against the offset limits.
                        Offset = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-content-1");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            // Content follows the same combo-only rule as the target server type.
                            Content = ModemSettingsParameterHelpers.DataTransmissionContent(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-server-name-1");
                    if (item != null)
                    {
                        // Server names, user names, passwords, directories and paths are taken as
                        // plain text with no checks beyond the change comparison in their setters.
                        FtpServer = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-user-name-1");
                    if (item != null)
                    {
                        FtpUsername = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-password-1");
                    if (item != null)
                    {
                        FtpPassword = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-directory-1");
                    if (item != null)
                    {
                        FtpDirectory = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-port-1");
                    if (item != null)
                    {
                        // The item text is parsed by ValueHelper.StringToInt with 21 as the second
                        // argument. The result is then clamped by the FtpPort setter to the
                        // schema's FTP port range.
                        FtpPort = ValueHelper.StringToInt(item.Value, 21);
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-mode-1");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            // The FTP mode is read only from a combo item, like the other enum
                            // values.
                            FtpMode = ModemSettingsParameterHelpers.DataTransmissionFtpMode(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-server-name-1");
                    if (item != null)
                    {
                        HttpServer = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-path-1");
                    if (item != null)
                    {
                        HttpPath = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-port-1");
                    if (item != null)
                    {
                        // Same as the FTP port, with 80 as the second argument and the HTTP port
                        // range for clamping.
                        HttpPort = ValueHelper.StringToInt(item.Value, 80);
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-network-http-authentication-1");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            // The flag is raised whenever the combo exists, whether or not
                            // BasicAuthentication actually changes value.
                            _basicauthenticationactive = true;

                            BasicAuthentication = CommonSettingsParameterHelpers.OnOff(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-user-name-1");
                    if (item != null)
                    {
                        // The user name and password items also count as presence. The flag is
                        // therefore set even when only one of the three authentication items
                        // exists; UpdateSchema then tries all three keys and skips those it does
                        // not find.
                        _basicauthenticationactive = true;

                        BasicUsername = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-password-1");
                    if (item != null)
                    {
                        _basicauthenticationactive = true;

                        BasicPassword = item.Value;
                    }

                    // This key is upper case with underscores, unlike the other keys, and must be
                    // kept exactly as written to match the schema item.
                    item = SchemaHelper.ItemOfIndex(root, "MRL_DATA_TRANSMISSION_ACCESS_1");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            // Access is marked present only for a combo item; a non-combo item
                            // under this key leaves both the flag and Access unchanged.
                            _accessactive = true;

                            Access = ModemSettingsParameterHelpers.Access(item.Value, schema);
                        }
                    }

                    // The setters above may have marked the object modified. Loading from the
                    // schema is not an edit, so the flag is cleared at the end of each case, and
                    // this reset raises no OnModifiedChanged.
                    Modified = false;
                    break;
                // Slot 2 repeats the slot 1 steps with keys ending in -2, or _2 for the access
                // key.
                case 2:
                    item = SchemaHelper.ItemOfIndex(root, "mrl-target-server-type-2");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            TargetServerType = ModemSettingsParameterHelpers.DataTransmissionTargetServerType(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-interval-2");
                    if (item != null)
                    {
                        Interval = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-offset-2");
                    if (item != null)
                    {
                        Offset = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-content-2");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            Content = ModemSettingsParameterHelpers.DataTransmissionContent(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-server-name-2");
                    if (item != null)
                    {
                        FtpServer = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-user-name-2");
                    if (item != null)
                    {
                        FtpUsername = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-password-2");
                    if (item != null)
                    {
                        FtpPassword = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-directory-2");
                    if (item != null)
                    {
                        FtpDirectory = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-port-2");
                    if (item != null)
                    {
                        // The port parsing and clamping rules are the same as in slot 1.
                        FtpPort = ValueHelper.StringToInt(item.Value, 21);
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-mode-2");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            FtpMode = ModemSettingsParameterHelpers.DataTransmissionFtpMode(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-server-name-2");
                    if (item != null)
                    {
                        HttpServer = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-path-2");
                    if (item != null)
                    {
                        HttpPath = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-port-2");
                    if (item != null)
                    {
                        HttpPort = ValueHelper.StringToInt(item.Value, 80);
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-network-http-authentication-2");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            _basicauthenticationactive = true;

                            BasicAuthentication = CommonSettingsParameterHelpers.OnOff(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-user-name-2");
                    if (item != null)
                    {
                        _basicauthenticationactive = true;

                        BasicUsername = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-password-2");
                    if (item != null)
                    {
                        _basicauthenticationactive = true;

                        BasicPassword = item.Value;
                    }

                    // The access key keeps the same upper-case form here, with the suffix _2.
                    item = SchemaHelper.ItemOfIndex(root, "MRL_DATA_TRANSMISSION_ACCESS_2");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            _accessactive = true;

                            Access = ModemSettingsParameterHelpers.Access(item.Value, schema);
                        }
                    }

                    Modified = false;
                    break;
                // Slot 3 repeats the slot 1 steps with keys ending in -3, or _3 for the access
                // key.
                case 3:
                    item = SchemaHelper.ItemOfIndex(root, "mrl-target-server-type-3");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            TargetServerType = ModemSettingsParameterHelpers.DataTransmissionTargetServerType(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-interval-3");
                    if (item != null)
                    {
                        Interval = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-offset-3");
                    if (item != null)
                    {
                        Offset = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-content-3");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            Content = ModemSettingsParameterHelpers.DataTransmissionContent(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-server-name-3");
                    if (item != null)
                    {
                        FtpServer = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-user-name-3");
                    if (item != null)
                    {
                        FtpUsername = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-password-3");
                    if (item != null)
                    {
                        FtpPassword = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-directory-3");
                    if (item != null)
                    {
                        FtpDirectory = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-port-3");
                    if (item != null)
                    {
                        FtpPort = ValueHelper.StringToInt(item.Value, 21);
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-mode-3");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            FtpMode = ModemSettingsParameterHelpers.DataTransmissionFtpMode(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-server-name-3");
                    if (item != null)
                    {
                        HttpServer = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-path-3");
                    if (item != null)
                    {
                        HttpPath = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-port-3");
                    if (item != null)
                    {
                        HttpPort = ValueHelper.StringToInt(item.Value, 80);
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-network-http-authentication-3");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            _basicauthenticationactive = true;

                            BasicAuthentication = CommonSettingsParameterHelpers.OnOff(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-user-name-3");
                    if (item != null)
                    {
                        _basicauthenticationactive = true;

                        BasicUsername = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-password-3");
                    if (item != null)
                    {
                        _basicauthenticationactive = true;

                        BasicPassword = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "MRL_DATA_TRANSMISSION_ACCESS_3");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            _accessactive = true;

                            Access = ModemSettingsParameterHelpers.Access(item.Value, schema);
                        }
                    }

                    Modified = false;
                    break;
                // Slot 4 repeats the slot 1 steps with keys ending in -4, or _4 for the access
                // key; no key set exists beyond this slot.
                case 4:
                    item = SchemaHelper.ItemOfIndex(root, "mrl-target-server-type-4");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            TargetServerType = ModemSettingsParameterHelpers.DataTransmissionTargetServerType(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-interval-4");
                    if (item != null)
                    {
                        Interval = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-offset-4");
                    if (item != null)
                    {
                        Offset = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-content-4");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            Content = ModemSettingsParameterHelpers.DataTransmissionContent(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-server-name-4");
                    if (item != null)
                    {
                        FtpServer = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-user-name-4");
                    if (item != null)
                    {
                        FtpUsername = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-password-4");
                    if (item != null)
                    {
                        FtpPassword = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-directory-4");
                    if (item != null)
                    {
                        FtpDirectory = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-port-4");
                    if (item != null)
                    {
                        FtpPort = ValueHelper.StringToInt(item.Value, 21);
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-mode-4");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            FtpMode = ModemSettingsParameterHelpers.DataTransmissionFtpMode(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-server-name-4");
                    if (item != null)
                    {
                        HttpServer = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-path-4");
                    if (item != null)
                    {
                        HttpPath = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-port-4");
                    if (item != null)
                    {
                        HttpPort = ValueHelper.StringToInt(item.Value, 80);
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-network-http-authentication-4");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            _basicauthenticationactive = true;

                            BasicAuthentication = CommonSettingsParameterHelpers.OnOff(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-user-name-4");
                    if (item != null)
                    {
                        _basicauthenticationactive = true;

                        BasicUsername = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-password-4");
                    if (item != null)
                    {
                        _basicauthenticationactive = true;

                        BasicPassword = item.Value;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "MRL_DATA_TRANSMISSION_ACCESS_4");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            _accessactive = true;

                            Access = ModemSettingsParameterHelpers.Access(item.Value, schema);
                        }
                    }

                    Modified = false;
                    break;
            }
        }

        /// <summary>
        /// Writes this slot's values into schema.MainMenu under the same keys UpdateParameter
        /// reads, and adopts schema as the object's current schema. Items that are not found are
        /// skipped; the method only sets Value on items it finds. Enum values are converted through
        /// the parameter helpers and formatted by ValueHelper.ByteToString, and ports by
        /// ValueHelper.IntToString. Authentication and access items are written only when their
        /// presence flags are set. Unlike UpdateParameter, the enum keys are written whatever the
        /// item's type, with no SchemaItemCombo check.
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            // Stored first so that later setter calls and the combo list properties use the schema
            // that is being written.
            _schema = schema;

            SchemaItem root = schema.MainMenu;
            SchemaItem item;

            switch (_index)
            {
                case 1:
                    item = SchemaHelper.ItemOfIndex(root, "mrl-target-server-type-1");
                    if (item != null)
                    {
                        // ByteToString receives the helper's mapping of the current value. Its
                        // second argument is the mapping of
                        // DataTransmissionParameterTargetServerType.Off for this schema, converted
                        // to text, and that argument is evaluated on every call.
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.DataTransmissionTargetServerType(TargetServerType, schema), ModemSettingsParameterHelpers.DataTransmissionTargetServerType(DataTransmissionParameterTargetServerType.Off, schema).ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-interval-1");
                    if (item != null)
                    {
                        // Interval and Offset are stored as text and go into the item unchanged;
                        // their setters have already clamped them.
                        item.Value = Interval;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-offset-1");
                    if (item != null)
                    {
                        item.Value = Offset;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-content-1");
                    if (item != null)
                    {
                        // For content, the second argument is built from
                        // DataTransmissionParameterContent.Data; for FTP mode it comes from
                        // Active, for authentication from Off and for access from Modem.
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.DataTransmissionContent(Content, schema), ModemSettingsParameterHelpers.DataTransmissionContent(DataTransmissionParameterContent.Data, schema).ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-server-name-1");
                    if (item != null)
                    {
                        item.Value = FtpServer;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-user-name-1");
                    if (item != null)
                    {
                        item.Value = FtpUsername;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-password-1");
                    if (item != null)
                    {
                        item.Value = FtpPassword;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-directory-1");
                    if (item != null)
                    {
                        item.Value = FtpDirectory;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-port-1");
                    if (item != null)
                    {
                        // 21.ToString() supplies the text 21 as the second argument, the same
                        // number used when the item is parsed on load.
                        item.Value = ValueHelper.IntToString(FtpPort, 21.ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-mode-1");
                    if (item != null)
                    {
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.DataTransmissionFtpMode(FtpMode, schema), ModemSettingsParameterHelpers.DataTransmissionFtpMode(DataTransmissionParameterFtpMode.Active, schema).ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-server-name-1");
                    if (item != null)
                    {
                        item.Value = HttpServer;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-path-1");
                    if (item != null)
                    {
                        item.Value = HttpPath;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-port-1");
                    if (item != null)
                    {
                        item.Value = ValueHelper.IntToString(HttpPort, 80.ToString());
                    }

                    // This block is skipped entirely when the loaded schema had none of the
                    // authentication items. Values edited for such a slot stay in this object but
                    // are not written.
                    if (_basicauthenticationactive)
                    {
                        item = SchemaHelper.ItemOfIndex(root, "mrl-network-http-authentication-1");
                        if (item != null)
                        {
                            // The on or off value is converted with CommonSettingsParameterHelpers
                            // rather than the modem helpers, matching how it was read.
                            item.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.OnOff(BasicAuthentication, schema), CommonSettingsParameterHelpers.OnOff(CommonSettingsParameterOnOff.Off, schema).ToString());
                        }

                        item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-user-name-1");
                        if (item != null)
                        {
                            item.Value = BasicUsername;
                        }

                        item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-password-1");
                        if (item != null)
                        {
                            item.Value = BasicPassword;
                        }
                    }

                    // Access is written only if the access combo was present on load, or if the
                    // flag was copied into this editor; Clear turns the flag off.
                    if (_accessactive)
                    {
                        item = SchemaHelper.ItemOfIndex(root, "MRL_DATA_TRANSMISSION_ACCESS_1");
                        if (item != null)
                        {
                            item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.Access(Access, schema), ModemSettingsParameterHelpers.Access(ModemSettingsParameterAccess.Modem, schema).ToString());
                        }
                    }

                    // The values now match the schema, so the object is marked clean.
                    Modified = false;
                    break;
                // Slot 2 write-back is identical to slot 1 apart from the key suffix.
                case 2:
                    item = SchemaHelper.ItemOfIndex(root, "mrl-target-server-type-2");
                    if (item != null)
                    {
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.DataTransmissionTargetServerType(TargetServerType, schema), ModemSettingsParameterHelpers.DataTransmissionTargetServerType(DataTransmissionParameterTargetServerType.Off, schema).ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-interval-2");
                    if (item != null)
                    {
                        item.Value = Interval;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-offset-2");
                    if (item != null)
                    {
                        item.Value = Offset;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-content-2");
                    if (item != null)
                    {
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.DataTransmissionContent(Content, schema), ModemSettingsParameterHelpers.DataTransmissionContent(DataTransmissionParameterContent.Data, schema).ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-server-name-2");
                    if (item != null)
                    {
                        item.Value = FtpServer;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-user-name-2");
                    if (item != null)
                    {
                        item.Value = FtpUsername;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-password-2");
                    if (item != null)
                    {
                        item.Value = FtpPassword;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-directory-2");
                    if (item != null)
                    {
                        item.Value = FtpDirectory;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-port-2");
                    if (item != null)
                    {
                        item.Value = ValueHelper.IntToString(FtpPort, 21.ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-mode-2");
                    if (item != null)
                    {
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.DataTransmissionFtpMode(FtpMode, schema), ModemSettingsParameterHelpers.DataTransmissionFtpMode(DataTransmissionParameterFtpMode.Active, schema).ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-server-name-2");
                    if (item != null)
                    {
                        item.Value = HttpServer;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-path-2");
                    if (item != null)
                    {
                        item.Value = HttpPath;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-port-2");
                    if (item != null)
                    {
                        item.Value = ValueHelper.IntToString(HttpPort, 80.ToString());
                    }

                    if (_basicauthenticationactive)
                    {
                        item = SchemaHelper.ItemOfIndex(root, "mrl-network-http-authentication-2");
                        if (item != null)
                        {
                            item.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.OnOff(BasicAuthentication, schema), CommonSettingsParameterHelpers.OnOff(CommonSettingsParameterOnOff.Off, schema).ToString());
                        }

                        item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-user-name-2");
                        if (item != null)
                        {
                            item.Value = BasicUsername;
                        }

                        item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-password-2");
                        if (item != null)
                        {
                            item.Value = BasicPassword;
                        }
                    }

                    if (_accessactive)
                    {
                        item = SchemaHelper.ItemOfIndex(root, "MRL_DATA_TRANSMISSION_ACCESS_2");
                        if (item != null)
                        {
                            item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.Access(Access, schema), ModemSettingsParameterHelpers.Access(ModemSettingsParameterAccess.Modem, schema).ToString());
                        }
                    }

                    Modified = false;
                    break;
                // Slot 3 write-back is identical to slot 1 apart from the key suffix.
                case 3:
                    item = SchemaHelper.ItemOfIndex(root, "mrl-target-server-type-3");
                    if (item != null)
                    {
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.DataTransmissionTargetServerType(TargetServerType, schema), ModemSettingsParameterHelpers.DataTransmissionTargetServerType(DataTransmissionParameterTargetServerType.Off, schema).ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-interval-3");
                    if (item != null)
                    {
                        item.Value = Interval;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-offset-3");
                    if (item != null)
                    {
                        item.Value = Offset;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-content-3");
                    if (item != null)
                    {
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.DataTransmissionContent(Content, schema), ModemSettingsParameterHelpers.DataTransmissionContent(DataTransmissionParameterContent.Data, schema).ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-server-name-3");
                    if (item != null)
                    {
                        item.Value = FtpServer;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-user-name-3");
                    if (item != null)
                    {
                        item.Value = FtpUsername;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-password-3");
                    if (item != null)
                    {
                        item.Value = FtpPassword;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-directory-3");
                    if (item != null)
                    {
                        item.Value = FtpDirectory;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-port-3");
                    if (item != null)
                    {
                        item.Value = ValueHelper.IntToString(FtpPort, 21.ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-mode-3");
                    if (item != null)
                    {
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.DataTransmissionFtpMode(FtpMode, schema), ModemSettingsParameterHelpers.DataTransmissionFtpMode(DataTransmissionParameterFtpMode.Active, schema).ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-server-name-3");
                    if (item != null)
                    {
                        item.Value = HttpServer;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-path-3");
                    if (item != null)
                    {
                        item.Value = HttpPath;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-port-3");
                    if (item != null)
                    {
                        item.Value = ValueHelper.IntToString(HttpPort, 80.ToString());
                    }

                    if (_basicauthenticationactive)
                    {
                        item = SchemaHelper.ItemOfIndex(root, "mrl-network-http-authentication-3");
                        if (item != null)
                        {
                            item.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.OnOff(BasicAuthentication, schema), CommonSettingsParameterHelpers.OnOff(CommonSettingsParameterOnOff.Off, schema).ToString());
                        }

                        item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-user-name-3");
                        if (item != null)
                        {
                            item.Value = BasicUsername;
                        }

                        item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-password-3");
                        if (item != null)
                        {
                            item.Value = BasicPassword;
                        }
                    }

                    if (_accessactive)
                    {
                        item = SchemaHelper.ItemOfIndex(root, "MRL_DATA_TRANSMISSION_ACCESS_3");
                        if (item != null)
                        {
                            item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.Access(Access, schema), ModemSettingsParameterHelpers.Access(ModemSettingsParameterAccess.Modem, schema).ToString());
                        }
                    }

                    Modified = false;
                    break;
                // Slot 4 write-back is identical to slot 1 apart from the key suffix.
                case 4:
                    item = SchemaHelper.ItemOfIndex(root, "mrl-target-server-type-4");
                    if (item != null)
                    {
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.DataTransmissionTargetServerType(TargetServerType, schema), ModemSettingsParameterHelpers.DataTransmissionTargetServerType(DataTransmissionParameterTargetServerType.Off, schema).ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-interval-4");
                    if (item != null)
                    {
                        item.Value = Interval;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-offset-4");
                    if (item != null)
                    {
                        item.Value = Offset;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-content-4");
                    if (item != null)
                    {
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.DataTransmissionContent(Content, schema), ModemSettingsParameterHelpers.DataTransmissionContent(DataTransmissionParameterContent.Data, schema).ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-server-name-4");
                    if (item != null)
                    {
                        item.Value = FtpServer;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-user-name-4");
                    if (item != null)
                    {
                        item.Value = FtpUsername;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-password-4");
                    if (item != null)
                    {
                        item.Value = FtpPassword;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-directory-4");
                    if (item != null)
                    {
                        item.Value = FtpDirectory;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-port-4");
                    if (item != null)
                    {
                        item.Value = ValueHelper.IntToString(FtpPort, 21.ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-ftp-mode-4");
                    if (item != null)
                    {
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.DataTransmissionFtpMode(FtpMode, schema), ModemSettingsParameterHelpers.DataTransmissionFtpMode(DataTransmissionParameterFtpMode.Active, schema).ToString());
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-server-name-4");
                    if (item != null)
                    {
                        item.Value = HttpServer;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-path-4");
                    if (item != null)
                    {
                        item.Value = HttpPath;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-http-port-4");
                    if (item != null)
                    {
                        item.Value = ValueHelper.IntToString(HttpPort, 80.ToString());
                    }

                    if (_basicauthenticationactive)
                    {
                        item = SchemaHelper.ItemOfIndex(root, "mrl-network-http-authentication-4");
                        if (item != null)
                        {
                            item.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.OnOff(BasicAuthentication, schema), CommonSettingsParameterHelpers.OnOff(CommonSettingsParameterOnOff.Off, schema).ToString());
                        }

                        item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-user-name-4");
                        if (item != null)
                        {
                            item.Value = BasicUsername;
                        }

                        item = SchemaHelper.ItemOfIndex(root, "mrl-http-basic-password-4");
                        if (item != null)
                        {
                            item.Value = BasicPassword;
                        }
                    }

                    if (_accessactive)
                    {
                        item = SchemaHelper.ItemOfIndex(root, "MRL_DATA_TRANSMISSION_ACCESS_4");
                        if (item != null)
                        {
                            item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.Access(Access, schema), ModemSettingsParameterHelpers.Access(ModemSettingsParameterAccess.Modem, schema).ToString());
                        }
                    }

                    // As in the other cases, an index outside 1 to 4 never reaches this reset.
                    Modified = false;
                    break;
            }
        }

        #endregion global functions

        #endregion METHOD

        #region properties

        /// <summary>
        /// Read-only slot number given to the constructor.
        /// </summary>
        public int Index
        {
            get { return _index; }
        }

        /// <summary>
        /// A different value marks the object modified and raises PropertyChanged for both this
        /// property and SelectedTargetServerType, since the selected pair is computed from the same
        /// field. Assigning the current value does nothing.
        /// </summary>
        public DataTransmissionParameterTargetServerType TargetServerType
        {
            get { return _targetservertype; }
            set
            {
                if (_targetservertype != value)
                {
                    _targetservertype = value;

                    Modified = true;
                    RaisePropertyChanged(() => TargetServerType);

                    RaisePropertyChanged(() => SelectedTargetServerType);
                }
            }
        }
        /// <summary>
        /// A non-empty value is clamped into the schema's data-transmission interval range, using
        /// TimeSpan values from ValueHelper.MelvatoTimeToTimeSpan for the comparison. When out of
        /// range, the limit string itself is stored. For example, with a minimum of 00:05:00,
        /// assigning 00:02:00 stores 00:05:00, while a value between the limits is kept as typed.
        /// </summary>
        public string Interval
        {
            get { return _interval; }
            set
            {
                // Null or empty text skips the clamp and the schema is not touched, so it reaches
                // the comparison below unchanged and can be stored.
                if (!string.IsNullOrEmpty(value))
                {
                    if (ValueHelper.MelvatoTimeToTimeSpan(value) < ValueHelper.MelvatoTimeToTimeSpan(_schema.Parameter.ModemSettings.DataTransmissionIntervalMinimum))
                    {
                        value = _schema.Parameter.ModemSettings.DataTransmissionIntervalMinimum;
                    }
                    else if (ValueHelper.MelvatoTimeToTimeSpan(value) > ValueHelper.MelvatoTimeToTimeSpan(_schema.Parameter.ModemSettings.DataTransmissionIntervalMaximum))
                    {
                        value = _schema.Parameter.ModemSettings.DataTransmissionIntervalMaximum;
                    }
                }

                // The comparison runs after clamping. An out-of-range value whose clamped result
                // equals the current value therefore changes nothing and leaves Modified alone.
                if (_interval != value)
                {
                    _interval = value;

                    Modified = true;
                    RaisePropertyChanged(() => Interval);
                }
            }
        }
        /// <summary>
        /// Uses the same clamping as Interval, against the offset minimum and maximum. For example,
        /// with a maximum of 00:59:59, assigning 01:30:00 stores 00:59:59.
        /// </summary>
        public string Offset
        {
            get { return _offset; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (ValueHelper.MelvatoTimeToTimeSpan(value) < ValueHelper.MelvatoTimeToTimeSpan(_schema.Parameter.ModemSettings.DataTransmissionOffsetMinimum))
                    {
                        value = _schema.Parameter.ModemSettings.DataTransmissionOffsetMinimum;
                    }
                    else if (ValueHelper.MelvatoTimeToTimeSpan(value) > ValueHelper.MelvatoTimeToTimeSpan(_schema.Parameter.ModemSettings.DataTransmissionOffsetMaximum))
                    {
                        value = _schema.Parameter.ModemSettings.DataTransmissionOffsetMaximum;
                    }
                }

                if (_offset != value)
                {
                    _offset = value;

                    Modified = true;
                    RaisePropertyChanged(() => Offset);
                }
            }
        }
        /// <summary>
        /// A change of content also refreshes SelectedContent, which is computed from the same
        /// field.
        /// </summary>
        public DataTransmissionParameterContent Content
        {
            get { return _content; }
            set
            {
                if (_content != value)
                {
                    _content = value;

                    Modified = true;
                    RaisePropertyChanged(() => Content);

                    RaisePropertyChanged(() => SelectedContent);
                }
            }
        }

        /// <summary>
        /// The text setters do no validation, only change detection, Modified and notification. The
        /// string comparison is ordinal and case-sensitive, so a change of letter case alone counts
        /// as a change.
        /// </summary>
        public string FtpServer
        {
            get { return _ftpserver; }
            set
            {
                if (_ftpserver != value)
                {
                    _ftpserver = value;

                    Modified = true;
                    RaisePropertyChanged(() => FtpServer);
                }
            }
        }
        public string FtpUsername
        {
            get { return _ftpusername; }
            set
            {
                if (_ftpusername != value)
                {
                    _ftpusername = value;

                    Modified = true;
                    RaisePropertyChanged(() => FtpUsername);
                }
            }
        }
        public string FtpPassword
        {
            get { return _ftppassword; }
            set
            {
                if (_ftppassword != value)
                {
                    _ftppassword = value;

                    Modified = true;
                    RaisePropertyChanged(() => FtpPassword);
                }
            }
        }
        public string FtpDirectory
        {
            get { return _ftpdirectory; }
            set
            {
                if (_ftpdirectory != value)
                {
                    _ftpdirectory = value;

                    Modified = true;
                    RaisePropertyChanged(() => FtpDirectory);
                }
            }
        }
        /// <summary>
        /// The value is clamped into the schema's FTP port range before the comparison. For
        /// example, with a range of 1 to 65535, 0 becomes 1 and 70000 becomes 65535. The limits are
        /// read on every assignment, including those from UpdateParameter and CopyParameter, so
        /// _schema must be set.
        /// </summary>
        public int FtpPort
        {
            get { return _ftpport; }
            set
            {
                if (value < _schema.Parameter.ModemSettings.DataTransmissionFtpPortMinimum)
                {
                    value = _schema.Parameter.ModemSettings.DataTransmissionFtpPortMinimum;
                }
                else if (value > _schema.Parameter.ModemSettings.DataTransmissionFtpPortMaximum)
                {
                    value = _schema.Parameter.ModemSettings.DataTransmissionFtpPortMaximum;
                }

                if (_ftpport != value)
                {
                    _ftpport = value;

                    Modified = true;
                    RaisePropertyChanged(() => FtpPort);
                }
            }
        }
        /// <summary>
        /// A change of FTP mode also refreshes SelectedFtpMode.
        /// </summary>
        public DataTransmissionParameterFtpMode FtpMode
        {
            get { return _ftpmode; }
            set
            {
                if (_ftpmode != value)
                {
                    _ftpmode = value;

                    Modified = true;
                    RaisePropertyChanged(() => FtpMode);

                    RaisePropertyChanged(() => SelectedFtpMode);
                }
            }
        }

        public string HttpServer
        {
            get { return _httpserver; }
            set
            {
                if (_httpserver != value)
                {
                    _httpserver = value;

                    Modified = true;
                    RaisePropertyChanged(() => HttpServer);
                }
            }
        }
        /// <summary>
        /// An empty path is accepted and written back as empty text.
        /// </summary>
        public string HttpPath
        {
            get { return _httppath; }
            set
            {
                if (_httppath != value)
                {
                    _httppath = value;

                    Modified = true;
                    RaisePropertyChanged(() => HttpPath);
                }
            }
        }
        /// <summary>
        /// Uses the same clamping as FtpPort, against the HTTP port limits; for example, a value
        /// above the maximum is stored as the maximum.
        /// </summary>
        public int HttpPort
        {
            get { return _httpport; }
            set
            {
                if (value < _schema.Parameter.ModemSettings.DataTransmissionHttpPortMinimum)
                {
                    value = _schema.Parameter.ModemSettings.DataTransmissionHttpPortMinimum;
                }
                else if (value > _schema.Parameter.ModemSettings.DataTransmissionHttpPortMaximum)
                {
                    value = _schema.Parameter.ModemSettings.DataTransmissionHttpPortMaximum;
                }

                if (_httpport != value)
                {
                    _httpport = value;

                    Modified = true;
                    RaisePropertyChanged(() => HttpPort);
                }
            }
        }

        /// <summary>
        /// Read-only view of the authentication presence flag, set by UpdateParameter or
        /// CopyInformation. It raises no change notification when the flag changes, so bindings see
        /// the value as of their own refresh.
        /// </summary>
        public bool BasicAuthenticationActive
        {
            get { return _basicauthenticationactive; }
        }
        /// <summary>
        /// The on or off choice itself. It is written back to the schema only while
        /// BasicAuthenticationActive is true, and a change refreshes SelectedBasicAuthentication.
        /// </summary>
        public CommonSettingsParameterOnOff BasicAuthentication
        {
            get { return _basicauthentication; }
            set
            {
                if (_basicauthentication != value)
                {
                    _basicauthentication = value;

                    Modified = true;
                    RaisePropertyChanged(() => BasicAuthentication);

                    RaisePropertyChanged(() => SelectedBasicAuthentication);
                }
            }
        }
        public string BasicUsername
        {
            get { return _basicusername; }
            set
            {
                if (_basicusername != value)
                {
                    _basicusername = value;

                    Modified = true;
                    RaisePropertyChanged(() => BasicUsername);
                }
            }
        }
        public string BasicPassword
        {
            get { return _basicpassword; }
            set
            {
                if (_basicpassword != value)
                {
                    _basicpassword = value;

                    Modified = true;
                    RaisePropertyChanged(() => BasicPassword);
                }
            }
        }

        /// <summary>
        /// Read-only view of the access presence flag; like BasicAuthenticationActive, it raises no
        /// change notification.
        /// </summary>
        public bool AccessActive
        {
            get { return _accessactive; }
        }
        /// <summary>
        /// Written back only while AccessActive is true; a change refreshes SelectedAccess.
        /// </summary>
        public ModemSettingsParameterAccess Access
        {
            get { return _access; }
            set
            {
                if (_access != value)
                {
                    _access = value;

                    Modified = true;
                    RaisePropertyChanged(() => Access);

                    RaisePropertyChanged(() => SelectedAccess);
                }
            }
        }

        /// <summary>
        /// Combo list for the target server type, read straight from the schema's modem settings on
        /// each access. A schema replaced by UpdateParameter or UpdateSchema is not announced for
        /// this property.
        /// </summary>
        public Dictionary<DataTransmissionParameterTargetServerType, string> TargetServerTypeComboItems
        {
            get
            {
                return _schema.Parameter.ModemSettings.DataTransmissionTargetServerTypeComboItems;
            }
        }
        /// <summary>
        /// Finds the combo entry whose key equals the current type. If the list lacks it, a pair is
        /// built from the value and the text a fresh
        /// DataTransmissionParameterTargetServerTypeValueConverter gives it, so the binding always
        /// receives a pair for the current value. The setter forwards only the key to
        /// TargetServerType; the entry's text is ignored.
        /// </summary>
        public KeyValuePair<DataTransmissionParameterTargetServerType, string> SelectedTargetServerType
        {
            get
            {
                // The scan is linear over the dictionary's entries and returns the first key
                // match; keys in a dictionary are unique, so at most one can match.
                foreach (KeyValuePair<DataTransmissionParameterTargetServerType, string> item in TargetServerTypeComboItems)
                {
                    if (item.Key == _targetservertype)
                    {
                        return item;
                    }
                }

                // Convert is called with the value only; target type, parameter and culture are
                // passed as null, and the result is cast to string.
                DataTransmissionParameterTargetServerTypeValueConverter conv = new DataTransmissionParameterTargetServerTypeValueConverter();
                return new KeyValuePair<DataTransmissionParameterTargetServerType, string>(_targetservertype, (string)conv.Convert(_targetservertype, null, null, null));
            }
            set
            {
                TargetServerType = value.Key;
            }
        }
        /// <summary>
        /// Combo list for content, read from the schema on each access like the other lists.
        /// </summary>
        public Dictionary<DataTransmissionParameterContent, string> ContentComboItems
        {
            get
            {
                return _schema.Parameter.ModemSettings.DataTransmissionContentComboItems;
            }
        }
        /// <summary>
        /// Works like SelectedTargetServerType: it returns the matching list entry, or a pair built
        /// by DataTransmissionParameterContentValueConverter when the current content is not
        /// listed. The setter routes through Content.
        /// </summary>
        public KeyValuePair<DataTransmissionParameterContent, string> SelectedContent
        {
            get
            {
                foreach (KeyValuePair<DataTransmissionParameterContent, string> item in ContentComboItems)
                {
                    if (item.Key == _content)
                    {
                        return item;
                    }
                }

                DataTransmissionParameterContentValueConverter conv = new DataTransmissionParameterContentValueConverter();
                return new KeyValuePair<DataTransmissionParameterContent, string>(_content, (string)conv.Convert(_content, null, null, null));
            }
            set
            {
                Content = value.Key;
            }
        }
        /// <summary>
        /// Combo list for the FTP mode, taken from the current schema.
        /// </summary>
        public Dictionary<DataTransmissionParameterFtpMode, string> FtpModeComboItems
        {
            get
            {
                return _schema.Parameter.ModemSettings.DataTransmissionFtpModeComboItems;
            }
        }
        /// <summary>
        /// Returns the listed entry for the current FTP mode, or a converter-built pair if it is
        /// missing; setting forwards the key to FtpMode.
        /// </summary>
        public KeyValuePair<DataTransmissionParameterFtpMode, string> SelectedFtpMode
        {
            get
            {
                foreach (KeyValuePair<DataTransmissionParameterFtpMode, string> item in FtpModeComboItems)
                {
                    if (item.Key == _ftpmode)
                    {
                        return item;
                    }
                }

                DataTransmissionParameterFtpModeValueConverter conv = new DataTransmissionParameterFtpModeValueConverter();
                return new KeyValuePair<DataTransmissionParameterFtpMode, string>(_ftpmode, (string)conv.Convert(_ftpmode, null, null, null));
            }
            set
            {
                FtpMode = value.Key;
            }
        }
        /// <summary>
        /// Combo list for the authentication switch, taken from the modem settings of the current
        /// schema.
        /// </summary>
        public Dictionary<CommonSettingsParameterOnOff, string> BasicAuthenticationComboItems
        {
            get
            {
                return _schema.Parameter.ModemSettings.DataTransmissionBasicAuthenticationComboItems;
            }
        }
        /// <summary>
        /// Returns the listed entry for the current on or off value, or a pair from
        /// CommonSettingsParameterOnOffValueConverter if it is missing; setting forwards the key to
        /// BasicAuthentication.
        /// </summary>
        public KeyValuePair<CommonSettingsParameterOnOff, string> SelectedBasicAuthentication
        {
            get
            {
                foreach (KeyValuePair<CommonSettingsParameterOnOff, string> item in BasicAuthenticationComboItems)
                {
                    if (item.Key == _basicauthentication)
                    {
                        return item;
                    }
                }

                CommonSettingsParameterOnOffValueConverter conv = new CommonSettingsParameterOnOffValueConverter();
                return new KeyValuePair<CommonSettingsParameterOnOff, string>(_basicauthentication, (string)conv.Convert(_basicauthentication, null, null, null));
            }
            set
            {
                BasicAuthentication = value.Key;
            }
        }
        /// <summary>
        /// Combo list for access, taken from the current schema.
        /// </summary>
        public Dictionary<ModemSettingsParameterAccess, string> AccessComboItems
        {
            get
            {
                return _schema.Parameter.ModemSettings.DataTransmissionAccessComboItems;
            }
        }
        /// <summary>
        /// Returns the listed entry for the current access value, or a pair from
        /// ModemSettingsParameterAccessValueConverter if it is missing; setting forwards the key to
        /// Access.
        /// </summary>
        public KeyValuePair<ModemSettingsParameterAccess, string> SelectedAccess
        {
            get
            {
                foreach (KeyValuePair<ModemSettingsParameterAccess, string> item in AccessComboItems)
                {
                    if (item.Key == _access)
                    {
                        return item;
                    }
                }

                ModemSettingsParameterAccessValueConverter conv = new ModemSettingsParameterAccessValueConverter();
                return new KeyValuePair<ModemSettingsParameterAccess, string>(_access, (string)conv.Convert(_access, null, null, null));
            }
            set
            {
                Access = value.Key;
            }
        }
        /// <summary>
        /// Central dirty flag. Only a real change raises PropertyChanged and calls
        /// CallModifiedChanged, which forwards to OnModifiedChanged only when the new value is
        /// true. Setting true a second time raises nothing.
        /// </summary>
        public bool Modified
        {
            get { return _modified; }
            set
            {
                if (_modified != value)
                {
                    _modified = value;

                    RaisePropertyChanged(() => Modified);
                    // Called after PropertyChanged, so OnModifiedChanged handlers already see
                    // Modified as true.
                    CallModifiedChanged();
                }
            }
        }

        #endregion properties

        #region properties translation

        /// <summary>
        /// Exposes the current schema, which UpdateParameter and UpdateSchema replace with the
        /// schema they are given.
        /// </summary>
        public SchemaObject Schema { get { return _schema; } }
        /// <summary>
        /// String indexer that returns LngMng.GetString for the given key, so bindings can fetch
        /// translated texts through this object.
        /// </summary>
        public string this[string index] { get { return LngMng.GetString(index); } }

        #endregion properties translation

        #region properties config

        /// <summary>
        /// Passes the shared ConfigObject instance through to bindings.
        /// </summary>
        public ConfigObject Config { get { return ConfigObject.Instance; } }

        #endregion properties config
    }

    #endregion ModemDataTransmissionObject
}
