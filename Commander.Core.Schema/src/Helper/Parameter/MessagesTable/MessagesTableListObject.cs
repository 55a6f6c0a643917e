/*
 * Mirrors the rows of a schema's messages table as a list of MessagesTableObject items and copies
 * values between those items and the table. CreateTableItems must run first. It finds the table
 * through MessagesTableHelpers, records each known column's position, default and limits, fills
 * the message combo dictionary and adds one empty object per row. UpdateTableItems then loads each
 * row's cell values into its object, and UpdateSchema writes the edited objects back into the
 * table rows. DeleteItems resets the objects a caller has put into SelectedMessagesTableItems once
 * the user confirms, and leaves the row count unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using MvvmCross.ViewModels;
using MvvmCross;

using Commander.Core.Lng;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Schema.Helper.Parameter.MessagesTable.Constants;
using Commander.Core.Schema.Converters.Parameter.MessagesTable;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Lists;

using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;

namespace Commander.Core.Schema.Helper.Parameter.MessagesTable
{
    public class MessagesTableListObject : MvxNotifyPropertyChanged
    {
        #region Construction
        /// <summary>
        /// Only stores the schema and creates empty collections; MessagesActive stays false and no
        /// column is known until CreateTableItems runs.
        /// </summary>
        public MessagesTableListObject(SchemaObject schema)
        {
            _schema = schema;
            _messagestableitems = new ObservableCollection<MessagesTableObject>();
            _messagecomboitems = new Dictionary<MessagesTableParameterMessages, string>();
        }
        #endregion


        #region Public properties
        public bool MessagesActive
        {
            // Stays false when no table was found or the table has no rows, since CreateTableItems
            // then adds nothing.
            get => _messagestableitems.Count > 0;
        }

        public ObservableCollection<MessagesTableObject> BaseMessagesTableItems
        {
            get => _messagestableitems;
        }

        public ObservableCollection<MessagesTableObject> MessagesTableItems
        {
            get => _messagestableitems;
        }

        public ObservableCollection<MessagesTableObject> ActiveMessagesTableItems
        {
            // Builds a new filtered collection on every read, so the result is a snapshot: later
            // changes to the rows or their Active flags do not show in it, and no change
            // notification is raised for it.
            get => new ObservableCollection<MessagesTableObject>(_messagestableitems.Where(a => a.Active));
        }

        public MessagesTableObject SelectedMessagesTableItem
        {
            get
            {
                return _selectedmessagestableitem;
            }
            set
            {
                // Only an item already in the row list is kept; anything else, null included,
                // clears the selection, and the notification is raised either way.
                if (MessagesTableItems.Contains(value))
                {
                    _selectedmessagestableitem = value;
                }
                else
                {
                    _selectedmessagestableitem = null;
                }
                RaisePropertyChanged(() => SelectedMessagesTableItem);
            }
        }

        public ObservableCollection<MessagesTableObject> SelectedMessagesTableItems
        {
            // Filled by callers for multiple selection; the instance is never replaced, and
            // DeleteItems clears it after resetting its items.
            get => _selectedmessagestableitems;
        }

        public bool Modified
        {
            get
            {
                // True as soon as any row reports a change; an empty list gives false.
                foreach (MessagesTableObject item in _messagestableitems)
                {
                    if (item.Modified)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Maps each distinct message value of the combo column to its display text; built in
        /// CreateTableItems and kept until it is rebuilt.
        /// </summary>
        public Dictionary<MessagesTableParameterMessages, string> MessageComboItems
        {
            get => _messagecomboitems;
        }

        public MessagesTableParameterMessages DefaultMessage
        {
            get => _defaultmessage;
        }

        public string DefaultRecipient
        {
            get => _defaultrecipient;
        }

        public int MaxLengthRecipient
        {
            get => _maxlengthrecipient;
        }

        public bool SubjectActive
        {
            get => _subjectactive;
        }

        public string DefaultSubject
        {
            get => _defaultsubject;
        }

        public int MaxLengthSubject
        {
            get => _maxlengthsubject;
        }

        public string DefaultContent
        {
            get => _defaultcontent;
        }

        public int MaxLengthContent
        {
            get => _maxlengthcontent;
        }

        public UInt32 DefaultSwitch
        {
            get => _defaultswitch;
        }

        public int DefaultHold
        {
            get => _defaulthold;
        }

        public int MaximumHold
        {
            get => _maximumhold;
        }

        public int MinimumHold
        {
            get => _minimumhold;
        }
        #endregion


        #region Public methods
        public void DeleteItems(Action<bool> callback)
        {
            // Does nothing, and never calls back, when no item is selected.
            if (_selectedmessagestableitems.Count > 0)
            {
                string strmessage = LngMng.GetString("MsgOverlayDeleteMessagesTableItems");
                if (_selectedmessagestableitems.Count == 1)
                {
                    strmessage = LngMng.GetString("MsgOverlayDeleteMessagesTableItem");
                }
                // The confirmation runs through the IUserInteraction service resolved from the
                // MvvmCross container; on cancel nothing is changed and the callback is not
                // called.
                Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(strmessage, (result) => {
                    if (result)
                    {
                        foreach (MessagesTableObject item in _selectedmessagestableitems)
                        {
                            // Default() resets the row object rather than removing it, so the list
                            // length still matches the table's RowCount, which UpdateTableItems
                            // relies on.
                            item.Default();
                        }
                        SelectedMessagesTableItems.Clear();
                        // Raised because resetting items leaves the collection itself unchanged,
                        // so bindings need an explicit signal to refresh.
                        RaisePropertyChanged(() => MessagesTableItems);
                        if (callback != null)
                        {
                            callback(true);
                        }
                    }
                }, LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel"));
            }
        }
        #endregion

        #region Public methods
        #region General
        public void Clear()
        {
            // Leaves the column indexes, defaults, limits, combo items and selections as they
            // were; with _table null, UpdateTableItems and UpdateSchema do nothing until
            // CreateTableItems runs again.
            _messagestableitems.Clear();
            _table = null;
            _subjectactive = false;
        }
        #endregion
        #region Copy
        public void CopyParameterFromEditor(MessagesTableListObject item)
        {
            // Copies only when the source was edited and both lists have the same length, pairing
            // items by position; for example 12 rows against 12 copies all of them, and 12 against
            // 10 copies none.
            if (item.Modified && (BaseMessagesTableItems.Count == item.BaseMessagesTableItems.Count))
            {
                for (int i = 0; i < BaseMessagesTableItems.Count; i++)
                {
                    BaseMessagesTableItems[i].CopyParameterFromEditor(item.BaseMessagesTableItems[i]);
                }
            }
        }
        #endregion

        #region Items
        public void CreateTableItems(SchemaObject schema)
        {
            _schema = schema;

            // Clear drops the old rows and the subject flag; the indexes are reset below so that a
            // column missing from the new schema cannot keep its position from an earlier one.
            Clear();

            _indexmessage = -1;
            _indexrecipient = -1;
            _indexsubject = -1;
            _indexcontent = -1;
            _indexswitch = -1;
            _indexhold = -1;

            _table = MessagesTableHelpers.MessagesTable(_schema);
            // Holds the message column as a combo column so its choices can be read after all
            // columns are found.
            SchemaColumnItemCombo citem = null;

            if (_table != null)
            {
                SchemaItem item = SchemaHelper.ItemOfIndex(_table, "mrl-messages-table-message");
                if (item != null)
                {
                    // ColumnIndex is this column's position within each row's SchemaItems, and
                    // both UpdateTableItems and UpdateSchema use it.
                    _indexmessage = item.ColumnIndex;
                    _defaultmessage = MessagesTableParameterHelpers.Message(item.ValueDefault, schema);
                    citem = item as SchemaColumnItemCombo;
                }

                item = SchemaHelper.ItemOfIndex(_table, "mrl-messages-table-recipient");
                if (item != null)
                {
                    _indexrecipient = item.ColumnIndex;
                    _defaultrecipient = item.ValueDefault;
                    // Limits are read only from text columns; otherwise, as for any missing column
                    // here, the field keeps its earlier value or the initial 255.
                    if (item is SchemaColumnItemText)
                    {
                        _maxlengthrecipient = ValueHelper.StringToInt((item as SchemaColumnItemText).MaxLength, 255);
                    }
                }

                item = SchemaHelper.ItemOfIndex(_table, "mrl-messages-table-subject");
                if (item != null)
                {
                    // Subject is the only column with its own flag, and that flag gates both
                    // loading and writing of the subject cell.
                    _subjectactive = true;
                    _indexsubject = item.ColumnIndex;
                    _defaultsubject = item.ValueDefault;
                    if (item is SchemaColumnItemText)
                    {
                        _maxlengthsubject = ValueHelper.StringToInt((item as SchemaColumnItemText).MaxLength, 255);
                    }
                }

                item = SchemaHelper.ItemOfIndex(_table, "mrl-messages-table-content");
                if (item != null)
                {
                    _indexcontent = item.ColumnIndex;
                    _defaultcontent = item.ValueDefault;
                    if (item is SchemaColumnItemText)
                    {
                        _maxlengthcontent = ValueHelper.StringToInt((item as SchemaColumnItemText).MaxLength, 255);
                    }
                }

                item = SchemaHelper.ItemOfIndex(_table, "mrl-messages-table-switch");
                if (item != null)
                {
                    _indexswitch = item.ColumnIndex;
                    // The default switch is parsed with HexStrToUInt and falls back to 0 when the
                    // text cannot be read; UpdateTableItems uses it as the fallback for each row.
                    _defaultswitch = ValueHelper.HexStrToUInt(item.ValueDefault, 0u);
                }

                item = SchemaHelper.ItemOfIndex(_table, "mrl-messages-table-hold");
                if (item != null)
                {
                    _indexhold = item.ColumnIndex;
                    _defaulthold = ValueHelper.StringToInt(item.ValueDefault, 0);
                    if (item is SchemaColumnItemInteger)
                    {
                        // Without readable bounds the hold range falls back to
                        // -99999999..99999999; a hold column that is not an integer column leaves
                        // the previous limits in place.
                        _maximumhold = ValueHelper.StringToInt((item as SchemaColumnItemInteger).Maximum, 99999999);
                        _minimumhold = ValueHelper.StringToInt((item as SchemaColumnItemInteger).Minimum, -99999999);
                    }
                }

                if (_indexmessage > -1)
                {
                    // Cleared and rebuilt only when a message column exists, so a schema without
                    // one keeps the entries from an earlier call.
                    _messagecomboitems.Clear();
                    MessagesTableParameterMessageValueConverter converter = new MessagesTableParameterMessageValueConverter();
                    foreach (ComboItem comboitem in citem.ComboItems)
                    {
                        MessagesTableParameterMessages value = MessagesTableParameterHelpers.Message(comboitem.ID, _schema);
                        // Several combo IDs can map to the same message value; the first one's
                        // text is kept and later ones are skipped, which avoids the exception
                        // Dictionary.Add throws on a duplicate key.
                        if (!_messagecomboitems.ContainsKey(value))
                        {
                            _messagecomboitems.Add(value, (string)converter.Convert(value, null, _schema, null));
                        }
                    }
                }

                for (int i = 0; i < _table.RowCount; i++)
                {
                    // One object per table row, with Index equal to the row position; cell values
                    // are loaded later by UpdateTableItems.
                    var itemnew = new MessagesTableObject(schema) { Index = i };
                    _messagestableitems.Add(itemnew);
                }
            }
        }

        /// <summary>
        /// Walks rows 0 to RowCount-1 and pairs row i with _messagestableitems[i], so the list must
        /// still have the length CreateTableItems gave it; the schema argument is used only to
        /// convert the message cell.
        /// </summary>
        public void UpdateTableItems(SchemaObject schema)
        {
            if (_table != null)
            {
                for (int i = 0; i < _table.RowCount; i++)
                {
                    SchemaRowItem row = _table.BaseRowItems[i];
                    MessagesTableObject item = _messagestableitems[i];

                    if (_indexmessage > -1)
                    {
                        item.Message = MessagesTableParameterHelpers.Message(row.SchemaItems[_indexmessage].Value, schema);
                    }

                    if (_indexrecipient > -1)
                    {
                        item.Recipient = row.SchemaItems[_indexrecipient].Value;
                    }

                    if (_subjectactive && (_indexsubject > -1))
                    {
                        item.Subject = row.SchemaItems[_indexsubject].Value;
                    }

                    if (_indexcontent > -1)
                    {
                        item.Content = row.SchemaItems[_indexcontent].Value;
                    }

                    if (_indexswitch > -1)
                    {
                        // Unreadable switch or hold text falls back to the column defaults found
                        // by CreateTableItems.
                        item.Switch = ValueHelper.HexStrToUInt(row.SchemaItems[_indexswitch].Value, DefaultSwitch);
                    }

                    if (_indexhold > -1)
                    {
                        item.Hold = ValueHelper.StringToInt(row.SchemaItems[_indexhold].Value, DefaultHold);
                    }

                    // Cleared after loading so that values read from the table are not counted as
                    // edits by Modified.
                    item.Modified = false;
                }
            }
        }

        public void UpdateSchema(SchemaObject schema)
        {
            if (schema != null)
            {
                // The table is looked up again in the schema stored by CreateTableItems, so cell
                // writes go into that schema's rows; the argument serves only the message
                // conversion.
                _table = MessagesTableHelpers.MessagesTable(_schema);

                if (_table != null)
                {
                    foreach (MessagesTableObject item in BaseMessagesTableItems)
                    {
                        // Objects whose Index lies past the current row count are skipped; with 5
                        // rows, an object with Index 7 writes nothing.
                        if (item.Index < _table.RowCount)
                        {
                            SchemaRowItem row = _table.BaseRowItems[item.Index];

                            // These checks compare the column index with the number of columns in
                            // the row. A column whose index is beyond the row's columns is not
                            // written.
                            if ((_indexmessage > -1) && (_indexmessage < row.SchemaItems.Count()))
                            {
                                // The cell receives the ToString text of the value returned by
                                // MessagesTableParameterHelpers.Message.
                                row.SchemaItems[_indexmessage].Value = MessagesTableParameterHelpers.Message(item.Message, schema).ToString();
                            }

                            if ((_indexrecipient > -1) && (_indexrecipient < row.SchemaItems.Count()))
                            {
                                row.SchemaItems[_indexrecipient].Value = item.Recipient;
                            }

                            if (_subjectactive && (_indexsubject > -1) && (_indexsubject < row.SchemaItems.Count()))
                            {
                                row.SchemaItems[_indexsubject].Value = item.Subject;
                            }

                            if ((_indexcontent > -1) && (_indexcontent < row.SchemaItems.Count()))
                            {
                                row.SchemaItems[_indexcontent].Value = item.Content;
                            }

                            if ((_indexswitch > -1) && (_indexswitch < row.SchemaItems.Count()))
                            {
                                row.SchemaItems[_indexswitch].Value = ValueHelper.UIntToHexStr(item.Switch, true);
                            }

                            if ((_indexhold > -1) && (_indexhold < row.SchemaItems.Count()))
                            {
                                row.SchemaItems[_indexhold].Value = ValueHelper.IntToString(item.Hold, DefaultHold.ToString());
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #endregion


        #region Private members
        #region General
        /// <summary>
        /// Created once and never replaced, so bindings to SelectedMessagesTableItems keep the same
        /// instance.
        /// </summary>
        private readonly ObservableCollection<MessagesTableObject> _selectedmessagestableitems = new ObservableCollection<MessagesTableObject>();

        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// Text length limits used until CreateTableItems reads them from text columns.
        /// </summary>
        private int _maxlengthrecipient = 255;
        private int _maxlengthsubject = 255;
        private int _maxlengthcontent = 255;

        /// <summary>
        /// Initial hold limits are 999 here and 0 for _minimumhold until an integer hold column
        /// supplies its bounds.
        /// </summary>
        private int _maximumhold = 999;
        #endregion

        #region Item
        private readonly ObservableCollection<MessagesTableObject> _messagestableitems;
        private MessagesTableObject _selectedmessagestableitem;

        private readonly Dictionary<MessagesTableParameterMessages, string> _messagecomboitems;

        private MessagesTableParameterMessages _defaultmessage;
        private string _defaultrecipient;
        private bool _subjectactive;
        private string _defaultsubject;
        private string _defaultcontent;
        private UInt32 _defaultswitch;
        private int _defaulthold;
        private int _minimumhold;

        /// <summary>
        /// Replaced by each CreateTableItems call and read again by UpdateSchema.
        /// </summary>
        private SchemaObject _schema;

        /// <summary>
        /// Null until CreateTableItems finds a table, and null again after Clear.
        /// </summary>
        private SchemaItemTable _table;
        /// <summary>
        /// Column positions within a row; -1 means the column was not found, so its cell is neither
        /// read nor written.
        /// </summary>
        private int _indexmessage = -1;
        private int _indexrecipient = -1;
        private int _indexsubject = -1;
        private int _indexcontent = -1;
        private int _indexswitch = -1;
        private int _indexhold = -1;
        #endregion
        #endregion
    }
}
