/*
 * Validates and saves an edited connection asynchronously, asking the user when needed.
 * SaveConnectionAsync first checks the required fields, then compares the label against every
 * stored connection, case-insensitively, to decide between saving in place, saving a fresh copy or
 * refusing. All state lives in the shared ConnectionParamListObject singleton: its selected ID
 * steers the decision, and a successful save adds the connection there and broadcasts a
 * selected-station update through the Mediator. The result is an int where 0 means success and the
 * error constants mark rejection.
 */
using MvvmCross;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection;
using System;
using System.Text;
using System.Threading.Tasks;

namespace Commander.Core.Connections.Helper.Connection
{
    public class ConnectionsAsyncHelper
    {
        /// <summary>
        /// Returns the ERR_CONNECTION_CONNECTION_INVALID code without touching storage when the
        /// label is empty or the type is None; otherwise the overwrite check decides, and its
        /// result is passed through unchanged.
        /// </summary>
        public static async Task<int> SaveConnectionAsync(Models.ConnectionParamObject connection)
        {
            if(CheckParameters(connection))
            {
                return await CheckOverwriteAsync(connection);
            }
            return Core.Base.Helpers.Error.ErrorConstants.ERR_CONNECTION_CONNECTION_INVALID;
        }

        /// <summary>
        /// Each failed check shows its own alert and stops at the first problem.
        /// </summary>
        private static bool CheckParameters(Models.ConnectionParamObject connection)
        {
            if(string.IsNullOrEmpty(connection.Label))
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(Core.Lng.LanguageMng.Instance.GetString("MsgBaseParameterInvalid"), Core.Lng.LanguageMng.Instance.GetString("ConnectionLabel")), null, "", Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                return false;
            }
            // Checked after the label, so a connection with both an empty label and type None
            // reports only the label.
            if (connection.Type == Connections.Helper.Constants.ConnectionType.None)
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(Core.Lng.LanguageMng.Instance.GetString("MsgBaseParameterInvalid"), Core.Lng.LanguageMng.Instance.GetString("ConnectionType")), null, "", Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                return false;
            }

            return true;
        }

        private static async Task<int> CheckOverwriteAsync(Models.ConnectionParamObject connection)
        {
            // Three flags drive the decision below: whether this is the selected connection,
            // whether any stored entry has the same label, and whether that entry belongs to a
            // different ID.
            bool isSelected = connection.ID == Models.ConnectionParamListObject.Instance.SelectedID;
            bool exists = false;
            bool takenByOther = false;

            // The loop stops at the first label match with another ID. A match on the connection's
            // own ID sets exists but keeps scanning, because another entry could still hold the
            // same label.
            foreach (var item in Models.ConnectionParamListObject.Instance.ConnectionObjects.Values)
            {
                if (item.Label.ToUpper() == connection.Label.ToUpper())
                {
                    exists = true;
                    if (item.ID != connection.ID)
                    {
                        takenByOther = true;
                        break;
                    }
                }
            }

            // A selected connection whose label matches no stored entry, for instance after a
            // rename, prompts the user. A true result from the prompt saves a copy; otherwise the
            // original is saved in place.
            if (isSelected == true && exists == false)
            {
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(Core.Lng.LanguageMng.Instance.GetString("MsgConnectionExistsOverwriteOrNew"), "", Core.Lng.LanguageMng.Instance.GetString("ButtonNew"), Core.Lng.LanguageMng.Instance.GetString("ButtonOverwrite")) == true)
                {
                    // The copy gets a new Guid and an empty file name, so it is stored as a
                    // separate entry rather than replacing the selected one. It is also published
                    // as CopiedConnection so other code can pick it up.
                    Models.ConnectionParamObject copyconnection = new Models.ConnectionParamObject();
                    copyconnection.CopyFrom(connection, false);
                    copyconnection.ID = Guid.NewGuid();
                    copyconnection.FileName = "";

                    connection = copyconnection;
                    Models.ConnectionParamListObject.Instance.CopiedConnection = copyconnection;
                    return Save(connection);
                }
                else
                {
                    return Save(connection);
                }
            }
            else if (exists == true && (isSelected == false || takenByOther == true))
            {
                // Reached when the label is in use and either the connection is not the selected
                // one or another ID owns that label. Nothing is saved.
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(Core.Lng.LanguageMng.Instance.GetString("MsgConnectionExistsNoSaving"), null, "", Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                return Core.Base.Helpers.Error.ErrorConstants.ERR_CONNECTION_CONNECTION_EXISTS;
            }
            else
            {
                // Reached when nothing holds the label and the connection is not selected, or when
                // the only holder is this same selected connection.
                return Save(connection);
            }
        }

        private static int Save(Models.ConnectionParamObject connection)
        {
            // connection.Save reports success as 0. Only then is the in-memory list updated and
            // listeners told to refresh, so a failed write leaves the list as it was.
            int result = connection.Save();
            if (result == 0)
            {
                Models.ConnectionParamListObject.Instance.AddConnection(connection);
                Mediator.NotifyColleagues(Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_UPDATESELECTEDSTATION, null);
            }
            return result;
        }
    }
}
