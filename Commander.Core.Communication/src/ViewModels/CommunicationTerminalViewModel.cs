using System.Linq.Expressions;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Connection.ViewModels;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;

namespace Commander.Core.Communication.ViewModels
{
    public class CommunicationTerminalViewModel : ViewModelBase
    {
        #region Properties

        public TerminalViewModelBase Terminal
        {
            get { return TerminalViewModelBase.Instance; }
        }

        public ConnectionObject Connection
        {
            get { return ConnectionObject.Instance; }
        }
        #endregion

        #region Constructor
        public CommunicationTerminalViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        #endregion

        #region Method
        public override void Prepare()
        {
            base.Prepare();

            Mediator.Register(MediatorConstants.MEDIATOR_SETOBFUSCATION_TERMINAL, SetObfuscation);
        }
        #endregion

        #region Mediator
        void SetObfuscation(object args)
        {
            // The cast needs a bool argument; null or any other type throws.
            this.Terminal.Obfuscate = (bool)args;
        }
        #endregion
    }
}
