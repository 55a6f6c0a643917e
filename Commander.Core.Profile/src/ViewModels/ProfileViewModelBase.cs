/*
 * Supplies the commands shared by the profile screens, so the derived view models need only a
 * constructor. Most commands forward straight to the ProfileModel returned by
 * ProfileModel.Instance, or to its profile, discharge, roughness and reference lists. The shape
 * dialog maps the numeric ids of its entries back to item types, and the zero-point command opens
 * a separate editor. RegisterCommands also lets mediator messages trigger the open and save
 * actions.
 */
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;

using Melvato.Core.Common.Helpers.Dialog;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.ViewModels;

using Commander.Core.Connection;

using Commander.Core.Profile.Models;
using Commander.Core.Profile.Helper.Constants;

namespace Commander.Core.Profile.ViewModels
{
	public class ProfileViewModelBase : ViewModelBase
	{
		/// <summary>
		/// Each read goes back to ProfileModel.Instance, so every screen built on this base acts on
		/// whatever profile that property returns at that moment, not on a copy held per view
		/// model.
		/// </summary>
		public ProfileModel Profile
		{
			get { return ProfileModel.Instance; }
		}

		public ConnectionObject Connection
		{
			get { return ConnectionObject.Instance; }
		}

		public ProfileViewModelBase(IMvxNavigationService navigationservice) : base(navigationservice) {}

		/// <summary>
		/// Each command getter here builds a new command object on every read. A binding that holds
		/// an earlier instance still calls the same private method.
		/// </summary>
		public MvxCommand NewProfileCommand
		{
			get { return new MvxCommand(() => NewProfileFile()); }
		}

		private void NewProfileFile()
		{
			this.Profile.Close(true);
		}
		
		public MvxCommand OpenProfileFileCommand
		{
			// The method is called with null because its object parameter exists only so that
			// RegisterCommands can hand it to the mediator.
			get { return new MvxCommand(() => OpenProfileFile(null)); }
		}

		private void OpenProfileFile(object args)
		{
			this.Profile.OpenFile();
		}

		public MvxCommand SaveProfileFileCommand
		{
			get { return new MvxCommand(() => SaveProfileFile(null)); }
		}

		private void SaveProfileFile(object args)
		{
			this.Profile.SaveFile();
		}
		
		public IMvxAsyncCommand ImportProfileCommand
		{
			get { return new MvxAsyncCommand(() => ImportProfile()); }
		}

		private async Task ImportProfile()
		{
			// Navigation for the import is handed to the profile model together with this view
			// model's navigation service, which lets the model open the import screen itself.
			await this.Profile.ImportProfile(NavigationService);
		}
		
		public MvxCommand PdfProfileCommand
		{
			get { return new MvxCommand(() => PdfProfile()); }
		}

		private void PdfProfile()
		{
			this.Profile.PdfFile();
		}
		
		public MvxCommand ProfileZeroPointCommand
		{
			get { return new MvxCommand(() => ProfileZeroPoint()); }
		}

		private void ProfileZeroPoint()
		{
			// Opens the zero-point editor on the shared profile and does not await it. The editor
			// writes HCorr back only when its Accept command runs.
			NavigationService.Navigate<ViewModels.ProfileZeroPointViewModel, ProfileModel>(this.Profile);
		}
		
		public MvxCommand<ProfileItemTypes> ProfileItemsAddCommand
		{
			// The item type comes from the command parameter and is passed unchanged to the
			// profile list.
			get { return new MvxCommand<ProfileItemTypes>((param) => ProfileItemsAdd(param)); }
		}

		private void ProfileItemsAdd(ProfileItemTypes itemtype)
		{
			this.Profile.ProfileList.AddItem(itemtype);
		}
		
		public IMvxAsyncCommand ProfileItemsAddFormCommand
		{
			get { return new MvxAsyncCommand(() => ProfileItemsAddForm()); }
		}

