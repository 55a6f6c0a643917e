/*
 * Adds no members, so it works on the same singleton plot, data file and station state as other
 * data view models; unlike DataCommandsViewModel it does not override Initialize, so it never
 * registers the open-data-file mediator handler.
 */
using MvvmCross.Commands;
using Commander.Core.Stations.Helper.Xml;
using Commander.Core.Data.Models;
using Commander.Core.Stations.Models;
using Commander.Core.Base.ViewModels;
using Commander.Core.Base.Helpers.Mediators;
using MvvmCross.Navigation;
using Commander.Core.Stations.ViewModels;
using MvvmCross;
using Melvato.Core.Common.Services;
using Commander.Core.Data.Helper.File;
using Commander.Core.Data.Helper.Archive;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;

namespace Commander.Core.Data.ViewModels
{
    /// <summary>
    /// Main data view model; the commands and shared state come from DataViewModelBase.
    /// </summary>
    public class DataViewModel : DataViewModelBase
    {   
        #region Constructors

        /// <summary>
        /// Only passes the navigation service to the base, where the back, new and edit station
        /// commands use it.
        /// </summary>
        public DataViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        #endregion
    }
}
