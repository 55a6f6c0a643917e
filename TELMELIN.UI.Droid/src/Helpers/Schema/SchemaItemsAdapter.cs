using Android.Content;
using Android.Views;
using Commander.Core.Schema.Helper.Schema.Items;
using Commander.Core.Schema.Models.Items;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace TELMELIN.UI.Droid.Helpers.Schema
{
  /// <summary>
  /// Chooses a row layout per schema item from its ItemType.
  /// </summary>
  public class SchemaItemsAdapter : MvxAdapter
  {
    public SchemaItemsAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext)
    {
    }

    protected override View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
    {
      // Items that are not SchemaItem, or whose type is unlisted, fall back to the label layout.
      templateId = Resource.Layout.schema_item_label;

      if (dataContext is SchemaItem)
      {
        SchemaItem schemaItem                                    = dataContext as SchemaItem;
        switch (schemaItem.ItemType)
        {
          case 0:
          case 3:
          case 28:
            // These attributes use the numeric editor whatever their item type.
            if (schemaItem.Attribute == Constants.ATTR_IP_ADDRESS || schemaItem.Attribute == Constants.ATTR_TIME_SEQUENCE_SAMPLING || schemaItem.Attribute == Constants.ATTR_TIME_SEQUENCE_MEASURE)
            {
              templateId = Resource.Layout.schema_item_numericedit;
            }
            else
            {
              templateId = Resource.Layout.schema_item_edit;
            }
            break;
          case 1:
          case 2:
          case 26:
            templateId = Resource.Layout.schema_item_dateedit;
            break;
          case 9:
          case 10:
          case 11:
          case 12:
            templateId = Resource.Layout.schema_item_button;
            break;
          case 4:
          case 5:
          case 6:
          case 7:
          case 18:
          case 19:
          case 20:
            templateId = Resource.Layout.schema_item_combo;
            break;
          case 21:
            templateId = Resource.Layout.schema_item_picture;
            break;
          // Type 17 also switches to the numeric editor for the same attributes; otherwise it is a
          // multi-select.
          case 17:
            if (schemaItem.Attribute == Constants.ATTR_IP_ADDRESS || schemaItem.Attribute == Constants.ATTR_TIME_SEQUENCE_SAMPLING || schemaItem.Attribute == Constants.ATTR_TIME_SEQUENCE_MEASURE)
            {
              templateId = Resource.Layout.schema_item_numericedit;
            }
            else
            {
              templateId = Resource.Layout.schema_item_multiselect;
            }
            break;
          case 29:
            templateId = Resource.Layout.schema_item_multiselect;
            break;
          // Type 16 rows inside a table use the row layout, the rest the header layout.
          case 16:
            if (schemaItem.IsTableItem)
            {
              templateId = Resource.Layout.schema_item_table_row;
            }
            else
            {
              templateId = Resource.Layout.schema_item_table_header;
            }

            break;
          case 22:
          case 27:
            templateId = Resource.Layout.schema_item_combolist;
            break;
          case 23:
            templateId = Resource.Layout.schema_item_onoff;
            break;
          case 25:
            templateId = Resource.Layout.schema_item_file_edit;
            break;
          case 8:
            templateId = Resource.Layout.schema_item_datagrid;
            break;
        }
      }

      return base.GetBindableView(convertView, dataContext, parent, templateId);
    }
  }
}
