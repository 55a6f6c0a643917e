//****************************************************************************
namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems {
    using Commander.Core.Schema.Helper.Parameter.InputSettings;
    using Commander.Core.Schema.Models;


    /// <summary>
    /// Step that edits input settings through a separate InputSettingsObject. UpdateParameter
    /// copies the schema's input settings into this editor, and UpdateSchema copies them back when
    /// they have changed.
    /// </summary>
    public class SetupAssistantStepLoggerInputItem : SetupAssistantStepBaseItem {
        //****************************************************************************
        private InputSettingsObject _inputsettings;


        public InputSettingsObject InputSettings {
            //********************
            get {
                return _inputsettings;
            }
        }

        /// <summary>
        /// Reads the editor's flag. The editor exists once the base constructor has run
        /// UpdateParameter with create true.
        /// </summary>
        public override bool GetModified() {
            //*****************************
            return _inputsettings.Modified;
        }
        public override void SetModified(bool value) {
            //*******************************************
            _inputsettings.Modified = value;
            // Clearing the flag also clears it on every external protocol item. Setting it true
            // touches only the input settings object.
            if (!value) {
                foreach (var protocol in InputSettings.ExternalProtocolItems) {
                    protocol.Modified = value;
                }
            }
        }


        public SetupAssistantStepLoggerInputItem(SchemaObject schema, SchemaObject baseschema)
               : base(schema, baseschema) {
            //******************
            foreach (var protocol in InputSettings.ExternalProtocolItems) {
                protocol.Modified = false;
            }
        }


        public override void UpdateParameter(SchemaObject schema, bool create) {
            //****************************************************************
            if (create) {
                _inputsettings = new InputSettingsObject(schema);
            }

            _inputsettings.CopyParameterToEditor(schema.Parameter.InputSettings);
        }


        public override void UpdateSchema(SchemaObject schema) {
            //************************************************
            if (Modified) {
                // Modified already equals _inputsettings.Modified, so this repeats that check plus
                // a null test. When nothing changed, neither the copy nor base UpdateValues runs.
                if (_inputsettings != null && _inputsettings.Modified) {
                    schema.Parameter.InputSettings.CopyParameterFromEditor(_inputsettings);
                    schema.Parameter.InputSettings.UpdateSchema(schema);
                }
                base.UpdateSchema(schema);
            }
        }
        /// <summary>
        /// Rebuilds the combo lists, then raises all property changes on the settings and each
        /// protocol item so bound views refresh.
        /// </summary>
        public override void UpdateLists() {
            //*******************************
            InputSettings.UpdateComboLists();
            InputSettings.RaiseAllPropertiesChanged();

            foreach (var protocol in InputSettings.ExternalProtocolItems) {
                protocol.RaiseAllPropertiesChanged();
            }
        }

    }
}
