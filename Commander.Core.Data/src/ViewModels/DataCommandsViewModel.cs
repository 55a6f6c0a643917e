/*
 * Adds start-up wiring to the shared data base class: Initialize finishes the base setup, then
 * registers OpenDataFile with the mediator so that MEDIATOR_OPENDATAFILE messages reach this
 * instance.
 */
using MvvmCross.Navigation;
using System;
using System.Threading.Tasks;
using Commander.Core.Base.ViewModels;
using Commander.Core.Data.Helper.Archive;
using Commander.Core.Data.Helper.File;
using Commander.Core.Data.Models;
using Commander.Core.Stations.Helper.Xml;
using Commander.Core.Stations.Models;
using Commander.Core.Base.Helpers.Mediators;

namespace Commander.Core.Data.ViewModels
{
    public class DataCommandsViewModel : DataViewModelBase
    {
        #region Constructor

        public DataCommandsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// View model initialization
        /// </summary>
        /// <returns></returns>
        public async override Task Initialize()
        {
            await base.Initialize();

            // Registration runs only after base.Initialize has completed, so the handler is added
            // once the base setup is done.
            RegisterCommands();
        }
        #endregion
    }
}
