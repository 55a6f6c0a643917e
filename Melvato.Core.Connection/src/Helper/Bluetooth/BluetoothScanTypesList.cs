/*
 * Maps each BluetoothScanTypes enum value to the text produced by
 * BluetoothScanTypesValueConverter, kept in a single lazily created shared dictionary that Update
 * rebuilds.
 */
using Melvato.Core.Connection.Converters;
using System;
using System.Collections.Generic;
using System.Text;

namespace Melvato.Core.Connection.Helper.Bluetooth
{
  public sealed class BluetoothScanTypesList : Dictionary<BluetoothScanTypes, String>
  {
    private static BluetoothScanTypesList _instance;


    #region Constructor

    public static BluetoothScanTypesList Instance
    {
      get
      {
        // Created on first access; later reads return the same dictionary.
        if (_instance == null)
        {
          _instance = new BluetoothScanTypesList();
        }

        return _instance;
      }
    }


    private BluetoothScanTypesList()
    {
      Update();
    }

    #endregion

    #region Methods

    public void Update()
    {
      // Clearing first lets Update run again without Add throwing on keys that already exist.
      this.Clear();
      BluetoothScanTypesValueConverter bluetoothScanTypeConverter = new BluetoothScanTypesValueConverter();

      foreach (BluetoothScanTypes bluetoothScanTypes in Enum.GetValues(typeof(BluetoothScanTypes)))
      {
        this.Add(bluetoothScanTypes, (String)bluetoothScanTypeConverter.Convert(bluetoothScanTypes, null, null, null));
      }
    }
    #endregion
  }
}
