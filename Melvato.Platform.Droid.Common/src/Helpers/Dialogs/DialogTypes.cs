using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Melvato.Platform.Droid.Common.Helpers.Dialogs
{
    /// <summary>
    /// Selects the input format used by Mask dialogs.
    /// </summary>
    public enum DialogMaskTypes
    {
        None, Decimal2, Decimal8, Date, Time, TimeEmpty, DateTime,
        Year, Month, TimeInterval
    }

    /// <summary>
    /// Style of a dialog fragment (Android's STYLE_ values, passed to SetStyle).
    /// </summary>
    public enum DialogStyle
    {
        NORMAL, NO_TITLE, NO_FRAME, NO_INPUT
    }

    public enum DialogTypes
    {
        None,
        OpenFile, SaveFile,
        Integer, Float, Text, Combo, CheckList,
        Mask, Station, Location,
        FileName
    }
}
