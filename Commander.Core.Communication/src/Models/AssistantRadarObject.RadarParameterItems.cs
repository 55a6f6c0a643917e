/*
 * Builds detached, editable copies of the radar's main-menu schema items, one field per parameter.
 * InitRadarParameter looks up each attribute with SchemaHelper.ItemOfAttribute and passes it to
 * the creator for the item type it expects: combo, integer or text. Each creator type-tests the
 * found item and returns null when the item is missing or of another type. The copies are built
 * against the same _schema and start with Modified set to false, so they count as unchanged until
 * they are edited.
 */
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Models.Items;

namespace Commander.Core.Communication.Models
{
    public partial class AssistantRadarObject
    {
        #region internal members

        #region methods

        /// <summary>
        /// Builds the editable copies of the radar parameters from the main-menu items with the
        /// attributes that UpdateRadarParameter writes back. An item the schema lacks, or one of
        /// another kind, leaves its field null.
        /// </summary>
        private void InitRadarParameter()
        {
            // The creators dereference _schema.MainMenu, so this guard must come first. On an
            // early return every field keeps the value it had before, which can be null or a copy
            // from an earlier call.
            if (_schema?.MainMenu == null)
            {
                return;
            }

            #region common parameter

            // The language, decimal separator, viewing direction and possible flow directions are
            // combo items; the measurement duration is an integer item.
            _languageitem = CreateItemCombo(AttributeConstants.CHANGE_LANGUAGE);
            _decimalseparatoritem = CreateItemCombo(AttributeConstants.CHANGE_DECIMALPLACE);
            _viewdirectionitem = CreateItemCombo(AttributeConstants.RADAR_VIEWINGDIRECTION);
            _possibleflowdirectionsitem = CreateItemCombo(AttributeConstants.RADAR_POSSIBLEFLOWDIRECTIONS);
            _measurementdurationitem = CreateItemInteger(AttributeConstants.RADAR_MEASUREMENTDURATION);

            #endregion

            #region unit parameter

            // Each measured value gets a pair: a unit item and an integer decimal-place item. The
            // aux unit is a free text item rather than a combo, so its field stays null if the
            // schema holds that attribute as a combo.
            _velocityunititem = CreateItemCombo(AttributeConstants.RADAR_VALUE_UNIT_VELOCITY);
            _velocitydecimalplaceitem = CreateItemInteger(AttributeConstants.RADAR_VALUE_DECIMALPLACE_VELOCITY);
            _auxunititem = CreateItemText(AttributeConstants.RADAR_VALUE_UNIT_AUX);
            _auxdecimalplaceitem = CreateItemInteger(AttributeConstants.RADAR_VALUE_DECIMALPLACE_AUX);
            _levelunititem = CreateItemCombo(AttributeConstants.RADAR_VALUE_UNIT_WATERLEVEL);
            _leveldecimalplaceitem = CreateItemInteger(AttributeConstants.RADAR_VALUE_DECIMALPLACE_WATERLEVEL);
            _dischargeunititem = CreateItemCombo(AttributeConstants.RADAR_VALUE_UNIT_DISCHARGE);
            _dischargedecimalplaceitem = CreateItemInteger(AttributeConstants.RADAR_VALUE_DECIMALPLACE_DISCHARGE);
            _areaunititem = CreateItemCombo(AttributeConstants.RADAR_VALUE_UNIT_AREA);
            _areadecimalplaceitem = CreateItemInteger(AttributeConstants.RADAR_VALUE_DECIMALPLACE_AREA);

            #endregion
        }

        private SchemaItemCombo CreateItemCombo(byte attribute)
        {
            // The pattern test covers both a missing item (null) and an item of another type, and
            // both give null. Only a real SchemaItemCombo is passed to the overload that builds
            // the copy.
            return SchemaHelper.ItemOfAttribute(_schema.MainMenu, attribute) is SchemaItemCombo baseitem ? CreateItemCombo(baseitem) : null;
        }

        /// <summary>
        /// Same as CreateItemCombo for integer items: limits and unit are copied before the value.
        /// </summary>
        private SchemaItemInteger CreateItemInteger(byte attribute)
        {
            // Same type test as the combo creator: a null or non-integer item gives null.
            if (!(SchemaHelper.ItemOfAttribute(_schema.MainMenu, attribute) is SchemaItemInteger baseitem))
            {
                return null;
            }

            // Modified is set to false so that the fresh copy does not count as an edit.
            return new SchemaItemInteger(_schema)
            {
                Attribute = baseitem.Attribute,
                LanguageID = baseitem.LanguageID,
                LanguageList = baseitem.LanguageList,
                Unit = baseitem.Unit,
                Minimum = baseitem.Minimum,
                Maximum = baseitem.Maximum,
                Value = baseitem.Value,
                Modified = false
            };
        }

        private SchemaItemText CreateItemText(byte attribute)
        {
            if (!(SchemaHelper.ItemOfAttribute(_schema.MainMenu, attribute) is SchemaItemText baseitem))
            {
                return null;
            }

            // The text item is built with the schema and its SystemID. The copy carries the same
            // MaxLength as the source item.
            return new SchemaItemText(_schema, _schema.SystemID)
            {
                Attribute = baseitem.Attribute,
                LanguageID = baseitem.LanguageID,
                LanguageList = baseitem.LanguageList,
                MaxLength = baseitem.MaxLength,
                Value = baseitem.Value,
                Modified = false
            };
        }

        #endregion

        #endregion
    }
}
