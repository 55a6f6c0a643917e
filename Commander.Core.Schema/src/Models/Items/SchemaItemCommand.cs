/*
 * Button item that holds a command byte and a wait time. When clicked, it broadcasts its Path
 * through the mediator under MEDIATOR_ITEMCOMMAND. CommandVisible is recomputed by
 * SchemaHelper.CommandVisibility whenever Command is set and on each DisplayChanged event.
 */
using Commander.Core.Base.Helpers.Mediators;

using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Events;


using System;
using MvvmCross.Commands;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Mediators;

namespace Commander.Core.Schema.Models.Items
{
    public class SchemaItemCommand : SchemaItem
    {
        /// <summary>
        /// Stays 0xFF until a command is assigned; the Command setter, not this initializer,
        /// computes CommandVisible.
        /// </summary>
        private byte    _command = 0xFF;
        private double  _waittime = Double.NaN;

        public byte   Command
        {
            get { return _command; }
            set
            {
                _command = value;

                this.CommandVisible = SchemaHelper.CommandVisibility(_command);
            }
        }

        /// <summary>
        /// NaN marks an unset wait time, which reads as "900"; text that fails to parse is also
        /// stored as 900.
        /// </summary>
        public string WaitTime
        {
            get
            {
                try
                {
                    if(!double.IsNaN(_waittime))
                    {
                        return _waittime.ToString();
                    }
                }
                catch { }

                return 900.ToString();
            }
            set
            {
                _waittime = ValueHelper.DecimalStringToFloat(value, 900d);
            }
        }

        public MvxCommand  ButtonClickCommand
        {
            get
            {
                // Each read builds a new command with no canExecute predicate.
                return new MvxCommand(
                    new Action(    () => { this.ButtonClick(); }),
                    canExecute: null
                    );
            }
        }

        private void ButtonClick()
        {       
            Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_ITEMCOMMAND, this.Path);
        }

        // Event processing
        public override void DoValueChanging(object sender, SchemaEventArgs e)
        {
            base.DoValueChanging(sender, e);

            // Every command is checked again on a display change, so a hidden command can show
            // again.
            if (e.Type == EventTypes.DisplayChanged)
            {                
                this.CommandVisible = SchemaHelper.CommandVisibility(_command);
                RaisePropertyChanged(() => Visible);               
            }
        }

        public SchemaItemCommand(SchemaObject schema) : base(schema)
        {
        }

        public SchemaItemCommand(SchemaObject schema, SchemaColumnItemCommand columnitem, SchemaRowItem rowitem)
        : base(schema)
        {            
            this.AdoptColumnProperties(columnitem, rowitem);
            
            this.Command  = columnitem.Command;
            // WaitTime goes through the string setter, so a column value that does not parse
            // becomes 900.
            this.WaitTime = columnitem.WaitTime;
        }
    }
}
