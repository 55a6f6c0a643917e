/*
 * Base record for the information shown about one parameter in one language: label, description,
 * an optional notification with its kind, and an image. The constructor puts every text field in a
 * defined empty state. The auto-properties raise no change notifications.
 */
using Commander.Core.Schema.Helper.ParameterInfo.Constants;
using MvvmCross.ViewModels;

namespace Commander.Core.Schema.Helper.ParameterInfo.Items
{
    public class ParameterInfoItem : MvxNotifyPropertyChanged
    {
        #region properties
        public string Id { get; set; }
        public ParameterInfoTypes Type { get; set; }
        public string Language { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public ParameterInfoConditionNotification NotificationType { get; set; }
        public string Notification { get; set; }
        public string Image { get; set; }
        #endregion

        #region construction, destruction
        public ParameterInfoItem(string id, ParameterInfoTypes type, string language)
        {
            this.Id = id;
            this.Type = type;
            this.Language = language;
            this.Label = "";
            this.Description = "";
            this.NotificationType = ParameterInfoConditionNotification.None;
            this.Notification = "";
            // Image alone starts as null rather than "", so "no image" is null.
            this.Image = null;
        }
        #endregion
    }
}
