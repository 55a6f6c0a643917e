/*
 * Edits the radar discharge table in a working copy and writes it back to the schema only when
 * that copy reports changes. Initialize builds the copy from the schema's discharge table list, so
 * Modified and DischargeTableList throw until it has run. Confirm, SaveClosing and a Yes answer in
 * the Back/Home prompt all go through UpdateSchema. Only Confirm and Yes also set the device's
 * discharge-table overlay flag. A Cancel answer stops the navigation.
 */
using System.Threading.Tasks;
using Commander.Core.Overlay.Helpers.Constants;
using Commander.Core.Schema.Helper.Parameter.RadarDischargeTable;
using MvvmCross;
using MvvmCross.Navigation;
using Melvato.Core.Common.Services;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlaySetupRadarDischargeTableViewModel : OverlaySetupBaseViewModel
    {
        private RadarDischargeTableListObject _dischargetablelist;

        public RadarDischargeTableListObject DischargeTableList => _dischargetablelist;

        public bool Modified => _dischargetablelist.Modified;

        public OverlaySetupRadarDischargeTableViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // The editor is built from Schema after base.Initialize, then filled from the schema's
            // current list, so edits start from the stored values.
            _dischargetablelist = new RadarDischargeTableListObject(Schema);
            _dischargetablelist.CopyParameterToEditor(Schema.Parameter.RadarDischargeTableList);

            OverlayObject.HomeButtonVisible = true;
        }

        public override bool CheckClosing()
        {
            if (_dischargetablelist.Modified)
            {
                // Pending edits alone make this return true; the base check is consulted only when
                // nothing changed.
                return true;
            }
            else
            {
                return base.CheckClosing();
            }
        }

        public override int SaveClosing()
        {
            // Passing false writes changes without setting the device's overlay flag.
            UpdateSchema(false);
            return base.SaveClosing();
        }

        internal override async void Back(object args)
        {
            // Awaits the prompt and navigation without blocking the calling thread.
            await Cancel(OverlayConfirmModes.Back);
        }

        internal override async void Home(object args)
        {
            await Cancel(OverlayConfirmModes.Home);
        }

        internal override async Task Confirm(object args)
        {
            UpdateSchema(true);
            // args is unboxed to OverlayConfirmModes, so a non-enum argument throws before any
            // navigation.
            await Cancel((OverlayConfirmModes)args);
        }

        /// <summary>
        /// flag true also marks the selected device's discharge table as set up; the schema is
        /// touched only when the editor is modified.
        /// </summary>
        private void UpdateSchema(bool flag)
        {
            if (_dischargetablelist.Modified)
            {
                // Values are copied into the parameter list first, then that list updates the
                // schema.
                Schema.Parameter.RadarDischargeTableList.CopyParameterFromEditor(_dischargetablelist);
                Schema.Parameter.RadarDischargeTableList.UpdateSchema(Schema);
            }

            if (flag)
            {
                DeviceList.SelectedDevice.OverlayFlags.SetupRadarDischargeTable = true;
            }
        }

        public override async Task Cancel(OverlayConfirmModes confirmmode)
        {
            switch (confirmmode)
            {
                case OverlayConfirmModes.Back:
                case OverlayConfirmModes.Home:
                    if (_dischargetablelist.Modified)
                    {
                        // No continues without saving, Yes saves and sets the flag, and any other
                        // answer returns without calling base.Cancel.
                        switch (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("MsgOverlayAcceptChanges"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel")))
                        {
                            case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                                break;
                            case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                                UpdateSchema(true);
                                break;
                            default:
                                return;
                        }
                    }
                    break;
            }
            // Reached for every mode except a cancelled prompt.
            await base.Cancel(confirmmode);
        }
    }
}
