/*
 * Picks the row layout for each schema item in an MvvmCross list adapter, replacing the templateId
 * the base class passes in and then letting the base class build and bind the chosen layout. The
 * choice reads only the item's ItemType and, for a few types, its Attribute or IsTableItem flag.
 * No state is kept between calls, so the same item always gets the same layout.
 */
using Android.Content;
using Android.Views;
using Commander.Core.Schema.Helper.Schema.Constants;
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

    /// <summary>
    /// The incoming templateId is always overwritten, so the layout depends only on dataContext;
    /// convertView and parent are passed through to the base call unchanged.
    /// </summary>
    protected override View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
    {
      // Items that are not SchemaItem, or whose type is unlisted, fall back to the label layout.
      templateId = Resource.Layout.schema_item_label;

      if (dataContext is SchemaItem)
      {
        // The as-cast cannot give null here because the is-check above has already matched.
        SchemaItem schemaItem                                    = dataContext as SchemaItem;
        switch (schemaItem.ItemType)
        {
          // Integer and byte types share one branch, and the attribute test below picks the
          // editor, e.g. an INTEGER item whose Attribute is ATTR_IP_ADDRESS gets
          // schema_item_numericedit, while an INTEGER item with any other attribute gets
          // schema_item_edit.
          case ItemTypeConstants.INTEGER:
          case ItemTypeConstants.BYTE:
          case ItemTypeConstants.BYTE_SIGNED:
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
          case ItemTypeConstants.FLOAT:
          case ItemTypeConstants.FLOAT_SELECT:
          case ItemTypeConstants.FLOAT_EMPTY:
            templateId = Resource.Layout.schema_item_dateedit;
            break;
          // All four table types share the button layout.
          case ItemTypeConstants.TABLE:
          case ItemTypeConstants.ADVANCED_TABLE:
          case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE:
          case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC:
            templateId = Resource.Layout.schema_item_button;
            break;
          // Every combo variant, plain, multiple or referenced, maps to the one combo layout; a
          // combo type missing from this list would fall back to the label layout.
          case ItemTypeConstants.COMBO_2:
          case ItemTypeConstants.COMBO_4:
          case ItemTypeConstants.COMBO_8:
          case ItemTypeConstants.COMBO_8_MULT:
          case ItemTypeConstants.COMBO_REF_8:
          case ItemTypeConstants.COMBO_X:
          case ItemTypeConstants.COMBO_REF_X:
            templateId = Resource.Layout.schema_item_combo;
            break;
          // INTEGER_COMBO gets a layout of its own.
          case ItemTypeConstants.INTEGER_COMBO:
            templateId = Resource.Layout.schema_item_picture;
            break;
          // Type 17 also switches to the numeric editor for the same attributes; otherwise it is a
          // multi-select.
          case ItemTypeConstants.TEXT:
            if (schemaItem.Attribute == Constants.ATTR_IP_ADDRESS || schemaItem.Attribute == Constants.ATTR_TIME_SEQUENCE_SAMPLING || schemaItem.Attribute == Constants.ATTR_TIME_SEQUENCE_MEASURE)
            {
              templateId = Resource.Layout.schema_item_numericedit;
            }
            else
            {
              templateId = Resource.Layout.schema_item_multiselect;
            }
            break;
          // TEXT_HEX always gets the multiselect layout, with no attribute test.
          case ItemTypeConstants.TEXT_HEX:
            templateId = Resource.Layout.schema_item_multiselect;
            break;
          // Type 16 rows inside a table use the row layout, the rest the header layout.
          case ItemTypeConstants.COMMAND:
            if (schemaItem.IsTableItem)
            {
              templateId = Resource.Layout.schema_item_table_row;
            }
            else
            {
              templateId = Resource.Layout.schema_item_table_header;
            }

            break;
          // Both TIME variants share the combolist layout.
          case ItemTypeConstants.TIME:
          case ItemTypeConstants.TIME_EMPTY:
            templateId = Resource.Layout.schema_item_combolist;
            break;
          case ItemTypeConstants.DATE:
            templateId = Resource.Layout.schema_item_onoff;
            break;
          case ItemTypeConstants.CHECKBOXGROUP:
            templateId = Resource.Layout.schema_item_file_edit;
            break;
          case ItemTypeConstants.MENU:
            templateId = Resource.Layout.schema_item_datagrid;
            break;
        }
      }

      // The base class builds the view for the chosen templateId and binds dataContext to it.
      return base.GetBindableView(convertView, dataContext, parent, templateId);
    }
  }
}
