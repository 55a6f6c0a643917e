/*
 * Builds the rows of adjust, test and reset commands for the overlay adjustment step from the
 * schema's measurement table. UpdateParameter clears the rows and then chooses table items by
 * their Index according to SchemaHelper.OverlayMode. Mode 1 takes indices 98, 5 and 10, while
 * modes 2 and 3 take 0, 3 and 4. Any other mode, or a missing measurement table, leaves the list
 * empty. CommandsList exposes the rows sorted by SortIndex.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

using MvvmCross.Commands;

using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.SetupAssistant.Objects;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    public class SetupAssistantStepOverlayAdjustmentItem : SetupAssistantStepBaseItem
    {
        /// <summary>
        /// Keyed by measurement Index; Dictionary.Add throws ArgumentException if the measurement
        /// table holds two items with the same selected Index.
        /// </summary>
        readonly Dictionary<Int32, SetupAssistantCommandObject> _commandslist = new Dictionary<Int32, SetupAssistantCommandObject>();
        public ObservableCollection<SetupAssistantCommandObject> CommandsList
        {
            // Each read builds a new collection, so a collection fetched earlier does not reflect
            // a later UpdateParameter. Sorting means mode 1 yields 98 (SortIndex 0), 5 (1) and 10
            // (2), whatever order the table lists them in.
            get { return new ObservableCollection<SetupAssistantCommandObject>(_commandslist.Values.OrderBy(item => item.SortIndex)); }
        }

        #region "Construction"

        public SetupAssistantStepOverlayAdjustmentItem(SchemaObject schema, SchemaObject baseschema)
            : base(schema, baseschema)
        { }

        #endregion

        #region "Public functions"

        public override void UpdateParameter(SchemaObject schema, Boolean create)
        {
            // Cleared first so that repeated calls rebuild the rows instead of failing on
            // duplicate keys.
            _commandslist.Clear();

            switch (SchemaHelper.OverlayMode(schema))
            {
                case 1:
                    // A null measurement table skips the loop and leaves no rows.
                    if (schema.Parameter.MeasurementTableList != null)
                        foreach (var m in schema.Parameter.MeasurementTableList.MeasurementTableItems)
                        {
                            // Items whose Index is not listed in a case are skipped.
                            switch (m.Index)
                            {
                                // Index 5 becomes a reset-only row with test off, placed second.
                                case 5:
                                    {
                                        var command = new SetupAssistantCommandObject()
                                        {
                                            Label = m.Label,
                                            Unit = m.Unit,
                                            Index = m.Index,
                                            SortIndex = 1,
                                            ResetActive = true,
                                            TestActive = false
                                        };
                                        _commandslist.Add(m.Index, command);
                                    }
                                    break;

                                // Index 10 is the same kind of reset-only row, placed third.
                                case 10:
                                    {
                                        var command = new SetupAssistantCommandObject()
                                        {
                                            Label = m.Label,
                                            Unit = m.Unit,
                                            Index = m.Index,
                                            SortIndex = 2,
                                            ResetActive = true,
                                            TestActive = false
                                        };
                                        _commandslist.Add(m.Index, command);
                                    }
                                    break;

                                // Index 98 is the one adjustable row in mode 1. It is sorted first
                                // and carries both the adjust and test identifier strings.
                                case 98:
                                    {
                                        var command = new SetupAssistantCommandObject()
                                        {
                                            Label = m.Label,
                                            Unit = m.Unit,
                                            Index = m.Index,
                                            SortIndex = 0,
                                            AdjustActive = true,
                                            TestActive = true,
                                            AdjustIndex = "rq-discharge-adjustment",
                                            TestIndex = "rq-discharge-test-level"
                                        };
                                        _commandslist.Add(m.Index, command);
                                    }
                                    break;
                            }
                        }
                    break;

                // Modes 2 and 3 share one selection. Index 0 takes the role that index 98 has in
                // mode 1, with the same identifier strings, and indices 3 and 4 are the reset
                // rows.
                case 2:
                case 3:
                    if (schema.Parameter.MeasurementTableList != null)
                        foreach (var m in schema.Parameter.MeasurementTableList.MeasurementTableItems)
                        {
                            switch (m.Index)
                            {
                                // Placed first, with adjust and test both active.
                                case 0:
                                    {
                                        var command = new SetupAssistantCommandObject()
                                        {
                                            Label = m.Label,
                                            Unit = m.Unit,
                                            Index = m.Index,
                                            SortIndex = 0,
                                            AdjustActive = true,
                                            TestActive = true,
                                            AdjustIndex = "rq-discharge-adjustment",
                                            TestIndex = "rq-discharge-test-level"
                                        };
                                        _commandslist.Add(m.Index, command);
                                    }
                                    break;

                                // Index 3 is a reset-only row with test off, sorted second.
                                case 3:
                                    {
                                        var command = new SetupAssistantCommandObject()
                                        {
                                            Label = m.Label,
                                            Unit = m.Unit,
                                            Index = m.Index,
                                            SortIndex = 1,
                                            ResetActive = true,
                                            TestActive = false
                                        };
                                        _commandslist.Add(m.Index, command);
                                    }
                                    break;

                                // Index 4 is a reset-only row with test off, sorted third.
                                case 4:
                                    {
                                        var command = new SetupAssistantCommandObject()
                                        {
                                            Label = m.Label,
                                            Unit = m.Unit,
                                            Index = m.Index,
                                            SortIndex = 2,
                                            ResetActive = true,
                                            TestActive = false
                                        };
                                        _commandslist.Add(m.Index, command);
                                    }
                                    break;
                            }
                        }
                    break;
            }
        }

        #endregion
    }
}
