/*
 * Hosts a communication session with a device in a dialog that cannot be cancelled, showing a
 * scrolling terminal and a command field. OnCreateView wires every control to this fragment's
 * OnClick, and OnClick picks a float or text input dialog from the schema item behind the current
 * command. The dialog's answer comes back through OnFinishValueDialog, which writes it into the
 * command field or into the test-mode target value of the shared CommunicationObject. Return and
 * Escape push the field text and control sequences through the view model's terminal command, and
 * ConfirmPermission completes the permission request the view model is waiting on.
 */
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Models;
using Commander.Core.Communication.ViewModels;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Models.Items;
using TELMELIN.UI.Droid.Helpers.Dialogs;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Melvato.Core.Common.Helpers.Strings;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Platform.Droid.Common.Helpers.Dialogs;
using System;

namespace TELMELIN.UI.Droid.Fragments
{
    /// <summary>
    /// Cancelable = false means back presses and outside touches do not dismiss the dialog, so
    /// closing depends on the view model. Register fixes the Java class name Android uses for this
    /// type.
    /// </summary>
    [MvxDialogFragmentPresentation(Cancelable = false)]
    [Register("TELMELIN.UI.droid.fragments.CommunicationSchemaDialogFragment")]
    public class CommunicationSchemaDialogFragment : BaseDialogFragment<CommunicationSchemaViewModel>, IValueDialogListener, View.IOnClickListener
    {
        /// <summary>
        /// The layout returned here is the one BindingInflate uses in OnCreateView, so MvvmCross
        /// bindings in it attach to CommunicationSchemaViewModel.
        /// </summary>
        protected override int FragmentId
        {
            get
            {
                return Resource.Layout.fragment_communicationschema;
            }
        }

        protected override string TitleId
        {
            get
            {
                return "";
            }
        }

        private Button _buttonok;

        private TextView txtTerminal;
        private TextView txtTerminalCommand;
        private Button btnTerminalReturn;
        private Button btnTerminalEscape;

        /// <summary>
        /// Holds the most recently shown value dialog; each FloatDialog or TextDialog call replaces
        /// it.
        /// </summary>
        private AndroidX.Fragment.App.DialogFragment _dialog = null;

        /// <summary>
        /// Android needs the parameterless constructor to recreate the fragment after a
        /// configuration change or process restart.
        /// </summary>
        public CommunicationSchemaDialogFragment()
        {
        }

        /// <summary>
        /// The Xamarin.Android runtime uses this constructor when it wraps an existing Java
        /// instance.
        /// </summary>
        protected CommunicationSchemaDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceBundle)
        {
            // The view returned by the base call is not used; the fragment's own view comes from
            // the binding inflate below.
            base.OnCreateView(inflater, container, savedInstanceBundle);

            View load = this.BindingInflate(FragmentId, null);
            _buttonok = load.FindViewById<Button>(Resource.Id.buttonok);

            txtTerminal = load.FindViewById<TextView>(Resource.Id.textterminal);

            txtTerminalCommand = load.FindViewById<TextView>(Resource.Id.terminalcommand);

            btnTerminalReturn = load.FindViewById<Button>(Resource.Id.buttonterminalreturn);
            btnTerminalEscape = load.FindViewById<Button>(Resource.Id.buttonterminalescape);
            // test mode floatvaludialog
            LinearLayout lay = load.FindViewById<LinearLayout>(Resource.Id.valuedialogtxt);

            // terminalcommand
            txtTerminalCommand.SetOnClickListener(this);
            // Every listener is this fragment, so OnClick tells the controls apart by view id.
            btnTerminalReturn.SetOnClickListener(this);
            btnTerminalEscape.SetOnClickListener(this);
            // test mode targetvalue
            lay.SetOnClickListener(this);

            // Lets the terminal text view scroll when the output is longer than the view is tall.
            txtTerminal.MovementMethod = new Android.Text.Method.ScrollingMovementMethod();

            return load;
        }

