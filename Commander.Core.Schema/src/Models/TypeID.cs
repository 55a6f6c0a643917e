/*
 * Gives item type constants enum names, grouped as a sub menu, table kinds and value kinds; each
 * member equals its constant, so such a number casts straight to TypeID.
 */
using Commander.Core.Schema.Helper.Schema.Constants;

namespace Commander.Core.Schema.Models
{
    /// <summary>
    /// Item types as the parameter file writer sorts them: sub menus, frames (tables) and values.
    /// </summary>
    public enum TypeID
    {
        TypeSubMenu = ItemTypeConstants.MENU,

        TypeFrame = ItemTypeConstants.TABLE,
        TypeFrameRemark = ItemTypeConstants.ADVANCED_TABLE,
        TypeFrameError = ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE,
        TypeDynamicList = ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC,

        /// <summary>
        /// The names of the value members differ from their constants, as TypeTemp takes INTEGER,
        /// so the constant, not the name, sets the type.
        /// </summary>
        TypeTemp = ItemTypeConstants.INTEGER,
        TypePower = ItemTypeConstants.FLOAT,
        TypeEnergy = ItemTypeConstants.FLOAT_SELECT,
        TypeVolume = ItemTypeConstants.BYTE,
        TypeError = ItemTypeConstants.TEXT,
        TypeTime = ItemTypeConstants.TIME,
        TypeFlow = ItemTypeConstants.FLOAT_EMPTY,
        TypeCounter = ItemTypeConstants.BYTE_SIGNED,
    }
}
