using Commander.Core.Schema.Helper.Schema;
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
            if (_schema?.MainMenu == null)
            {
                return;
            }

            #region common parameter

            _languageitem = CreateItemCombo((byte) 7);
            _decimalseparatoritem = CreateItemCombo((byte) 26);
            _viewdirectionitem = CreateItemCombo((byte) 51);
            _possibleflowdirectionsitem = CreateItemCombo((byte) 52);
            _measurementdurationitem = CreateItemInteger(53);

            #endregion

            #region unit parameter

            _velocityunititem = CreateItemCombo((byte) 64);
            _velocitydecimalplaceitem = CreateItemInteger(80);
            _auxunititem = CreateItemText(65);
            _auxdecimalplaceitem = CreateItemInteger(81);
            _levelunititem = CreateItemCombo((byte) 66);
            _leveldecimalplaceitem = CreateItemInteger(82);
            _dischargeunititem = CreateItemCombo((byte) 67);
            _dischargedecimalplaceitem = CreateItemInteger(83);
            _areaunititem = CreateItemCombo((byte) 68);
            _areadecimalplaceitem = CreateItemInteger(84);

            #endregion
        }

        private SchemaItemCombo CreateItemCombo(byte attribute)
        {
            return SchemaHelper.ItemOfAttribute(_schema.MainMenu, attribute) is SchemaItemCombo baseitem ? CreateItemCombo(baseitem) : null;
        }

        /// <summary>
        /// Same as CreateItemCombo for integer items: limits and unit are copied before the value.
        /// </summary>
        private SchemaItemInteger CreateItemInteger(byte attribute)
        {
            if (!(SchemaHelper.ItemOfAttribute(_schema.MainMenu, attribute) is SchemaItemInteger baseitem))
            {
                return null;
            }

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
