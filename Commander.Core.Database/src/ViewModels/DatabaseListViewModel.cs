/*
 * Gives a database list view delete, add and copy commands that forward to the shared DataList
 * helper with the data type currently chosen in ConfigSession, so one view model serves whichever
 * type is active. Each command getter creates a new MvxAsyncCommand on every read, and each
 * command awaits its DataList call before it completes.
 */
using System;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Database.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Commander.Core.Database.ViewModels
{
    public class DatabaseListViewModel : DatabaseViewModel
    {
        public DatabaseListViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public IMvxAsyncCommand DeleteItemsCommand
        {
            get
            {
                return new MvxAsyncCommand(async () => await DeleteItems());
            }
        }
        private async Task DeleteItems()
        {
            await DataList.DeleteItems(ConfigSession.DataType);
        }

        public IMvxAsyncCommand DataAddCommand
        {
            get
            {
                return new MvxAsyncCommand(async () => await DataAdd());
            }
        }
        private async Task DataAdd()
        {
            await DataList.Add(ConfigSession.DataType);
        }

        public IMvxAsyncCommand DataCopyCommand
        {
            get
            {
                return new MvxAsyncCommand(async () => await DataCopy());
            }
        }
        private async Task DataCopy()
        {
            await DataList.Copy(ConfigSession.DataType);
        }
    }
}
