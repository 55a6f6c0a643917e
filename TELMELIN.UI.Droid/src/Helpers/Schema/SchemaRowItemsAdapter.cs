/*
 * Builds the view for each row of the table selected in the shared SchemaListObject. It first
 * picks a layout from the table's Attribute or column count, lets the MvvmCross base class create
 * and bind it, then writes each column cell directly from the row's visible schema items.
 * Discharge, ground-type and chain-config tables get their own layouts and rely on binding alone.
 * For ordinary rows each cell's visibility, background and enabled state come from its item, and
 * its text depends on the item type, e.g. a combo shows its selected label and a checkbox group
 * its ValueString.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Helper.Schema.Items;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using TELMELIN.UI.Droid.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace TELMELIN.UI.Droid.Helpers.Schema
{
  /// <summary>
  /// Chooses a row layout by the selected table's column count and fills up to seven column text
  /// views.
  /// </summary>
  public class SchemaRowItemsAdapter : MvxAdapter
  {
    public SchemaRowItemsAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext)
    {
    }

    /// <summary>
    /// The incoming templateId is replaced; the choice comes from the singleton's selected schema
    /// and table, so the layout for a row follows whichever table is selected when the view is
    /// requested.
    /// </summary>
    protected override View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
    {
      // Without a selected table the two-column layout is used and two columns are filled.
      int colCount                                               = 2;
      templateId                                                 = Resource.Layout.dataset_data_row_item2;

      // Assumes a schema is selected; a null SelectedSchema throws here.
      if (SchemaListObject.Instance.SelectedSchema.SelectedTable != null)
      {
        // The attribute is checked before the column count, so a special table gets its own layout
        // whatever its column count.
        switch (SchemaListObject.Instance.SelectedSchema.SelectedTable.Attribute)
        {
          // These special tables return early and skip the per-column filling below.
          case Constants.ATTR_DISCHARGE_TABLE:
            templateId                                           = Resource.Layout.dataset_data_row_item_discharge_table;
            return base.GetBindableView(convertView, dataContext, parent, templateId);
          case Constants.ATTR_GROUND_TYPE:
          case Constants.ATTR_CHAIN_CONFIG:
            templateId                                           = Resource.Layout.dataset_data_row_item_with_button;
            return base.GetBindableView(convertView, dataContext, parent, templateId);
        }
        // The column count drives both the layout and the number of cells filled below, e.g.
        // ColumnCount 4 gives dataset_data_row_item4 and fills col0 to col3.
        colCount                                                 = SchemaListObject.Instance.SelectedSchema.SelectedTable.ColumnCount;
        // Any count other than 2 to 6 uses the seven-column layout; larger counts still fill only
        // seven columns.
        switch (colCount)
        {
          case 2:
            templateId                                           = Resource.Layout.dataset_data_row_item2;
            break;
          case 3:
            templateId                                           = Resource.Layout.dataset_data_row_item3;
            break;
          case 4:
            templateId                                           = Resource.Layout.dataset_data_row_item4;
            break;
          case 5:
            templateId                                           = Resource.Layout.dataset_data_row_item5;
            break;
          case 6:
            templateId                                           = Resource.Layout.dataset_data_row_item6;
            break;
          default:
            templateId                                           = Resource.Layout.dataset_data_row_item7;
            break;
        }
        }
      // A new converter is created for every row view.
      SchemaBackgroundValueConverter converter                   = new SchemaBackgroundValueConverter();
      // The view is built and bound first, so the direct cell writes below are applied after
      // binding.
      View view                                                  = base.GetBindableView(convertView, dataContext, parent, templateId);

      // Rows of any other type come back from the base class without any cell being written here.
      if (dataContext is SchemaRowItem)
      {
        // Fills at most seven columns and stops at colCount, so a three-column table fills col0 to
        // col2.
        for (int i                                               = 0; i < 7; i++)
        {
          if (i >= colCount)
          {
            break;
          }
          TextView textView;
          // Maps the index to its column view; the default case is reached only for index 6, since
          // the loop ends before 7.
          switch (i)
          {
            case 0:
              textView                                           = view.FindViewById<TextView>(Resource.Id.col0);
              break;
            case 1:
              textView                                           = view.FindViewById<TextView>(Resource.Id.col1);
              break;
            case 2:
              textView                                           = view.FindViewById<TextView>(Resource.Id.col2);
              break;
            case 3:
              textView                                           = view.FindViewById<TextView>(Resource.Id.col3);
              break;
            case 4:
              textView                                           = view.FindViewById<TextView>(Resource.Id.col4);
              break;
            case 5:
              textView                                           = view.FindViewById<TextView>(Resource.Id.col5);
              break;
            default:
              textView                                           = view.FindViewById<TextView>(Resource.Id.col6);
              break;
          }

          // Columns missing from the layout are skipped.
          if (textView != null)
          {
            // Assumes VisibleSchemaItems has at least colCount entries.
            SchemaItem item                                      = ((SchemaRowItem)dataContext).VisibleSchemaItems[i];
            // An invisible item leaves the cell's text, background and enabled state untouched.
            if (!item.Visible)
            {
              // Invisible rather than Gone keeps the column width so the columns stay aligned.
              textView.Visibility                                = ViewStates.Invisible;
            }
            else
            {
              textView.Visibility                                = ViewStates.Visible;
              // The converter maps the Modified flag to the cell background.
              textView.Background                                = (ColorDrawable)converter.Convert(item.Modified, null, null, null);
              textView.Enabled                                   = item.Enabled;
              // The text depends on the item type; for combo, integer-combo and checkbox-group
              // types it is set only when the item is the matching subclass, otherwise the cell
              // text stays as it was.
              switch (item.ItemType)
              {
                case ItemTypeConstants.COMBO_2:
                case ItemTypeConstants.COMBO_4:
                case ItemTypeConstants.COMBO_8:
                case ItemTypeConstants.COMBO_8_MULT:
                case ItemTypeConstants.COMBO_REF_8:
                case ItemTypeConstants.COMBO_X:
                case ItemTypeConstants.COMBO_REF_X:
                  if (item is SchemaItemCombo)
                  {
                    // A null SelectedComboItem throws here.
                    textView.Text = ((SchemaItemCombo)item).SelectedComboItem.Label;
                  }
                  break;
                case ItemTypeConstants.INTEGER_COMBO:
                  if (item is SchemaItemIntegerCombo)
                  {
                    // Filter-control mode shows blank text; other unlisted modes leave the text as
                    // it was.
                    switch (((SchemaItemIntegerCombo)item).EditorMode)
                    {
                      case Constants.EDITOR_INTEGER_COMBO_FILTER_CONTROL:
                        textView.Text                            = "";
                        break;
                      case Constants.EDITOR_INTEGER_COMBO_NO_FILTER_COMBOBOX:
                        // The no-filter combobox mode shows the selected entry's label, and throws
                        // if no entry is selected.
                        textView.Text                            = ((SchemaItemIntegerCombo)item).SelectedComboItem.Label;
                        break;
                      case Constants.EDITOR_INTEGER_COMBO_NO_FILTER_EDITBOX:
                        // The no-filter edit-box mode shows the raw Value string.
                        textView.Text                            = item.Value;
                        break;
                    }
                  }
                  break;
                case ItemTypeConstants.CHECKBOXGROUP:
                  if (item is SchemaItemCheckBoxGroup)
                  {
                    // A checkbox group shows its ValueString instead of the raw value.
                    textView.Text                                = ((SchemaItemCheckBoxGroup)item).ValueString;
                  }
                  break;
                default:
                  // Every other type, e.g. INTEGER or TEXT, shows the raw Value string.
                  textView.Text                                  = item.Value;
                  break;
              }
            }
          }
        }
      }

      // Returns the view the base class built, with its cells updated in place.
      return view;
    }
  }
}