		/// <summary>
		/// Shows the simple-shape choices and adds the chosen shape to the profile list. Ids 0 to 3
		/// are always offered. Id 4 (Linzer ovoid) and id 5 (ellipse) appear only when their
		/// ConfigSession flags are set. Info shows each shape's width-to-height ratio, except for
		/// the ellipse, which has none.
		/// </summary>
		private async Task ProfileItemsAddForm()
		{
			var d = new DialogListObject() { Header = LngMng.GetString("ButtonProfileItemsSimpleShapes") };
			d.AddItem(new DialogListItem(0) { Label = LngMng.GetString("ProfileItemTypeCircle"),
				Icon = "IconProfileCircle", Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "1 : 1") });
			d.AddItem(new DialogListItem(1) { Label = LngMng.GetString("ProfileItemTypeOvoid"),
				Icon = "IconProfileOvoid", Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "2 : 3") });
			d.AddItem(new DialogListItem(2) { Label = LngMng.GetString("ProfileItemTypeArch"),
				Icon = "IconProfileArch", Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "2 : 1.5") });
			d.AddItem(new DialogListItem(3) { Label = LngMng.GetString("ProfileItemTypeHorseshoe"),
				Icon = "IconProfileHorseshoe", Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "1 : 1") });
			if (ConfigSession.ProfileShowFormLinzer)
				d.AddItem(new DialogListItem(4) { Label = LngMng.GetString("ProfileItemTypeOvoidLinzer"),
					Icon = "IconProfileOvoidLinzer", Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "1 : 2") });
			if (ConfigSession.ProfileShowFormEllipse)
				d.AddItem(new DialogListItem(5) { Label = LngMng.GetString("ProfileItemTypeEllipse"),
					Icon = "IconProfileEllipse", Info = "" });

			// The dialog returns the chosen id inside a ValueReference<int>. For example, picking
			// the arch entry yields 2, which the switch below turns into FormArch.
			var value = await NavigationService.Navigate<DialogButtonListViewModel, DialogListObject, ValueReference<int>>(d);

			// Each id given to a DialogListItem above must have a matching case here. The order of
			// the cases does not matter.
			switch(value.Value)
			{
				case 0: this.Profile.ProfileList.AddItem(ProfileItemTypes.FormCircle); break;
				case 1: this.Profile.ProfileList.AddItem(ProfileItemTypes.FormOvoid); break;
				case 4: this.Profile.ProfileList.AddItem(ProfileItemTypes.FormOvoidLinzer); break;
				case 2: this.Profile.ProfileList.AddItem(ProfileItemTypes.FormArch); break;
				case 3: this.Profile.ProfileList.AddItem(ProfileItemTypes.FormHorseshoe); break;
				case 5: this.Profile.ProfileList.AddItem(ProfileItemTypes.FormEllipse); break;
				// Any id without a case adds nothing and leaves the list untouched.
				default: return;
			}

		}
		
		public MvxCommand<ProfileItemTypes> ProfileItemsInsertCommand
		{
			get { return new MvxCommand<ProfileItemTypes>((param) => ProfileItemsInsert(param)); }
		}

		private void ProfileItemsInsert(ProfileItemTypes itemtype)
		{
			this.Profile.ProfileList.InsertItem(itemtype);
		}
		
		public MvxCommand ProfileItemsRemoveCommand
		{
			get { return new MvxCommand(() => ProfileItemsRemove()); }
		}
		
		private void ProfileItemsRemove()
		{
			this.Profile.ProfileList.RemoveItem();
		}

		public MvxCommand ProfileItemsRemoveAllCommand
		{
			get { return new MvxCommand(() => ProfileItemsRemoveAll()); }
		}
		
		private void ProfileItemsRemoveAll()
		{
			this.Profile.ProfileList.RemoveAllItems();
		}
		
		public MvxCommand DischargeItemAddCommand
		{
			get { return new MvxCommand(() => DischargeItemAdd()); }
		}
		
		private void DischargeItemAdd()
		{
			this.Profile.DischargeList.AddItem();
		}

		public MvxCommand DischargeItemInsertCommand
		{
			get { return new MvxCommand(() => DischargeItemInsert()); }
		}
		
		private void DischargeItemInsert()
		{
			this.Profile.DischargeList.InsertItem();
		}
		
		public MvxCommand DischargeItemRemoveCommand
		{
			get { return new MvxCommand(() => DischargeItemRemove()); }
		}
		
		private void DischargeItemRemove()
		{
			this.Profile.DischargeList.RemoveItem();
		}

		public MvxCommand DischargeItemsActivateAllCommand
		{
			get { return new MvxCommand(() => DischargeItemsActivateAll()); }
		}
		
		private void DischargeItemsActivateAll()
		{
			// The same list method is called with true here and with false by the deactivate
			// command, to switch every discharge item on or off.
			this.Profile.DischargeList.ActivateAllItems(true);
		}
		
		public MvxCommand DischargeItemsDeactivateAllCommand
		{
			get { return new MvxCommand(() => DischargeItemsDeactivateAll()); }
		}
		
		private void DischargeItemsDeactivateAll()
		{
			this.Profile.DischargeList.ActivateAllItems(false);
		}
		
		public MvxCommand DischargeItemSetAutomaticCommand
		{
			get { return new MvxCommand(() => DischargeItemSetAutomatic()); }
		}

		private void DischargeItemSetAutomatic()
		{
			this.Profile.DischargeList.SetItemAutomatic();
		}
		
		
		public MvxCommand KFactorToAutoAllCommand
		{
			get { return new MvxCommand(() => KFactorToAutoAll()); }
		}

		private void KFactorToAutoAll()
		{
			// Every discharge item's k-factor is set to automatic in a single call.
			this.Profile.DischargeList.KFactorToAutoAllItems(true);
		}
		
		public MvxCommand DischargeItemsDistributeAutomaticCommand
		{
			get { return new MvxCommand(() => DischargeItemsDistributeAutomatic()); }
		}

		private void DischargeItemsDistributeAutomatic()
		{
			this.Profile.DischargeList.DistributeAutomaticItems();
		}

		public MvxCommand DischargeItemsDistributeAllCommand
		{
			get { return new MvxCommand(() => DischargeItemsDistributeAll()); }
		}

		private void DischargeItemsDistributeAll()
		{
			this.Profile.DischargeList.DistributeAllItems();
		}

		public MvxCommand RoughnessItemAddCommand
		{
			get { return new MvxCommand(() => RoughnessItemAdd()); }
		}
		
		private void RoughnessItemAdd()
		{
			this.Profile.RoughnessList.AddItem();
		}

		public MvxCommand RoughnessItemInsertCommand
		{
			get { return new MvxCommand(() => RoughnessItemInsert()); }
		}
		
		private void RoughnessItemInsert()
		{
			this.Profile.RoughnessList.InsertItem();
		}
		
		public MvxCommand RoughnessItemRemoveCommand
		{
			get { return new MvxCommand(() => RoughnessItemRemove()); }
		}
		
		private void RoughnessItemRemove()
		{
			this.Profile.RoughnessList.RemoveItem();
		}

		public MvxCommand ReferenceItemAddCommand
		{
			get { return new MvxCommand(() => ReferenceItemAdd()); }
		}
		
		private void ReferenceItemAdd()
		{
			this.Profile.ReferenceList.AddItem();
		}

		public MvxCommand ReferenceItemInsertCommand
		{
			get { return new MvxCommand(() => ReferenceItemInsert()); }
		}
		
		private void ReferenceItemInsert()
		{
			this.Profile.ReferenceList.InsertItem();
		}
		
		public MvxCommand ReferenceItemRemoveCommand
		{
			get { return new MvxCommand(() => ReferenceItemRemove()); }
		}
		
		private void ReferenceItemRemove()
		{
			this.Profile.ReferenceList.RemoveItem();
		}

		/// <summary>
		/// Mediator messages reach the open and save actions only after this method has been
		/// called. The constructor does not register anything.
		/// </summary>
		public void RegisterCommands()
		{
			Mediator.Register(MediatorConstants.MEDIATOR_OPENPROFILEFILE, OpenProfileFile);
			Mediator.Register(MediatorConstants.MEDIATOR_SAVEPROFILEFILE, SaveProfileFile);
		}

	}
}
