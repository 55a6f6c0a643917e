/*
 * Turns a device schema tree into the ordered list of protocol command strings for one
 * communication job. Populate clears the list, resets the packing state and sets length and count
 * limits from configuration, connection type and system ID. It then picks a walker by job and
 * records whether the job reads or writes. Each walker recurses through menus and tables,
 * producing path reads or "path=value" writes, and feeds every command through StackCommands.
 * Depending on the protocol type, StackCommands either gives each command its own entry or packs
 * several into one entry within the limits. The packing fields carry state from one StackCommands
 * call to the next, so walkers only build correct entries after Populate has reset them.
 */
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Schema.Helper.Discharge;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.ObjectModel;

namespace Commander.Core.Communication.Helpers.CommandList
{
    /// <summary>
    /// Each entry is one message to send, and in packing mode one entry can hold several commands.
    /// Extending the last entry through the indexer raises the collection's replace notification,
    /// while new entries raise add notifications.
    /// </summary>
    public class CommandList : ObservableCollection<string>
    {
        #region Fields

        /// <summary>
        /// When true, the send walkers write every value item whether or not it is modified, and
        /// the send walker holds back pressure values instead of writing them. Populate sets it for
        /// the complete-send and setup jobs and for LoadUnsentParamDevice.
        /// </summary>
        private bool _sendcomplete = false;
        /// <summary>
        /// Read by StackCommands as well as by Populate: schema loading turns packing off, so every
        /// query gets its own entry.
        /// </summary>
        private CommunicationJobs _job;
        /// <summary>
        /// Picks the StackCommands branch. A protocol type that matches neither case adds no
        /// entries at all.
        /// </summary>
        private ProtocolTypes _protocoltype;
        private ProtocolMessages _message;
        /// <summary>
        /// Flag set that decides whether address, station number and ID items are written or held
        /// back. The unsent walker tests the same flags with the opposite result.
        /// </summary>
        private CommunicationSpecialParam _specialparam;
        /// <summary>
        /// Path of the command item that PerformCommand refers to, looked up by CheckTestMode and
        /// CheckLoadComplete.
        /// </summary>
        private string _id;
        /// <summary>
        /// Number of commands packed into the last entry so far. A new entry restarts it at 1.
        /// </summary>
        private int _stackcount = 0;
        /// <summary>
        /// Estimated size of the last entry: the length of each packed command plus the answer
        /// length expected for it. Zero means there is no open entry to append to, which is also
        /// the state AddCommand leaves behind.
        /// </summary>
        private int _commandlength = 0;
        /// <summary>
        /// These starting values are replaced from configuration on every Populate, and the
        /// Bluetooth and system-ID rules there can only lower them.
        /// </summary>
        private int _maxcommandlength = 80;
        private int _maxcommands = 4;
        /// <summary>
        /// Set by the send walkers when they skip or hold back an item that would otherwise count
        /// as written. It is never cleared except by Populate, so it reflects the whole last job.
        /// </summary>
        private bool _hasunsent = false;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Read for every read job and Write for every send job. A null schema or a job outside the
        /// switch leaves the value from the previous Populate, or the enum default before the first
        /// call.
        /// </summary>
        public ProtocolMessages Message
        {
            get { return _message; }
        }

        /// <summary>
        /// True after a send job met items in held-back attribute groups, VALUE_MODE table columns,
        /// or multipurpose items in a schema that has a read-only item. False after any other job.
        /// </summary>
        public bool HasUnsent
        {
            get { return _hasunsent; }
        }

        #endregion Properties

        #region Memebers

        /// <summary>
        /// Rebuilds the list for a new job. Every field is reset first, so a reused instance keeps
        /// nothing from the last job except Message when no walker runs. Each case sets Message
        /// before calling its walker, and some set _sendcomplete first because the walkers read it
        /// while they build commands.
        /// </summary>
        public void Populate(SchemaObject schema, CommunicationJobs job, ProtocolTypes protocoltype, CommunicationSpecialParam specialparam, string id, ConnectionType connectiontype)
        {
            // Removes the previous job's entries. Together with the resets below, this makes sure
            // the first StackCommands call opens a fresh entry instead of appending to an old one.
            Clear();

            _job = job;
            _protocoltype = protocoltype;
            _specialparam = specialparam;
            _sendcomplete = false;
            _hasunsent = false;
            _id = id;
            _stackcount = 0;
            _commandlength = 0;
            _maxcommandlength = Base.Model.Config.ConfigObject.Instance.ProtocolMaxLength;
            _maxcommands = Base.Model.Config.ConfigObject.Instance.ProtocolMaxCommands;

            // The two caps below only lower the limits and never raise them. For example, config
            // limits of 120 and 6 over Bluetooth become 90 and 4, and if the system ID is also
            // below 36000 the second rule lowers the length again to 80.
            if (connectiontype == ConnectionType.Bluetooth)
            {
                if (_maxcommandlength > 90) _maxcommandlength = 90;
                if (_maxcommands > 4) _maxcommands = 4;
            }

            if (schema != null && schema.SystemID < 36000)
            {
                if (_maxcommandlength > 80) _maxcommandlength = 80;
                if (_maxcommands > 4) _maxcommands = 4;
            }

            // With a null schema no walker runs, so the list stays empty and Message keeps its
            // earlier value.
            if (schema != null)
            {
                switch (_job)
                {
                    case CommunicationJobs.LoadParamDevice:
                    case CommunicationJobs.LoadParamDevices:

                        _message = ProtocolMessages.Read;
                        LoadValuesCommands(schema.MainMenu);

                        break;

                    // The main menu is passed twice. The first copy is recursed into, and the
                    // second stays the root against which table references are resolved at every
                    // depth.
                    case CommunicationJobs.LoadPriorityParamDevice:

                        _message = ProtocolMessages.Read;
                        LoadPriorityValuesCommands(schema.MainMenu, schema.MainMenu);

                        break;

                    case CommunicationJobs.LoadDefaultParamDevice:

                        _message = ProtocolMessages.Read;
                        LoadDefaultValuesCommands(schema.MainMenu);

                        break;

                    // _sendcomplete is set before the walk, so every value item in the tree is
                    // written regardless of its Modified flag. Items in held-back attribute groups
                    // still only set HasUnsent.
                    case CommunicationJobs.SendParamDeviceComplete:
                    case CommunicationJobs.SendParamSubdevicesComplete:
                    case CommunicationJobs.SetupDevice:

                        _sendcomplete = true;
                        _message = ProtocolMessages.Write;
                        SendValuesCommands(schema.MainMenu, schema);

                        break;

                    // Without _sendcomplete only items whose Modified flag is set are written.
                    // Pressure values are written here, while complete sends hold them back.
                    case CommunicationJobs.SendParamDeviceModified:
                    case CommunicationJobs.SendParamDevicesModified:
                    case CommunicationJobs.SendParamSubdevicesModified:

                        _message = ProtocolMessages.Write;
                        SendValuesCommands(schema.MainMenu, schema);

                        break;

                    case CommunicationJobs.LoadUnsentParamDevice:

                        _sendcomplete = true;
                        _message = ProtocolMessages.Read;
                        LoadUnsentValuesCommands(schema.MainMenu);

                        break;

                    case CommunicationJobs.LoadSchemaDevice:

                        _message = ProtocolMessages.Read;
                        LoadSchemaCommands(schema.MainMenu);

                        break;

                    // If the command is a test-mode command, test mode takes priority. Otherwise
                    // values are reloaded only for the two load-complete commands, and any other
                    // command leaves the list empty.
                    case CommunicationJobs.PerformCommand:

                        _message = ProtocolMessages.Read;

                        if(CheckTestMode(schema))
                        {
                            LoadTestModeCommands(schema.MainMenu);
                        }
                        else
                        {
                            if (CheckLoadComplete(schema))
                            {
                                _message = ProtocolMessages.Read;
                                LoadValuesCommands(schema.MainMenu);
                            }
                        }

                        break;

                    // Both adopt variants produce the same commands here. The difference between
                    // them is not used by this class.
                    case CommunicationJobs.SendDischargeTableWithAdopt:
                    case CommunicationJobs.SendDischargeTableWithoutAdopt:

                        _message = ProtocolMessages.Write;
                        SendDischargeTableCommands(schema);

                        break;

                    case CommunicationJobs.LoadDischargeTable:

                        _message = ProtocolMessages.Read;
                        LoadDischargeTableCommands(schema);

                        break;

                    case CommunicationJobs.SendDischargeTableToConversionTable:

                        _message = ProtocolMessages.Write;
                        SendDischargeTableToConversionTableCommands(schema);

                        break;

                    case CommunicationJobs.LoadDischargeTableToConversionTable:

                        _message = ProtocolMessages.Read;
                        LoadDischargeTableToConversionTableCommands(schema);

                        break;
                }
            }
        }