        public override void OnResume()
        {
            base.OnResume();

            // In test mode the Return button is hidden too; in every mode the OK button stays
            // hidden.
            switch (base.ViewModel.CommunicationObject.Job)
            {
                case CommunicationJobs.TestModeStart:
                    btnTerminalReturn.Visibility = ViewStates.Gone;
                    _buttonok.Visibility = ViewStates.Gone;
                    break;
                default:
                    _buttonok.Visibility = ViewStates.Gone;
                    break;
            }
        }

        public void OnClick(View view)
        {
            switch (view.Id)
            {
                case Resource.Id.buttonok:
                    base.ViewModel.ConfirmCommand.Execute();
                    break;

                case Resource.Id.terminalcommand:
                    // Picks the input dialog for the terminal command. For a command inside a row
                    // of table 30, the label and unit come from that row's columns 36 and 37.
                    // Otherwise the command id and device type decide, and anything else falls
                    // back to free text.
                    SchemaItem item = SchemaHelper.ItemOfPath(base.ViewModel.CommunicationObject.Schema.MainMenu, base.ViewModel.CommunicationObject.Command);
                    // A path that resolves to nothing, or to an item that is not a command, gets
                    // the free-text dialog at the else branch.
                    if (item != null && item is Commander.Core.Schema.Models.Items.SchemaItemCommand)
                    {
                        SchemaItem parentitem = SchemaHelper.ParentOfItem(base.ViewModel.CommunicationObject.Schema.MainMenu, item);
                        if (parentitem != null && parentitem is Commander.Core.Schema.Models.Items.SchemaRowItem)
                        {
                            string label = Commander.Core.Lng.LanguageMng.Instance.GetString("TerminalCommand");
                            string unit = "";

                            // The label and unit lookup applies only when the grandparent is a
                            // table that carries the measurement-table attribute. Any other
                            // grandparent falls through to the command-id switch.
                            Commander.Core.Schema.Models.Items.SchemaItem parentparentitem = SchemaHelper.ParentOfItem(base.ViewModel.CommunicationObject.Schema.MainMenu, parentitem);
                            if (parentparentitem != null && parentparentitem is Commander.Core.Schema.Models.Items.SchemaItemTable &&
                                parentparentitem.Attribute == AttributeConstants.MEASUREMENT_TABLE)
                            {
                                // The label column and the unit column are found by attribute
                                // inside that table. Either can be missing, and then its default
                                // stays: the TerminalCommand text for the label, or an empty unit.
                                SchemaItem labelitem = SchemaHelper.ItemOfAttribute(parentparentitem, AttributeConstants.MEASUREMENT_TABLE_LABEL);
                                if (labelitem != null && labelitem is Commander.Core.Schema.Models.Items.SchemaColumnItem)
                                {
                                    // Assumes the column has an entry at the command's row index;
                                    // a shorter column would throw.
                                    label = (labelitem as Commander.Core.Schema.Models.Items.SchemaColumnItem).SchemaItems[item.RowIndex].Value;
                                }

                                SchemaItem unititem = SchemaHelper.ItemOfAttribute(parentparentitem, AttributeConstants.MEASUREMENT_TABLE_UNIT);
                                if (unititem != null && unititem is Commander.Core.Schema.Models.Items.SchemaColumnItem)
                                {
                                    unit = (unititem as Commander.Core.Schema.Models.Items.SchemaColumnItem).SchemaItems[item.RowIndex].Value;
                                }

                                // For a label "Level" and a unit "m", the dialog is titled "Level
                                // [m]" and prefilled with the current field text.
                                FloatDialog(view.Id, label, unit);
                                // This break ends the outer view switch, so the command-id checks
                                // below are skipped for table rows.
                                break;
                            }
                        }

                        // The command number is read as a byte from the command item, so only
                        // values 0 to 255 can match the cases below.
                        byte commandid = ((Commander.Core.Schema.Models.Items.SchemaItemCommand)item).Command;
                        switch(commandid)
                        {
                            // Command 210 opens a dialog only for device types 32, 42 and 54; for
                            // other devices the tap does nothing.
                            case 210:
                                switch (base.ViewModel.CommunicationObject.Schema.DeviceTypeID)
                                {
                                    case DeviceConstants.DEV_BYTE_RX30:
                                    case DeviceConstants.DEV_BYTE_RXEX:
                                    case DeviceConstants.DEV_BYTE_RXFW4:
                                        FloatDialog(view.Id, Commander.Core.Lng.LanguageMng.Instance.GetString("ParamCurrent"), Commander.Core.Lng.LanguageMng.Instance.GetString("UnitCurrent_mA"));
                                        break;
                                }
                                break;
                            // Commands 224 to 234 are all test-mode commands. Their unit comes
                            // from the schema by command number rather than from a table.
                            case 224:
                            case 225:
                            case 226:
                            case 227:
                            case 228:
                            case 229:
                            case 230:
                            case 231:
                            case 232:
                            case 233:
                            case 234:
                                string label = Commander.Core.Lng.LanguageMng.Instance.GetString("TerminalCommand");

                                switch (base.ViewModel.CommunicationObject.Schema.DeviceTypeID)
                                {
                                    case DeviceConstants.DEV_BYTE_RX30:
                                    case DeviceConstants.DEV_BYTE_RXEX:
                                    case DeviceConstants.DEV_BYTE_RXFW4:
                                        // parentitem comes from the earlier lookup and is null
                                        // when the command has no parent, so the default label
                                        // stays for those devices in that case.
                                        if (parentitem != null)
                                            label = parentitem.Label;
                                        break;
                                }

                                // UnitOfTestMode searches the schema's main menu for the unit of
                                // this command number. An empty result leaves the dialog label
                                // without brackets.
                                string unit = SchemaHelper.UnitOfTestMode(base.ViewModel.CommunicationObject.Schema.MainMenu, ((Commander.Core.Schema.Models.Items.SchemaItemCommand)item).Command);

                                FloatDialog(view.Id, label, unit);
                                break;
                            default:
                                // Any command number not listed above gets free-text entry instead
                                // of a numeric dialog.
                                TextDialog(view.Id);
                                break;
                        }
                    }
                    else
                    {
                        TextDialog(view.Id);
                    }
                    break;
                case Resource.Id.buttonterminalreturn:
                    OnReturn();
                    break;
                case Resource.Id.buttonterminalescape:
                    OnEscape();
                    break;
                // The value row opens the test-mode target value editor, which uses the
                // one-argument FloatDialog overload.
                case Resource.Id.valuedialogtxt:
                    FloatDialog(view.Id);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only the value row gets a prefilled label, value and unit; any other id opens the dialog
        /// with all three empty.
        /// </summary>
        private void FloatDialog(int id)
        {
            string label = "";
            string value = "";
            string unit = "";
            // Unbounded range; the target value is shown with the schema's decimal places and up
            // to 10 digits.
            double min = Double.MinValue;
            double max = Double.MaxValue;
            int maxdigits = 10;

            if (id == Resource.Id.valuedialogtxt)
            {
                label = base.ViewModel.CommunicationObject.TestModeReplacementLabel;
                unit = base.ViewModel.CommunicationObject.TestModeReplacementUnit;
                // The current target value is turned into text with the schema-defined number of
                // decimal places, so the dialog shows it the way the device reports it.
                value = ValueHelper.FloatToString(base.ViewModel.CommunicationObject.TestModeReplacementTargetValue, base.ViewModel.CommunicationObject.TestModeReplacementDecimalPlaces, false);
            }

            // Passing this fragment as listener routes the entered number back to
            // OnFinishValueDialog with the same id.
            _dialog = new FloatValueDialogFragment(this, id, label, value, unit, min, max, maxdigits, false);
            _dialog.Show(Activity.SupportFragmentManager, Resources.GetString(TELMELIN.UI.Droid.Resource.String.FloatValueDialog_tag));
        }

        /// <summary>
        /// Used by the terminal command field, where the caller has already worked out the label
        /// and unit from the schema.
        /// </summary>
        private void FloatDialog(int id, string label, string unit)
        {
            string value = "";
            if (id == Resource.Id.terminalcommand)
            {
                if (string.IsNullOrEmpty(unit) == false)
                {
                    // Shows the unit in the label as "Current [mA]" rather than passing it
                    // separately.
                    label = string.Format("{0} [{1}]", label, unit);
                }
                // Prefilling with the current command text lets the user edit what is already in
                // the field rather than start over.
                value = txtTerminalCommand.Text;
            }

            // Terminal numbers allow 9 digits, one fewer than the test-mode target value dialog.
            _dialog = new FloatValueDialogFragment(this, id, label, value, unit, Double.MinValue, Double.MaxValue, 9, false);

            _dialog.Show(Activity.SupportFragmentManager, Resources.GetString(TELMELIN.UI.Droid.Resource.String.FloatValueDialog_tag));
        }

        /// <summary>
        /// Free-text fallback for commands that have no numeric meaning; only the terminal command
        /// id gets a label and prefill.
        /// </summary>
        private void TextDialog(int id)
        {
            string label = "";
            string value = "";
            // Terminal text input is limited to 255 characters.
            int maxlength = 255;
            string unit = "";
            if (id == Resource.Id.terminalcommand)
            {
                label = Commander.Core.Lng.LanguageMng.Instance.GetString("TerminalCommand");
                value = txtTerminalCommand.Text;
            }

            _dialog = new TextValueDialogFragment(this, id, label, value, maxlength, unit, false, 0);
            _dialog.Show(Activity.SupportFragmentManager, Resources.GetString(TELMELIN.UI.Droid.Resource.String.TextValueDialog_tag));
        }

        /// <summary>
        /// Routes each dialog result by dialog type first and then by view id. Results for any
        /// other type or id are ignored.
        /// </summary>
        public void OnFinishValueDialog(DialogTypes dialogtype, int id, string value)
        {
            switch (dialogtype)
            {
                case DialogTypes.Float:
                    switch (id)
                    {
                        case Resource.Id.terminalcommand:
                            // The float dialog's text is stored unchanged; nothing is sent to the
                            // device until Return is pressed.
                            txtTerminalCommand.Text = value;
                            break;
                        case Resource.Id.valuedialogtxt:
                            // value is already in correct format

                            base.ViewModel.CommunicationObject.TestModeReplacementTargetValue = ValueHelper.DecimalStringToFloat(value);
                            break;
                    }
                    break;
                case DialogTypes.Text:
                    switch (id)
                    {
                        case Resource.Id.terminalcommand:
                            // Text results replace the field content in the same way as float
                            // results.
                            txtTerminalCommand.Text = value;
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        public override void ConfirmPermission(bool result)
        {
            // Completes the task the view model awaits for the permission answer.
            // TaskCompletionSource.SetResult throws if that task was already completed, so this
            // must run once per request.
            base.ViewModel.CommunicationObject.PermissionTaskCompletionSource.SetResult(result);
        }

        /// <summary>
        /// Sends the field text and the line ending as two separate terminal inputs. The field is
        /// not cleared, so pressing Return again sends the same command again.
        /// </summary>
        private void OnReturn()
        {
            // command text from input
            if (!string.IsNullOrEmpty(txtTerminalCommand.Text))
            {
                // An empty command field still sends the line ending, so Return on its own sends a
                // bare CR LF.
                base.ViewModel.Terminal.TerminalTextInputCommand.Execute(txtTerminalCommand.Text);
            }
            // carriragereturn + linefeed
            base.ViewModel.Terminal.TerminalTextInputCommand.Execute(StringConstants.STRING_CARRIAGERETURN + StringConstants.STRING_LINEFEED);
        }

        /// <summary>
        /// Sends only the escape character, with no line ending and none of the command field text.
        /// </summary>
        private void OnEscape()
        {
            // escape
            base.ViewModel.Terminal.TerminalTextInputCommand.Execute(StringConstants.STRING_ESCAPE);
        }
    }
}
