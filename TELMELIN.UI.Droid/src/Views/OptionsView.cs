/*
 * Options screen. The language and velocity rows open one shared single-choice dialog built from
 * the view model's lists. The chosen index comes back through OnFinishValueDialog and is turned
 * back into the matching key on the view model. Two seek bars get their ranges from the
 * configuration limits. A callback registered with OnBackPressedDispatcher handles back presses by
 * saving the view model, showing a toast on success and navigating to the home screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Views;

using Melvato.Platform.Droid.Common.Helpers.Dialogs;

using TELMELIN.UI.Droid.Fragments;
using TELMELIN.UI.Droid.Helpers.Dialogs;

using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

using Commander.Core.App.ViewModels;
using Commander.Core.Base.Model.Config;

using FragmentDlg = AndroidX.Fragment.App.DialogFragment;
using AndroidX.Lifecycle;
using AndroidX.Fragment.App;

namespace TELMELIN.UI.Droid.Views
{
    [Activity]
    public class OptionsView : BaseView<OptionsViewModel>, View.IOnClickListener, CompoundButton.IOnCheckedChangeListener, IValueDialogListener
    {
        #region Ressource
        protected override int FragmentId { get { return Resource.Layout.optionsview; } }
        protected override int ToolbarMenuId { get { return Resource.Menu.view_toolbar_empty; } }
        protected override string TitleId { get { return "ViewTitleOptions"; } }
        #endregion Ressource

        #region Variables
        private FragmentDlg _dialog = null;
        #endregion Variables

        protected override void OnViewModelSet()
        {
            #region Base :: OnViewModelSet()
            base.OnViewModelSet();
            #endregion Base :: OnViewModelSet()

            LinearLayout ll = FindViewById<LinearLayout>(Resource.Id.language);
            ll.SetOnClickListener(this);
            ll = FindViewById<LinearLayout>(Resource.Id.velocity);
            ll.SetOnClickListener(this);

            SeekBar sb = FindViewById<SeekBar>(Resource.Id.protocol_maxlength);
            // Seek bars start at zero, so the range is shifted by the minimum. With limits of 10
            // and 100, for example, Max is 90 and progress 0 stands for 10; the view model's seek
            // value must use the same offset.
            sb.Max = ConfigConstants.CONFIG_MAX_PROTOCOL_MAXLENGTH - ConfigConstants.CONFIG_MIN_PROTOCOL_MAXLENGTH;
            sb.Progress = this.ViewModel.ProtocolMaxLengthSeek;
            sb = FindViewById<SeekBar>(Resource.Id.protocol_maxcommands);
            sb.Max = ConfigConstants.CONFIG_MAX_PROTOCOL_MAXCOMMANDS - ConfigConstants.CONFIG_MIN_PROTOCOL_MAXCOMMANDS;
            sb.Progress = this.ViewModel.ProtocolMaxCommandsSeek;

            // Registered with this activity as lifecycle owner, so the dispatcher uses it only
            // while the activity is started and removes it when the activity is destroyed.
            BaseFragment<OptionsViewModel>.MyOnBackPressedCallback myBackPressed = new BaseFragment<OptionsViewModel>.MyOnBackPressedCallback(condition, this.ViewModel, this.BackPressAction, this.Back);
            this.OnBackPressedDispatcher.AddCallback(this, myBackPressed);
        }

        /// <summary>
        /// Does nothing by default; subclasses can override it.
        /// </summary>
        public virtual void Back(Object args) { }

        bool condition()
        {
            return true;
        }

        /// <summary>
        /// Navigation to home happens whether or not Save succeeded; only the toast depends on it.
        /// </summary>
        public virtual void BackPressAction(OptionsViewModel viewModel)
        {
            if (viewModel.Save())
            {
                this.ShowToast(this.LngMng.GetString("MsgBaseSaved"), ToastLength.Short);
            }

            viewModel.NavigationService.Navigate<HomeViewModel>();
        }

        #region MvxActivity: Item Click
        public void OnClick(View view)
        {
            switch (view.Id)
            {
                // Both rows share one dialog builder; the view id tells ComboDialog which list to
                // show.
                case Resource.Id.language:
                case Resource.Id.velocity:
                    this.ComboDialog(view.Id);
                    break;
                default:
                    break;
            }
        }

        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
        }
        #endregion MvxActivity: Item Click

        #region Dialog
        private void ComboDialog(int id)
        {
            List<string> comboValues = new List<string>();
            string title = "";
            // Remains -1 when the current key is not in the list, so no entry is preselected.
            int select = -1;
            int index = 0;

            switch (id)
            {
                case Resource.Id.language:
                    title = this.LngMng.GetString("OptionsCommonLanguage");
                    // Entries follow the dictionary's enumeration order. With {de: Deutsch, en:
                    // English} and Language "en", the values are [Deutsch, English] and select
                    // becomes 1.
                    foreach (KeyValuePair<String, String> value in ViewModel.LanguageList)
                    {
                        comboValues.Add(value.Value);
                        if (value.Key == ViewModel.Language)
                        {
                            select = index;
                        }
                        index++;
                    }
                    break;

                case Resource.Id.velocity:
                    title = this.LngMng.GetString("ParamVelocity");
                    foreach (KeyValuePair<UnitTypes, UnitObject> value in ViewModel.UnitVelocityComboList)
                    {
                        comboValues.Add(value.Value.Unit);
                        if (value.Key == ViewModel.UnitVelocity)
                        {
                            select = index;
                        }
                        index++;
                    }
                    break;
            }

            // The row id goes into the dialog so that OnFinishValueDialog can tell which setting
            // the result belongs to.
            this._dialog = new ComboValueDialogFragment(this, id, title, comboValues, select);
            this._dialog.Show(this.SupportFragmentManager, this.Resources.GetString(Resource.String.valuedialog));
        }

        private void FloatDialog(int id)
        {
            
        }

        public void OnFinishValueDialog(DialogTypes dialogtype, int id, string value)
        {
            switch (dialogtype)
            {
                case DialogTypes.Combo:
                    // For combo dialogs the returned value is the selected index, as text.
                    int selected = System.Convert.ToInt32(value);
                    switch(id)
                    {
                        case Resource.Id.language:
                            if (selected < ViewModel.LanguageList.Count)
                            {
                                // Index to key relies on the dictionary enumerating in the same
                                // order as when ComboDialog built the list.
                                ViewModel.Language = ViewModel.LanguageList.Keys.ElementAt(selected);
                            }
                            break;
                        case Resource.Id.velocity:
                            if (selected < ViewModel.UnitVelocityComboList.Count)
                            {
                                // Same mapping as for language: the index picks the key in the
                                // order of UnitVelocityComboList.
                                ViewModel.UnitVelocity = ViewModel.UnitVelocityComboList.Keys.ElementAt(selected);
                            }
                            break;
                       
                    }
                    break;
            }

        }
        #endregion Dialog
    }
}