        #endregion Memebers

        #region Private Memebers

        /// <summary>
        /// Starts a new entry. It sets _commandlength to 0, so a packing caller that goes on
        /// stacking must store the new entry's length right after this call.
        /// </summary>
        private void AddCommand(string command)
        {
            Add(command);
            _commandlength = 0;
        }

        /// <summary>
        /// Answer length 0 is used by the schema queries. For LoadSchemaDevice the length is never
        /// used for packing.
        /// </summary>
        private void StackCommands(string command) => StackCommands(command, 0);

        /// <summary>
        /// Adds a command under the current protocol rules. In packing mode, a command goes into a
        /// new entry when there is no open entry, when the entry already holds the maximum count,
        /// or when its length plus a 16-character reserve would reach the maximum length. Example
        /// with limits 80 and 4, where each command is 6 characters with a 9-character answer: the
        /// lengths go 15, 30, 45, 60, because the checks give 46, 61 and 76, all below 80. The
        /// fifth command opens a new entry because the count is 4.
        /// </summary>
        private void StackCommands(string command, int answerlength)
        {
            string cmd;

            switch (_protocoltype)
            {
                // In batch mode the raw command, without a terminator, always gets its own entry,
                // and the packing fields are left alone.
                case ProtocolTypes.BatchMode:

                    AddCommand(command);

                    break;

                case ProtocolTypes.MelvatoProtocol:

                    // The "|" terminator is part of the command and is counted in its length.
                    cmd = command + "|";

                    // Schema queries are never packed. AddCommand leaves _commandlength at 0 here,
                    // so the counters stay unused during the whole job.
                    if (_job == CommunicationJobs.LoadSchemaDevice)
                    {
                        AddCommand(cmd);
                    }
                    else
                    {
                        // A command longer than the maximum still gets an entry of its own through
                        // this branch or the length branch below, and the next command then opens
                        // another entry.
                        if (_commandlength == 0)
                        {
                            AddCommand(cmd);
                            _stackcount = 1;
                            _commandlength = cmd.Length + answerlength;
                        }
                        else if (_stackcount >= _maxcommands)
                        {
                            AddCommand(cmd);
                            _stackcount = 1;
                            _commandlength = cmd.Length + answerlength;
                        }
                        else if ((_commandlength + cmd.Length + answerlength + 16) >= _maxcommandlength)
                        {
                            AddCommand(cmd);
                            _stackcount = 1;
                            _commandlength = cmd.Length + answerlength;
                        }
                        else
                        {
                            // Extends the last entry in place. This relies on an open entry
                            // existing, which is guaranteed whenever _commandlength is non-zero.
                            this[Count - 1] += cmd;
                            _stackcount++;
                            _commandlength += cmd.Length + answerlength;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Builds read commands (the bare path) for every value item under the given node, with the
        /// expected answer length set by type: 9 for scalar types, 16 for checkbox groups, and the
        /// text's MaxLength for text. Item types not listed, including command items, produce
        /// nothing. Tables are expanded into one read per cell.
        /// </summary>
        private void LoadValuesCommands(SchemaItem item)
        {
            if (item != null)
            {
                string cmd;

                switch (item.ItemType)
                {
                    case ItemTypeConstants.INTEGER:
                    case ItemTypeConstants.FLOAT:
                    case ItemTypeConstants.FLOAT_SELECT:
                    case ItemTypeConstants.BYTE:
                    case ItemTypeConstants.COMBO_2:
                    case ItemTypeConstants.COMBO_4:
                    case ItemTypeConstants.COMBO_8:
                    case ItemTypeConstants.COMBO_8_MULT:
                    case ItemTypeConstants.COMBO_REF_8:
                    case ItemTypeConstants.COMBO_X:
                    case ItemTypeConstants.COMBO_REF_X:
                    case ItemTypeConstants.INTEGER_COMBO:
                    case ItemTypeConstants.TIME:
                    case ItemTypeConstants.DATE:
                    case ItemTypeConstants.FLOAT_EMPTY:
                    case ItemTypeConstants.TIME_EMPTY:
                    case ItemTypeConstants.BYTE_SIGNED:

                        cmd = item.Path;

                        StackCommands(cmd, 9);

                        break;

                    case ItemTypeConstants.CHECKBOXGROUP:

                        cmd = item.Path;

                        StackCommands(cmd, 16);

                        break;

                    case ItemTypeConstants.TEXT:
                    case ItemTypeConstants.TEXT_HEX:

                        cmd = item.Path;

                        // MaxLength is parsed with 64 passed to StringToInt as the fallback.
                        StackCommands(cmd, ValueHelper.StringToInt((item as SchemaItemText).MaxLength, 64));

                        break;

                    // Items typed as Menu must be SchemaItemMenu instances, because the cast
                    // result is iterated without a null check. The same holds for the table casts
                    // below.
                    case ItemType.Menu:

                        foreach (var i in (item as SchemaItemMenu).SchemaItems)
                        {
                            LoadValuesCommands(i);
                        }

                        break;

                    case ItemTypeConstants.TABLE:
                    case ItemTypeConstants.ADVANCED_TABLE:
                    case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE:
                    case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC:

                        // The column's own type picks the answer length, and then each cell in
                        // that column is read by the cell's own path. Columns of any other type
                        // are skipped.
                        foreach (var c in (item as SchemaItemTable).ColumnItems)
                        {
                            switch (c.ItemType)
                            {
                                case ItemTypeConstants.INTEGER:
                                case ItemTypeConstants.FLOAT:
                                case ItemTypeConstants.FLOAT_SELECT:
                                case ItemTypeConstants.BYTE:
                                case ItemTypeConstants.COMBO_2:
                                case ItemTypeConstants.COMBO_4:
                                case ItemTypeConstants.COMBO_8:
                                case ItemTypeConstants.COMBO_8_MULT:
                                case ItemTypeConstants.COMBO_REF_8:
                                case ItemTypeConstants.COMBO_X:
                                case ItemTypeConstants.COMBO_REF_X:
                                case ItemTypeConstants.INTEGER_COMBO:
                                case ItemTypeConstants.TIME:
                                case ItemTypeConstants.DATE:
                                case ItemTypeConstants.FLOAT_EMPTY:
                                case ItemTypeConstants.TIME_EMPTY:
                                case ItemTypeConstants.BYTE_SIGNED:

                                    foreach (var i_c in c.SchemaItems)
                                    {
                                        cmd = i_c.Path;

                                        StackCommands(cmd, 9);
                                    }

                                    break;

                                case ItemTypeConstants.CHECKBOXGROUP:

                                    foreach (var i_c in c.SchemaItems)
                                    {
                                        cmd = i_c.Path;

                                        StackCommands(cmd, 16);
                                    }

                                    break;

                                case ItemTypeConstants.TEXT:
                                case ItemTypeConstants.TEXT_HEX:

                                    // The text length is parsed once per column and then used for
                                    // every cell in it.
                                    var length = ValueHelper.StringToInt((c as SchemaColumnItemText).MaxLength, 64);

                                    foreach (var i_c in c.SchemaItems)
                                    {
                                        cmd = i_c.Path;

                                        StackCommands(cmd, length);
                                    }

                                    break;
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Reads only the referenced items of advanced measurement tables: at most two per table,
        /// each with answer length 9. The walker recurses through menus only, so other item types
        /// and other table kinds produce nothing.
        /// </summary>
        private void LoadPriorityValuesCommands(SchemaItem item, SchemaItem mainmenu)
        {
            if (item != null)
            {
                SchemaItem reference;
                string cmd;

                switch (item.ItemType)
                {
                    case ItemType.Menu:

                        foreach (var i in (item as SchemaItemMenu).SchemaItems)
                        {
                            LoadPriorityValuesCommands(i, mainmenu);
                        }

                        break;

                    case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE:

                        // ushort.MaxValue marks a reference that is not set. A set reference that
                        // resolves to nothing is skipped silently.
                        if ((item as SchemaItemTable).Reference < ushort.MaxValue)
                        {
                            // The address is resolved against the whole tree passed in as
                            // mainmenu, so the referenced item can lie anywhere, not only inside
                            // the table.
                            reference = SchemaHelper.ItemOfAddress(mainmenu, (item as SchemaItemTable).Reference);

                            if (reference != null)
                            {
                                cmd = reference.Path;

                                StackCommands(cmd, 9);
                            }
                        }

                        if ((item as SchemaItemTable).TechnicsReference < ushort.MaxValue)
                        {
                            reference = SchemaHelper.ItemOfAddress(mainmenu, (item as SchemaItemTable).TechnicsReference);

                            if (reference != null)
                            {
                                cmd = reference.Path;

                                StackCommands(cmd, 9);
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Builds one read per column of each advanced measurement table, not one per cell. The
        /// command is formed from the table path, the literal "01", the column ID and a colon. For
        /// example, table path P with column ID 3 gives "P013:". Answer lengths follow the same
        /// rules as LoadValuesCommands.
        /// </summary>
        private void LoadDefaultValuesCommands(SchemaItem item)
        {
            if (item != null)
            {
                string cmd;

                switch (item.ItemType)
                {
                    case ItemType.Menu:

                        foreach (var i in (item as SchemaItemMenu).SchemaItems)
                        {
                            LoadDefaultValuesCommands(i);
                        }

                        break;

                    // Tables of the other kinds, and value items outside tables, produce no
                    // default reads.
                    case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE:

                        foreach (var c in (item as SchemaItemTable).ColumnItems)
                        {
                            switch (c.ItemType)
                            {
                                case ItemTypeConstants.INTEGER:
                                case ItemTypeConstants.FLOAT:
                                case ItemTypeConstants.FLOAT_SELECT:
                                case ItemTypeConstants.BYTE:
                                case ItemTypeConstants.COMBO_2:
                                case ItemTypeConstants.COMBO_4:
                                case ItemTypeConstants.COMBO_8:
                                case ItemTypeConstants.COMBO_8_MULT:
                                case ItemTypeConstants.COMBO_REF_8:
                                case ItemTypeConstants.COMBO_X:
                                case ItemTypeConstants.COMBO_REF_X:
                                case ItemTypeConstants.INTEGER_COMBO:
                                case ItemTypeConstants.TIME:
                                case ItemTypeConstants.DATE:
                                case ItemTypeConstants.FLOAT_EMPTY:
                                case ItemTypeConstants.TIME_EMPTY:
                                case ItemTypeConstants.BYTE_SIGNED:

                                    cmd = item.Path + "01" + c.ID + ":";

                                    StackCommands(cmd, 9);

                                    break;

                                case ItemTypeConstants.CHECKBOXGROUP:

                                    cmd = item.Path + "01" + c.ID + ":";

                                    StackCommands(cmd, 16);

                                    break;

                                case ItemTypeConstants.TEXT:
                                case ItemTypeConstants.TEXT_HEX:

                                    cmd = item.Path + "01" + c.ID + ":";

                                    StackCommands(cmd, ValueHelper.StringToInt((c as SchemaColumnItemText).MaxLength, 64));

                                    break;
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Builds "path=value" write commands with an expected answer length of 7, or 15 for
        /// TIME_EMPTY. For plain items, the attribute decides whether the item is written or held
        /// back, and holding back sets _hasunsent. Table cells skip the attribute rules, except
        /// that VALUE_MODE columns are never written.
        /// </summary>
        private void SendValuesCommands(SchemaItem item, SchemaObject schema)
        {
            if (item != null)
            {
                string cmd;

                switch (item.ItemType)
                {
                    case ItemTypeConstants.INTEGER:
                    case ItemTypeConstants.FLOAT:
                    case ItemTypeConstants.FLOAT_SELECT:
                    case ItemTypeConstants.BYTE:
                    case ItemTypeConstants.COMBO_2:
                    case ItemTypeConstants.COMBO_4:
                    case ItemTypeConstants.COMBO_8:
                    case ItemTypeConstants.COMBO_8_MULT:
                    case ItemTypeConstants.TEXT:
                    case ItemTypeConstants.COMBO_REF_8:
                    case ItemTypeConstants.COMBO_X:
                    case ItemTypeConstants.COMBO_REF_X:
                    case ItemTypeConstants.INTEGER_COMBO:
                    case ItemTypeConstants.TIME:
                    case ItemTypeConstants.DATE:
                    case ItemTypeConstants.CHECKBOXGROUP:
                    case ItemTypeConstants.FLOAT_EMPTY:
                    case ItemTypeConstants.TIME_EMPTY:
                    case ItemTypeConstants.BYTE_SIGNED:
                    case ItemTypeConstants.TEXT_HEX:

                        // In a modified-only send, unmodified items produce nothing and do not
                        // affect HasUnsent.
                        if (item.Modified || _sendcomplete)
                        {
                            int length = 7;

                            // Both corrections run before item.Value is read into the command. For
                            // a plain item, the item itself is passed both as the format source
                            // and as the target.
                            SchemaHelper.CorrectFloatValue(schema.MainMenu, item, item);
                            SchemaHelper.CorrectHexTextValue(item);

                            // TIME_EMPTY answers are 8 characters longer, which gives 15, the same
                            // length the table branch uses for TIME_EMPTY cells.
                            if (item.ItemType == ItemTypeConstants.TIME_EMPTY) length += 8;

                            switch (item.Attribute)
                            {
                                // Read-only items are neither written nor counted as unsent.
                                case AttributeConstants.VALUE_READONLY:

                                    break;

                                // Items in these attribute groups are never written, only flagged.
                                // LoadUnsentValuesCommands reads these same groups back.
                                case AttributeConstants.VALUE_CLOCK:
                                case AttributeConstants.VALUE_PERCENT:
                                case AttributeConstants.VALUE_RELFLOAT:
                                case AttributeConstants.VALUE_DIAGNOSE:
                                case AttributeConstants.VALUE_DIAGNOSEN:

                                    _hasunsent = true;

                                    break;

                                // The login password is written only under the Old authorization
                                // type. Under any other type it is held back and later read by the
                                // unsent walker.
                                case AttributeConstants.VALUE_LOGINPASSWORD:

                                    if (Base.Model.Config.ConfigObject.Instance.AuthorizationType == Base.Helpers.ProgramMode.AuthorizationType.Old)
                                    {
                                        cmd = item.Path + "=" + item.Value;

                                        StackCommands(cmd, length);
                                    }
                                    else
                                    {
                                        _hasunsent = true;
                                    }

                                    break;

                                // Address items are written only when the ProtocolAddress flag was
                                // passed to Populate. Without the flag they are held back, and the
                                // unsent walker reads them in that case.
                                case AttributeConstants.VALUE_PROTOCOLADDRESS:
                                case AttributeConstants.VALUE_INTERPROTOCOLADDRESS:

                                    if (_specialparam.HasFlag(CommunicationSpecialParam.ProtocolAddress))
                                    {
                                        cmd = item.Path + "=" + item.Value;

                                        StackCommands(cmd, length);
                                    }
                                    else
                                    {
                                        _hasunsent = true;
                                    }

                                    break;

                                // The station number and the ID item below follow the same pattern
                                // as the address items, each with its own flag.
                                case AttributeConstants.CHANGE_STATIONNUMBER:

                                    if (_specialparam.HasFlag(CommunicationSpecialParam.StationNumber))
                                    {
                                        cmd = item.Path + "=" + item.Value;

                                        StackCommands(cmd, length);
                                    }
                                    else
                                    {
                                        _hasunsent = true;
                                    }

                                    break;

                                case AttributeConstants.CHANGE_SOMMERID:

                                    if (_specialparam.HasFlag(CommunicationSpecialParam.MelvatoID))
                                    {
                                        cmd = item.Path + "=" + item.Value;

                                        StackCommands(cmd, length);
                                    }
                                    else
                                    {
                                        _hasunsent = true;
                                    }

                                    break;

                                // Multipurpose items are always written. They also mark the job as
                                // having unsent values whenever any item in the tree has the
                                // read-only attribute. The tree search is skipped once the flag is
                                // already set.
                                case AttributeConstants.VALUE_MULTIPURPOSE1:
                                case AttributeConstants.VALUE_MULTIPURPOSE2:
                                case AttributeConstants.VALUE_MULTIPURPOSE3:
                                case AttributeConstants.VALUE_MULTIPURPOSE4:
                                case AttributeConstants.VALUE_MULTIPURPOSE5:
                                case AttributeConstants.VALUE_MULTIPURPOSE6:
                                case AttributeConstants.VALUE_MULTIPURPOSE7:
                                case AttributeConstants.VALUE_MULTIPURPOSE8:
                                case AttributeConstants.VALUE_MULTIPURPOSE9:
                                case AttributeConstants.VALUE_MULTIPURPOSE10:
                                case AttributeConstants.VALUE_MULTIPURPOSE11:
                                case AttributeConstants.VALUE_MULTIPURPOSE12:
                                case AttributeConstants.VALUE_MULTIPURPOSE13:
                                case AttributeConstants.VALUE_MULTIPURPOSE14:
                                case AttributeConstants.VALUE_MULTIPURPOSE15:
                                case AttributeConstants.VALUE_MULTIPURPOSE16:
                                case AttributeConstants.VALUE_MULTIPURPOSE17:
                                case AttributeConstants.VALUE_MULTIPURPOSE18:
                                case AttributeConstants.VALUE_MULTIPURPOSE19:
                                case AttributeConstants.VALUE_MULTIPURPOSE20:
                                case AttributeConstants.VALUE_MULTIPURPOSE21:
                                case AttributeConstants.VALUE_MULTIPURPOSE22:
                                case AttributeConstants.VALUE_MULTIPURPOSE23:
                                case AttributeConstants.VALUE_MULTIPURPOSE24:
                                case AttributeConstants.VALUE_MULTIPURPOSE25:
                                case AttributeConstants.VALUE_MULTIPURPOSE26:
                                case AttributeConstants.VALUE_MULTIPURPOSE27:
                                case AttributeConstants.VALUE_MULTIPURPOSE28:
                                case AttributeConstants.VALUE_MULTIPURPOSE29:
                                case AttributeConstants.VALUE_MULTIPURPOSE30:
                                case AttributeConstants.VALUE_MULTIPURPOSE31:
                                case AttributeConstants.VALUE_MULTIPURPOSE32:

                                    if (!_hasunsent)
                                    {
                                        if (SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.VALUE_READONLY) != null)
                                        {
                                            _hasunsent = true;
                                        }
                                    }

                                    cmd = item.Path + "=" + item.Value;

                                    StackCommands(cmd, length);

                                    break;

                                // Pressure is written only in modified-only sends. A complete send
                                // holds it back instead.
                                case AttributeConstants.VALUE_PRESSURE:

                                    if (!_sendcomplete)
                                    {
                                        cmd = item.Path + "=" + item.Value;

                                        StackCommands(cmd, length);
                                    }
                                    else
                                    {
                                        _hasunsent = true;
                                    }

                                    break;

                                default:

                                    cmd = item.Path + "=" + item.Value;

                                    StackCommands(cmd, length);

                                    break;
                            }
                        }

                        break;

                    case ItemType.Menu:

                        foreach (var i in (item as SchemaItemMenu).SchemaItems)
                        {
                            SendValuesCommands(i, schema);
                        }

                        break;

                    case ItemTypeConstants.TABLE:
                    case ItemTypeConstants.ADVANCED_TABLE:
                    case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE:
                    case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC:

                        // Cells take the write answer length from their column's type. Columns of
                        // types not listed below are skipped without setting HasUnsent.
                        foreach (var c in (item as SchemaItemTable).ColumnItems)
                        {
                            // VALUE_MODE columns are never written. HasUnsent is set even when
                            // none of their cells is modified, and the unsent walker reads such
                            // columns back.
                            if (c.Attribute == AttributeConstants.VALUE_MODE)
                            {
                                _hasunsent = true;

                                continue;
                            }

                            switch (c.ItemType)
                            {
                                case ItemTypeConstants.INTEGER:
                                case ItemTypeConstants.FLOAT:
                                case ItemTypeConstants.FLOAT_SELECT:
                                case ItemTypeConstants.BYTE:
                                case ItemTypeConstants.COMBO_2:
                                case ItemTypeConstants.COMBO_4:
                                case ItemTypeConstants.COMBO_8:
                                case ItemTypeConstants.COMBO_8_MULT:
                                case ItemTypeConstants.COMBO_REF_8:
                                case ItemTypeConstants.COMBO_X:
                                case ItemTypeConstants.COMBO_REF_X:
                                case ItemTypeConstants.INTEGER_COMBO:
                                case ItemTypeConstants.TIME:
                                case ItemTypeConstants.DATE:
                                case ItemTypeConstants.CHECKBOXGROUP:
                                case ItemTypeConstants.FLOAT_EMPTY:
                                case ItemTypeConstants.BYTE_SIGNED:

                                    foreach (var i_c in c.SchemaItems)
                                    {
                                        if (i_c.Modified || _sendcomplete)
                                        {
                                            // For cells, the column is passed as the format source
                                            // and the cell as the target.
                                            SchemaHelper.CorrectFloatValue(schema.MainMenu, c, i_c);

                                            cmd = i_c.Path + "=" + i_c.Value;

                                            StackCommands(cmd, 7);
                                        }
                                    }

                                    break;

                                // TIME_EMPTY cells skip the float correction and expect 15
                                // characters, matching the plain-item rule.
                                case ItemTypeConstants.TIME_EMPTY:

                                    foreach (var i_c in c.SchemaItems)
                                    {
                                        if (i_c.Modified || _sendcomplete)
                                        {
                                            cmd = i_c.Path + "=" + i_c.Value;

                                            StackCommands(cmd, 15);
                                        }
                                    }

                                    break;

                                // Text cells expect the fixed write answer of 7, not their
                                // MaxLength.
                                case ItemTypeConstants.TEXT:
                                case ItemTypeConstants.TEXT_HEX:

                                    foreach (var i_c in c.SchemaItems)
                                    {
                                        if (i_c.Modified || _sendcomplete)
                                        {
                                            SchemaHelper.CorrectHexTextValue(i_c);

                                            cmd = i_c.Path + "=" + i_c.Value;

                                            StackCommands(cmd, 7);
                                        }
                                    }

                                    break;
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Builds read commands for the values a send can hold back: the clock, percent,
        /// relative-float and diagnose groups; the login password when the authorization type is
        /// not Old; and address, station and ID items when their flag is absent. In tables it reads
        /// VALUE_MODE columns, and in static measurement tables it reads every column. Modified
        /// flags are ignored.
        /// </summary>
        private void LoadUnsentValuesCommands(SchemaItem item)
        {
            if (item != null)
            {
                string cmd;
                int length;

                switch (item.ItemType)
                {
                    case ItemTypeConstants.INTEGER:
                    case ItemTypeConstants.FLOAT:
                    case ItemTypeConstants.FLOAT_SELECT:
                    case ItemTypeConstants.BYTE:
                    case ItemTypeConstants.COMBO_2:
                    case ItemTypeConstants.COMBO_4:
                    case ItemTypeConstants.COMBO_8:
                    case ItemTypeConstants.COMBO_8_MULT:
                    case ItemTypeConstants.TEXT:
                    case ItemTypeConstants.COMBO_REF_8:
                    case ItemTypeConstants.COMBO_X:
                    case ItemTypeConstants.COMBO_REF_X:
                    case ItemTypeConstants.INTEGER_COMBO:
                    case ItemTypeConstants.TIME:
                    case ItemTypeConstants.DATE:
                    case ItemTypeConstants.CHECKBOXGROUP:
                    case ItemTypeConstants.FLOAT_EMPTY:
                    case ItemTypeConstants.TIME_EMPTY:
                    case ItemTypeConstants.BYTE_SIGNED:
                    case ItemTypeConstants.TEXT_HEX:

                        // The answer length depends on type only: the text MaxLength (fallback
                        // 64), 16 for checkbox groups, and 9 for everything else.
                        switch (item.ItemType)
                        {
                            case ItemTypeConstants.TEXT:
                            case ItemTypeConstants.TEXT_HEX:

                                length = ValueHelper.StringToInt((item as SchemaItemText).MaxLength, 64);

                                break;

                            case ItemTypeConstants.CHECKBOXGROUP:

                                length = 16;

                                break;

                            default:

                                length = 9;

                                break;
                        }

                        // Attributes not listed, such as pressure or multipurpose, produce no read
                        // here.
                        switch (item.Attribute)
                        {
                            case AttributeConstants.VALUE_CLOCK:
                            case AttributeConstants.VALUE_PERCENT:
                            case AttributeConstants.VALUE_RELFLOAT:
                            case AttributeConstants.VALUE_DIAGNOSE:
                            case AttributeConstants.VALUE_DIAGNOSEN:

                                cmd = item.Path;

                                StackCommands(cmd, length);

                                break;

                            case AttributeConstants.VALUE_LOGINPASSWORD:

                                if (Base.Model.Config.ConfigObject.Instance.AuthorizationType != Base.Helpers.ProgramMode.AuthorizationType.Old)
                                {
                                    cmd = item.Path;

                                    StackCommands(cmd, length);
                                }

                                break;

                            case AttributeConstants.VALUE_PROTOCOLADDRESS:
                            case AttributeConstants.VALUE_INTERPROTOCOLADDRESS:

                                if (!_specialparam.HasFlag(CommunicationSpecialParam.ProtocolAddress))
                                {
                                    cmd = item.Path;

                                    StackCommands(cmd, length);
                                }

                                break;

                            case AttributeConstants.CHANGE_STATIONNUMBER:

                                if (!_specialparam.HasFlag(CommunicationSpecialParam.StationNumber))
                                {
                                    cmd = item.Path;

                                    StackCommands(cmd, length);
                                }

                                break;

                            case AttributeConstants.CHANGE_SOMMERID:

                                if (!_specialparam.HasFlag(CommunicationSpecialParam.MelvatoID))
                                {
                                    cmd = item.Path;

                                    StackCommands(cmd, length);
                                }

                                break;
                        }

                        break;

                    case ItemType.Menu:

                        foreach (var i in (item as SchemaItemMenu).SchemaItems)
                        {
                            LoadUnsentValuesCommands(i);
                        }

                        break;

                    // For these three table kinds, only VALUE_MODE columns are read back. Their
                    // cells are read with the same answer lengths as LoadValuesCommands.
                    case ItemTypeConstants.TABLE:
                    case ItemTypeConstants.ADVANCED_TABLE:
                    case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE:

                        foreach (var c in (item as SchemaItemTable).ColumnItems)
                        {
                            if (c.Attribute == AttributeConstants.VALUE_MODE)
                            {
                                switch (c.ItemType)
                                {
                                    case ItemTypeConstants.INTEGER:
                                    case ItemTypeConstants.FLOAT:
                                    case ItemTypeConstants.FLOAT_SELECT:
                                    case ItemTypeConstants.BYTE:
                                    case ItemTypeConstants.COMBO_2:
                                    case ItemTypeConstants.COMBO_4:
                                    case ItemTypeConstants.COMBO_8:
                                    case ItemTypeConstants.COMBO_8_MULT:
                                    case ItemTypeConstants.COMBO_REF_8:
                                    case ItemTypeConstants.COMBO_X:
                                    case ItemTypeConstants.COMBO_REF_X:
                                    case ItemTypeConstants.INTEGER_COMBO:
                                    case ItemTypeConstants.TIME:
                                    case ItemTypeConstants.DATE:
                                    case ItemTypeConstants.FLOAT_EMPTY:
                                    case ItemTypeConstants.TIME_EMPTY:
                                    case ItemTypeConstants.BYTE_SIGNED:

                                        foreach (var i_c in c.SchemaItems)
                                        {
                                            cmd = i_c.Path;

                                            StackCommands(cmd, 9);
                                        }

                                        break;

                                    case ItemTypeConstants.CHECKBOXGROUP:

                                        foreach (var i_c in c.SchemaItems)
                                        {
                                            cmd = i_c.Path;

                                            StackCommands(cmd, 16);
                                        }

                                        break;

                                    case ItemTypeConstants.TEXT:
                                    case ItemTypeConstants.TEXT_HEX:

                                        length = ValueHelper.StringToInt((c as SchemaColumnItemText).MaxLength, 64);

                                        foreach (var i_c in c.SchemaItems)
                                        {
                                            cmd = i_c.Path;

                                            StackCommands(cmd, length);
                                        }

                                        break;
                                }
                            }
                        }

                        break;

                    // Static measurement tables are read in full, every column and every cell,
                    // whatever the column attribute.
                    case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC:

                        foreach (var c in (item as SchemaItemTable).ColumnItems)
                        {
                            switch (c.ItemType)
                            {
                                case ItemTypeConstants.INTEGER:
                                case ItemTypeConstants.FLOAT:
                                case ItemTypeConstants.FLOAT_SELECT:
                                case ItemTypeConstants.BYTE:
                                case ItemTypeConstants.COMBO_2:
                                case ItemTypeConstants.COMBO_4:
                                case ItemTypeConstants.COMBO_8:
                                case ItemTypeConstants.COMBO_8_MULT:
                                case ItemTypeConstants.COMBO_REF_8:
                                case ItemTypeConstants.COMBO_X:
                                case ItemTypeConstants.COMBO_REF_X:
                                case ItemTypeConstants.INTEGER_COMBO:
                                case ItemTypeConstants.TIME:
                                case ItemTypeConstants.DATE:
                                case ItemTypeConstants.FLOAT_EMPTY:
                                case ItemTypeConstants.TIME_EMPTY:
                                case ItemTypeConstants.BYTE_SIGNED:

                                    foreach (var i_c in c.SchemaItems)
                                    {
                                        cmd = i_c.Path;

                                        StackCommands(cmd, 9);
                                    }

                                    break;

                                case ItemTypeConstants.CHECKBOXGROUP:

                                    foreach (var i_c in c.SchemaItems)
                                    {
                                        cmd = i_c.Path;

                                        StackCommands(cmd, 16);
                                    }

                                    break;

                                case ItemTypeConstants.TEXT:
                                case ItemTypeConstants.TEXT_HEX:

                                    length = ValueHelper.StringToInt((c as SchemaColumnItemText).MaxLength, 64);

                                    foreach (var i_c in c.SchemaItems)
                                    {
                                        cmd = i_c.Path;

                                        StackCommands(cmd, length);
                                    }

                                    break;
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Builds a schema query by appending "?" to each node path. A menu or table is queried
        /// before its children, so the entries follow a depth-first order. Because packing is off
        /// for this job, each query is its own entry in packing mode, and also in batch mode.
        /// </summary>
        private void LoadSchemaCommands(SchemaItem item)
        {
            if (item != null)
            {
                string cmd;

                switch (item.ItemType)
                {
                    case ItemType.Menu:

                        cmd = item.Path + "?";

                        StackCommands(cmd);

                        foreach (var i in (item as SchemaItemMenu).SchemaItems)
                        {
                            LoadSchemaCommands(i);
                        }

                        break;

                    case ItemTypeConstants.TABLE:
                    case ItemTypeConstants.ADVANCED_TABLE:
                    case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE:
                    case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC:

                        cmd = item.Path + "?";

                        StackCommands(cmd);

                        // Each column is queried with "01" inserted before the last character of
                        // its path. For example, "abc:" becomes "abc01:?". An empty column path
                        // would make Insert throw, so column paths must have at least one
                        // character.
                        foreach (var c in (item as SchemaItemTable).ColumnItems)
                        {
                            cmd = c.Path;
                            cmd = cmd.Insert(cmd.Length - 1, "01") + "?";

                            StackCommands(cmd);
                        }

                        break;

                    // Every other item type is queried as a single node, including types that the
                    // value walkers skip.
                    default:

                        cmd = item.Path + "?";

                        StackCommands(cmd);

                        break;
                }
            }
        }

        /// <summary>
        /// Writes the modified cells of the table found by the SPECIAL_TAB01 attribute, with an
        /// expected answer length of 7. If the attribute lookup finds nothing, or finds something
        /// other than a table, nothing is added.
        /// </summary>
        private void SendDischargeTableCommands(SchemaObject schema)
        {
            SchemaItem item = SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.SPECIAL_TAB01);

            if (item != null && item is SchemaItemTable)
            {
                string cmd;

                foreach (var c in (item as SchemaItemTable).ColumnItems)
                {
                    // Cells are visited column by column, and within each column in the order of
                    // its item list. Only the Modified flag counts here, because this job never
                    // sets _sendcomplete.
                    foreach (var i_c in c.SchemaItems)
                    {
                        switch (i_c.ItemType)
                        {
                            case ItemTypeConstants.INTEGER:
                            case ItemTypeConstants.FLOAT:
                            case ItemTypeConstants.FLOAT_SELECT:
                            case ItemTypeConstants.BYTE:
                            case ItemTypeConstants.COMBO_2:
                            case ItemTypeConstants.COMBO_4:
                            case ItemTypeConstants.COMBO_8:
                            case ItemTypeConstants.COMBO_8_MULT:
                            case ItemTypeConstants.TEXT:
                            case ItemTypeConstants.COMBO_REF_8:
                            case ItemTypeConstants.COMBO_X:
                            case ItemTypeConstants.COMBO_REF_X:
                            case ItemTypeConstants.INTEGER_COMBO:
                            case ItemTypeConstants.TIME:
                            case ItemTypeConstants.DATE:
                            case ItemTypeConstants.CHECKBOXGROUP:
                            case ItemTypeConstants.FLOAT_EMPTY:
                            case ItemTypeConstants.TIME_EMPTY:
                            case ItemTypeConstants.BYTE_SIGNED:
                            case ItemTypeConstants.TEXT_HEX:

                                if (i_c.Modified)
                                {
                                    SchemaHelper.CorrectFloatValue(schema.MainMenu, c, i_c);
                                    SchemaHelper.CorrectHexTextValue(i_c);

                                    cmd = i_c.Path + "=" + i_c.Value;

                                    StackCommands(cmd, 7);
                                }

                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the modified cells of the same SPECIAL_TAB01 table, but walks them row by row
        /// instead of column by column. The answer lengths are 9, 16, or the text MaxLength.
        /// </summary>
        private void LoadDischargeTableCommands(SchemaObject schema)
        {
            SchemaItem item = SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.SPECIAL_TAB01);

            if (item != null && item is SchemaItemTable)
            {
                string cmd;

                foreach (var r in (item as SchemaItemTable).RowItems)
                {
                    foreach (var i in r.SchemaItems)
                    {
                        switch (i.ItemType)
                        {
                            case ItemTypeConstants.INTEGER:
                            case ItemTypeConstants.FLOAT:
                            case ItemTypeConstants.FLOAT_SELECT:
                            case ItemTypeConstants.BYTE:
                            case ItemTypeConstants.COMBO_2:
                            case ItemTypeConstants.COMBO_4:
                            case ItemTypeConstants.COMBO_8:
                            case ItemTypeConstants.COMBO_8_MULT:
                            case ItemTypeConstants.COMBO_REF_8:
                            case ItemTypeConstants.COMBO_X:
                            case ItemTypeConstants.COMBO_REF_X:
                            case ItemTypeConstants.INTEGER_COMBO:
                            case ItemTypeConstants.TIME:
                            case ItemTypeConstants.DATE:
                            case ItemTypeConstants.FLOAT_EMPTY:
                            case ItemTypeConstants.TIME_EMPTY:
                            case ItemTypeConstants.BYTE_SIGNED:

                                if (i.Modified)
                                {
                                    cmd = i.Path;

                                    StackCommands(cmd, 9);
                                }

                                break;

                            case ItemTypeConstants.CHECKBOXGROUP:

                                if (i.Modified)
                                {
                                    cmd = i.Path;

                                    StackCommands(cmd, 16);
                                }

                                break;

                            case ItemTypeConstants.TEXT:
                            case ItemTypeConstants.TEXT_HEX:

                                if (i.Modified)
                                {
                                    cmd = i.Path;

                                    StackCommands(cmd, ValueHelper.StringToInt((i as SchemaItemText).MaxLength, 64));
                                }

                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes modified float cells of the conversion table. It runs only when DischargeHelper
        /// approves the schema and the overlay mode is 2 or 3. The table is found as the parent of
        /// the item with the fixed index key, and in any other case nothing is added.
        /// </summary>
        private void SendDischargeTableToConversionTableCommands(SchemaObject schema)
        {
            if (DischargeHelper.CheckDischargeTableToConversionTable(schema))
            {
                SchemaItemTable table = null;

                switch (SchemaHelper.OverlayMode(schema))
                {
                    case 2:
                    case 3:

                        SchemaItem item = SchemaHelper.ItemOfIndex(schema.MainMenu, "mrl-a-table-x");

                        if (item != null)
                        {
                            item = SchemaHelper.ParentOfItem(schema.MainMenu, item);

                            if (item is SchemaItemTable)
                            {
                                table = item as SchemaItemTable;
                            }
                        }

                        break;
                }

                if (table != null)
                {
                    string cmd;

                    foreach (var c in table.ColumnItems)
                    {
                        foreach (var i_c in c.SchemaItems)
                        {
                            // Only the three float types are sent. Cells of any other type in the
                            // table are skipped.
                            switch (i_c.ItemType)
                            {
                                case ItemTypeConstants.FLOAT:
                                case ItemTypeConstants.FLOAT_SELECT:
                                case ItemTypeConstants.FLOAT_EMPTY:

                                    if (i_c.Modified)
                                    {
                                        SchemaHelper.CorrectFloatValue(schema.MainMenu, c, i_c);

                                        cmd = i_c.Path + "=" + i_c.Value;

                                        StackCommands(cmd, 7);
                                    }

                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads back the same modified float cells that the send counterpart would write, found by
        /// the same checks and lookup, with an answer length of 9.
        /// </summary>
        private void LoadDischargeTableToConversionTableCommands(SchemaObject schema)
        {
            if (DischargeHelper.CheckDischargeTableToConversionTable(schema))
            {
                SchemaItemTable table = null;

                switch (SchemaHelper.OverlayMode(schema))
                {
                    case 2:
                    case 3:

                        SchemaItem item = SchemaHelper.ItemOfIndex(schema.MainMenu, "mrl-a-table-x");

                        if (item != null)
                        {
                            item = SchemaHelper.ParentOfItem(schema.MainMenu, item);

                            if (item is SchemaItemTable)
                            {
                                table = item as SchemaItemTable;
                            }
                        }

                        break;
                }

                if (table != null)
                {
                    string cmd;

                    foreach (var c in table.ColumnItems)
                    {
                        foreach (var i_c in c.SchemaItems)
                        {
                            switch (i_c.ItemType)
                            {
                                case ItemTypeConstants.FLOAT:
                                case ItemTypeConstants.FLOAT_SELECT:
                                case ItemTypeConstants.FLOAT_EMPTY:

                                    if (i_c.Modified)
                                    {
                                        cmd = i_c.Path;

                                        StackCommands(cmd, 9);
                                    }

                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves _id as a path in the tree. It returns true only for a command item whose
        /// command byte is one of the two load-complete constants. byte.MaxValue marks a
        /// non-command item, so a command item whose byte is 255 also returns false.
        /// </summary>
        private bool CheckLoadComplete(SchemaObject schema)
        {
            byte command = byte.MaxValue;

            SchemaItem item = SchemaHelper.ItemOfPath(schema.MainMenu, _id);

            if (item == null) return false;

            if (item.ItemType == ItemType.Command)
            {
                command = (item as SchemaItemCommand).Command;
            }

            if (command == byte.MaxValue) return false;

            if (command == AttributeConstants.COMMAND_LO_PARAM_SETPROT || command == AttributeConstants.COMMAND_LO_PARAM_SETSTAT)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same lookup as CheckLoadComplete. It returns true when the command byte lies in the
        /// inclusive range between the two test-mode constants.
        /// </summary>
        private bool CheckTestMode(SchemaObject schema)
        {
            byte command = byte.MaxValue;

            SchemaItem item = SchemaHelper.ItemOfPath(schema.MainMenu, _id);

            if (item == null) return false;

            if (item.ItemType == ItemType.Command)
            {
                command = (item as SchemaItemCommand).Command;
            }

            if (command == byte.MaxValue) return false;

            if (command >= AttributeConstants.COMMAND_TM_CLEARGASVARIABLES && command <= AttributeConstants.COMMAND_TM_INFRAREDOFF)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads only items whose attribute is one of the eleven live values, with an answer length
        /// of 9 whatever the type, text included. For tables, the column's attribute decides, and
        /// every cell of a matching column is read.
        /// </summary>
        private void LoadTestModeCommands(SchemaItem item)
        {
            if (item != null)
            {
                string cmd;

                switch (item.ItemType)
                {
                    case ItemTypeConstants.INTEGER:
                    case ItemTypeConstants.FLOAT:
                    case ItemTypeConstants.FLOAT_SELECT:
                    case ItemTypeConstants.BYTE:
                    case ItemTypeConstants.COMBO_2:
                    case ItemTypeConstants.COMBO_4:
                    case ItemTypeConstants.COMBO_8:
                    case ItemTypeConstants.COMBO_8_MULT:
                    case ItemTypeConstants.TEXT:
                    case ItemTypeConstants.COMBO_REF_8:
                    case ItemTypeConstants.COMBO_X:
                    case ItemTypeConstants.COMBO_REF_X:
                    case ItemTypeConstants.INTEGER_COMBO:
                    case ItemTypeConstants.TIME:
                    case ItemTypeConstants.DATE:
                    case ItemTypeConstants.CHECKBOXGROUP:
                    case ItemTypeConstants.FLOAT_EMPTY:
                    case ItemTypeConstants.TIME_EMPTY:
                    case ItemTypeConstants.BYTE_SIGNED:
                    case ItemTypeConstants.TEXT_HEX:

                        // Value items with any other attribute produce nothing in test mode.
                        switch (item.Attribute)
                        {
                            case AttributeConstants.VALUE_LIVE1:
                            case AttributeConstants.VALUE_LIVE2:
                            case AttributeConstants.VALUE_LIVE3:
                            case AttributeConstants.VALUE_LIVE4:
                            case AttributeConstants.VALUE_LIVE5:
                            case AttributeConstants.VALUE_LIVE6:
                            case AttributeConstants.VALUE_LIVE7:
                            case AttributeConstants.VALUE_LIVE8:
                            case AttributeConstants.VALUE_LIVE9:
                            case AttributeConstants.VALUE_LIVE10:
                            case AttributeConstants.VALUE_LIVE11:

                                cmd = item.Path;

                                StackCommands(cmd, 9);

                                break;
                        }

                        break;

                    case ItemType.Menu:

                        foreach (var i in (item as SchemaItemMenu).SchemaItems)
                        {
                            LoadTestModeCommands(i);
                        }

                        break;

                    case ItemTypeConstants.TABLE:
                    case ItemTypeConstants.ADVANCED_TABLE:
                    case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE:
                    case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC:

                        foreach (var c in (item as SchemaItemTable).ColumnItems)
                        {
                            // Columns are selected by attribute, not by type. A live column of a
                            // type the other walkers skip is therefore still read.
                            switch (c.Attribute)
                            {
                                case AttributeConstants.VALUE_LIVE1:
                                case AttributeConstants.VALUE_LIVE2:
                                case AttributeConstants.VALUE_LIVE3:
                                case AttributeConstants.VALUE_LIVE4:
                                case AttributeConstants.VALUE_LIVE5:
                                case AttributeConstants.VALUE_LIVE6:
                                case AttributeConstants.VALUE_LIVE7:
                                case AttributeConstants.VALUE_LIVE8:
                                case AttributeConstants.VALUE_LIVE9:
                                case AttributeConstants.VALUE_LIVE10:
                                case AttributeConstants.VALUE_LIVE11:

                                    foreach (var i_c in c.SchemaItems)
                                    {
                                        cmd = i_c.Path;

                                        StackCommands(cmd, 9);
                                    }

                                    break;
                            }
                        }

                        break;
                }
            }
        }

        #endregion Private Memebers
    }
}
