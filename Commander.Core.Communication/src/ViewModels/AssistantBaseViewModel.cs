/*
 * Base view model for step-by-step assistant screens. It holds an assistant object, which
 * subclasses create in their parameterless Prepare, and passes the job from the navigation
 * parameter into it. It starts the assistant once initialization finishes, and routes the Back,
 * Next and confirm commands to its step methods. Closing always goes through HandleClose, which
 * lets the assistant decide whether it may end.
 */
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Threading.Tasks;

namespace Commander.Core.Communication.ViewModels
{
	public class AssistantBaseViewModel : ViewModelBase, IMvxViewModel<ValueReference<AssistantJobs>>
	{
		private AssistantBaseObject _assistantobject;
		private Database.Models.Items.Database.DatabaseBaseObject _databaseobject;

		public AssistantBaseObject AssistantObjectBase
		{
			get { return _assistantobject; }
			set { _assistantobject = value; }
		}
		public Database.Models.Items.Database.DatabaseBaseObject DatabaseObjectBase
		{
			get { return _databaseobject; }
			set { _databaseobject = value; }
		}

		public AssistantBaseViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
		{
		}

		public void Prepare(ValueReference<AssistantJobs> parameter)
		{
			// AssistantObjectBase must already be assigned here; MvvmCross calls the parameterless
			// Prepare, where subclasses create it, before this overload.
			_assistantobject.Job = parameter.Value;
		}

		public override async Task Initialize()
		{
			await base.Initialize();

			_assistantobject.Start();
		}

		public void HandleClose(object sender, EventArgs e)
		{
			// The view closes and the assistant is disposed only when ManualCancel returns true;
			// on false the screen stays open with the assistant intact.
			if (_assistantobject.ManualCancel())
			{
				NavigationService.Close(this);

				_assistantobject.Dispose();
			}
		}

		public IMvxCommand CancelCommand => new MvxCommand(() => Cancel());

		internal virtual void Cancel()
		{
			// HandleClose ignores its arguments, so null event args are fine.
			HandleClose(this, null);
		}

		public IMvxCommand BackCommand => new MvxCommand(() => Back());

		internal virtual void Back()
		{
			_assistantobject.StepBack();
		}

		public IMvxCommand NextCommand => new MvxCommand(() => Next());
		private void Next()
		{
			_assistantobject.StepNext();
		}

		public IMvxCommand ConfirmYesCommand => new MvxCommand(() => ConfirmYes());

		private void ConfirmYes()
		{
			_assistantobject.StepConfirm(true);
		}

		public IMvxCommand ConfirmNoCommand => new MvxCommand(() => ConfirmNo());
		private void ConfirmNo()
		{
			_assistantobject.StepConfirm(false);
		}
	}
}
