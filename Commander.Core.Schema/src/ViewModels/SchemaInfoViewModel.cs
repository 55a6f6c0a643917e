/*
 * Backs the schema info view. Its one piece of logic takes the page the view reports as current
 * and makes that page's schema the selection of the inherited schema list.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Models;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;


namespace Commander.Core.Schema.ViewModels
{
    public class SchemaInfoViewModel : SchemaViewModelBase
    {
        public SchemaInfoViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }


        public IMvxCommand ItemPageChangedCommand { get { return new MvxCommand<SchemaPageViewModel>(ShowItemPageChanged); } }
        /// <summary>
        /// The page must not be null, since its Schema is read directly; any earlier selection is
        /// replaced.
        /// </summary>
        private void ShowItemPageChanged(SchemaPageViewModel page)
        {
            SchemaList.SelectedSchema = page.Schema;
        }
    }
}
