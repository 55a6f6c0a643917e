/*
 * View model for the data details view: it exposes the selected station and the shared schema
 * list, and when the shown schema page changes it makes that page's schema the selected one.
 */
namespace Commander.Core.App.ViewModels;

using Commander.Core.Data.ViewModels;
using Commander.Core.Stations.Models;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.ViewModels;
using Commander.Core.Base.Helpers.Mediators;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;



public class DataDetailsViewModel : DataViewModelBase
{
    public DataDetailsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
    {
        
    }

    public IMvxCommand ItemPageChangedCommand
    {
        get
        {
            // A new command is built on each read; it passes the new page to ShowItemPageChanged.
            return new MvxCommand<SchemaPageViewModel>(ShowItemPageChanged);
        }
    }

    public StationObject Station
    {
        get { return StationsList.SelectedStation; }
    }

    public SchemaListObject SchemaList
    {
        get { return SchemaListObject.Instance; }
    }

    #region Eventhandling
    private void ShowItemPageChanged(SchemaPageViewModel page)
    {
        SchemaList.SelectedSchema = page.Schema;
    }
    #endregion
}
