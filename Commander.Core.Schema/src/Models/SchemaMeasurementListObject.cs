  /*
   * Collects the live measurement values of one device schema. UpdateItems first builds the
   * measurement items from the schema, with label, unit, active flag and warnings. UpdateData then
   * parses each device response with one of four protocol parsers into a map from byte id to value
   * text. The parsed values update the items, the per-id data channels and timestamped data lines
   * of the DataFileObject, and the MeasurementPlotModel series, which all share the same byte id.
   * AddItem and AddDataChannel keep these stores in step, adding or removing a channel and plot
   * series when an item's Active flag changes. For radar device types every id is shifted by
   * _indexcorrection through CorrectedIndex, so a logical slot should be read through
   * ItemByIDCorrected.
   */
  using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.Measurement;
using Commander.Core.Base.Model.Config;
using Commander.Core.Data.Helper.DataChannels;
using Commander.Core.Data.Models;
using Commander.Core.Lng;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Protocol.Models.MelvatoProtocol;
using Constants = Commander.Core.Schema.Helper.Measurement.Constants;
using Commander.Core.Schema.Helper.Measurement;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using MvvmCross.ViewModels;
using Commander.Core.Schema.Helper.Schema.Events;
using Commander.Core.Schema.Helper.Spectrum;
using Commander.Core.Schema.Models.Items;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Models
{
    /// <summary>
    /// The MvvmCross base supplies RaisePropertyChanged and RaiseAllPropertiesChanged, which bound
    /// views rely on to re-read the item lists after each update.
    /// </summary>
    public class SchemaMeasurementListObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Signatures of the two events below; the args carry the parsed id-to-text map or the
        /// measuring flag.
        /// </summary>
        public delegate void NewMeasurementValuesEvent(object sender, MeasurementEventArgs e);
        public delegate void IsMeasuringEvent(object sender, IsMeasuringEventArgs e);
        /// <summary>
        /// Raised by UpdateData only when at least one value was parsed. It fires after the items,
        /// data file and plot are updated and before all properties are announced again.
        /// </summary>
        public event NewMeasurementValuesEvent OnNewMeasurementValues;
        /// <summary>
        /// Raised by UpdateData with this object as sender when a response gives no values while
        /// the schema is measuring, and by UpdateOnIsMeasuring with a null sender.
        /// </summary>
        public event IsMeasuringEvent OnIsMeasuring;

        /// <summary>
        /// Start time of the current record. It is set only when a response carries the newtime
        /// flag, and is reused as the timestamp for other responses within three seconds of it.
        /// </summary>
        private DateTime _lastdatetime = DateTime.Now;
        /// <summary>
        /// Offset between a radar value's logical slot and its dictionary id. Only UpdateRXItems
        /// changes it, and Clear leaves it as it is.
        /// </summary>
        private int _indexcorrection;
        /// <summary>
        /// While true, AddValue reads the text stored at corrected slot 1 as the self-check id.
        /// </summary>
        private bool _selfcheck;
        /// <summary>
        /// -1 stands for no known self-check id; Clear restores it, and AddValue falls back to it
        /// when the text is not an integer.
        /// </summary>
        private int _selfcheckid = -1;
        /// <summary>
        /// Whether technical rows of the measurement table are shown and pass the filter. It is set
        /// only in UpdateItems and reset by Clear.
        /// </summary>
        private bool _showtechnical;
        /// <summary>
        /// Keyed by the byte id (0 to 255), so every list built from it comes out in ascending id
        /// order.
        /// </summary>
        private readonly SortedDictionary<byte, MeasurementItem> _measurementitems;
        /// <summary>
        /// Holds one data channel per id with its time points, plus the data lines written for each
        /// record.
        /// </summary>
        private readonly DataFileObject _datafile;
        /// <summary>
        /// Holds one plot series per id; series are added and removed together with the data file's
        /// channels.
        /// </summary>
        private readonly MeasurementPlotModel _dataplot;
        private readonly SchemaObject _schema;
        /// <summary>
        /// Source of the localized labels and units given to the radar slots.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// <para>Gibt die zwischengespeicherten Messwerteliste zurück</para>
        /// </summary>
        public SortedDictionary<byte, MeasurementItem> BaseMeasurementItems
        {
            // Hands out the dictionary itself, so changes made through it bypass AddItem and leave
            // the data channels unadjusted.
            get { return _measurementitems; }
        }

        /// <summary>
        /// <para>Gibt die Messwerteliste zurück</para>
        /// </summary>
        public ObservableCollection<MeasurementItem> MeasurementItems
        {
            get
            {
                // Builds a new collection on every read, copying the current items in ascending id
                // order. The items inside are the same objects as in the dictionary, but adding to
                // or removing from the collection does not touch the dictionary.
                return new ObservableCollection<MeasurementItem>(_measurementitems.Values);
            }
        }

        /// <summary>
        /// <para>Gibt die gefiltertere Messwerteliste zurück</para>
        /// </summary>
        public ObservableCollection<MeasurementItem> FilteredMeasurementItems
        {
            get
            {
                // Also rebuilt on every read. It keeps active items that are not technical, plus
                // active technical ones when _showtechnical is set.
                return GetFilteredMeasurementItems(MeasurementItems);
            }
        }

        /// <summary>
        /// <para>Gibt die Messwertedatei zurück</para>
        /// </summary>
        public DataFileObject DataFile
        {
            get { return _datafile; }
        }

        /// <summary>
        /// <para>Gibt das Messwerteplotmodel zurück</para>
        /// </summary>
        public MeasurementPlotModel DataPlot
        {
            get { return _dataplot; }
        }

        /// <summary>
        /// <para>
        /// Bestimmt ob die Selbstprüfung aktiv ist oder nicht
        /// </para>
        /// </summary>
        public bool SelfCheck
        {
            get
            {
                return _selfcheck;
            }
            set
            {
                // Notifies only on an actual change, so repeated UpdateRXItems calls with the same
                // result do not refresh bindings.
                if (_selfcheck != value)
                {
                    _selfcheck = value;
                    RaisePropertyChanged(() => SelfCheck);
                }
            }
        }

        /// <summary>
        /// Filled by AddValue from the text at corrected slot 1 while SelfCheck is on; -1 when that
        /// text is not an integer.
        /// </summary>
        public int SelfCheckID 
        { 
            get { return _selfcheckid; }
            set 
            { 
                if (_selfcheckid != value) 
                { 
                    _selfcheckid = value;
                    RaisePropertyChanged(() => SelfCheckID);
                } 
            } 
        }

        /// <summary>
        /// <para>
        /// Konstruktor
        /// </para>
        /// </summary>
        public SchemaMeasurementListObject(SchemaObject schema)
        {
            // UpdateItems searches this schema for the measurement table, and the Standard sensor
            // parser reads the software version from it. The schema passed to those methods drives
            // their other decisions.
            _schema = schema;
            _measurementitems = new SortedDictionary<byte, MeasurementItem>();
            _datafile = new DataFileObject();
            // The plot gets a reference to this list; its time axis shows full date and time down
            // to the second.
            _dataplot = new MeasurementPlotModel(this)
            {
                DateAxisStringFormat = "yyyy-MM-dd HH:mm:ss"
            };
        }

        /// <summary>
        /// <para>
        /// Löscht alle MessItemObject-Objekte
        /// </para>
        /// </summary>
        public void Clear()
        {
            // Fields are written directly, so no change notification is raised for SelfCheck or
            // SelfCheckID. _indexcorrection and _lastdatetime are kept, and the item list stays
            // empty until UpdateItems or incoming values fill it again.
            _selfcheck = false;
            _selfcheckid = -1;
            _showtechnical = false;
            _measurementitems.Clear();
            _datafile.Clear();
            _dataplot.Clear();            
        }

        /// <summary>
        /// <para>Löscht Messwerte aus der Plotdatei und der Messwerteliste</para>
        /// </summary>
        public void ClearData()
        {
            // Drops the stored measurements from the data file and the plot. The items, their
            // current value texts and the set of channels stay.
            _datafile.ClearData();            
            _dataplot.ClearData();            
        }

        /// <summary>
        /// <para>Aktualisiert die Messwerteliste und fügt diese in den Plot ein</para>
        /// </summary>
        /// <param name="type">Der Kommunikationstyp (Melvato, Standard, ...)</param>
        /// <param name="response">Die empfangene Antwort von einer Messabfrage</param>
        /// <param name="schema">Der Messschemaaufbau</param>
        /// <returns>Die interne Zeit des Datensatzes</returns>
        internal DateTime UpdateData(MeasurementTypes type, string response, SchemaObject schema)
        {
            // An unknown type leaves the map empty, so only the measuring-state branch below can
            // run.
            var values = new Dictionary<byte, string>();
            bool newtime = false;
            switch (type)
            {
                case MeasurementTypes.Melvato:
                    // This parser switches schema.IsMeasuring on for "*et" and off for an "se"
                    // marker; the ref lets it work on the caller's variable.
                    values = UpdateMelvatoProtocol(response, out newtime, ref schema);
                    break;
                case MeasurementTypes.StandardSensor:
                    values = UpdateStandardSensorProtocol(response, out newtime);
                    break;
                case MeasurementTypes.StandardLogger:
                    values = UpdateStandardLoggerProtocol(response, out newtime);
                    break;
                case MeasurementTypes.Mio:
                    // Ids of this protocol depend on schema.DeviceTypeID, so the parser needs the
                    // schema as well.
                    values = UpdateMioProtocol(response, out newtime, schema);
                    break;
                default:
                    break;
            }
            //Zeitstempel
            DateTime datetime = DateTime.Now;
            // With nothing parsed, the timestamp bookkeeping is skipped and the current time is
            // returned.
            if (values.Count > 0)
            {
                // A newtime response starts a record at the current time. Any other response
                // within three seconds of that start reuses the start time, and a later one keeps
                // its own time without moving the start. Example: system 1 at 10:00:00 sets the
                // start, system 2 at 10:00:02 is stamped 10:00:00, and system 2 at 10:00:04 keeps
                // 10:00:04.
                if (newtime)
                    _lastdatetime = datetime;
                else if (datetime < _lastdatetime.AddSeconds(3))
                    datetime = _lastdatetime;
                //Messwerte aktualisieren
                foreach (var value in values)
                {
                    //Messwert aktualisieren
                    AddValue(value.Key, value.Value);
                    //Messwert in Plotdatei aktualisieren
                    var doublevalue = ValueHelper.DecimalStringToFloat(value.Value, Double.NaN);
                    // Double.NaN.Equals(Double.NaN) is true, so text that does not parse as a
                    // number updates the item but adds no data point.
                    if (!doublevalue.Equals(Double.NaN))
                        AddDataValue(value.Key, datetime, doublevalue);
                }
                // Writes the whole record as one data line after the per-channel points have been
                // stored.
                AddLineValues(datetime, values);
                //Plot aktualisieren
                if (ConfigObject.Instance.ProgramPlatform == ProgramPlatform.Android)
                    _dataplot.CreateNewMeasurementPlot(schema, false);
                else
                    _dataplot.InvalidatePlot();
                //Messwerte aktualisieren
                if (OnNewMeasurementValues != null)
                    OnNewMeasurementValues(this, new MeasurementEventArgs(values));
                //Messwerte aktualisieren
                RaiseAllPropertiesChanged();
            }
            else if (schema.IsMeasuring && OnIsMeasuring != null)
                OnIsMeasuring(this, new IsMeasuringEventArgs(schema.IsMeasuring));
            // Returns the record timestamp; when the three-second rule applied, this is the
            // earlier start time.
            return datetime;
        }

        /// <summary>
        /// <para>Aktualisiert die Messwerteliste</para>
        /// </summary>
        /// <param name="response">Die empfangene Antwort von einer Messabfrage nach dem Melvato Protokoll</param>
        /// <param name="newtime">Die Indikation für eine neues Messsystem</param>
        /// <param name="schema"></param>
        /// <returns>Erfolgreich oder nicht</returns>
        private Dictionary<byte, string> UpdateMelvatoProtocol(string response, out bool newtime, ref SchemaObject schema)
        {
            var values = new Dictionary<byte, string>();
            newtime = false;
            // A null response gives an empty map with newtime false.
            if (response != null)
            {
                //Start- und Endtridder entfernen
                response = MelvatoProtocol.RemoveFrame(response);
                // After the frame is stripped, a leading "*" is removed. A rest of exactly "et"
                // marks measuring as running, and the rest still goes through the "G" check below.
                if (response.StartsWith("*"))
                {
                    response = response.Remove(0, "*".Length);
                    if (response == "et")
                        schema.IsMeasuring = true;
                }
                // Requires "G", a two-character measuring system and at least one more character.
                if (response.StartsWith("G") && response.Length > 3)
                {
                    response = response.Remove(0, "G".Length);
                    //Messsystem extrahieren
                    byte measuringsystem = ValueHelper.StrToByte(response.Substring(0, 2), 255);
                    if (measuringsystem < 255)
                    {
                        // Measuring system 1 starts a new record in UpdateData; values from other
                        // systems join the current record.
                        if (measuringsystem == 1)
                            newtime = true;
                        response = response.Remove(0, 2);
                        // An "se" marker after the system number ends the measurement; the values
                        // that follow it are still read.
                        if (response.StartsWith("se"))
                        {
                            response = response.Remove(0, "se".Length);
                            schema.IsMeasuring = false;
                        }
                        //Messwert extrahieren
                        foreach (var item in response.Split(new string[] { "|" }, StringSplitOptions.None))
                        {
                            //Mindestlänge 3
                            if (item.Length > 2)
                            {
                                // Each "|"-separated field is a two-character id followed by the
                                // value. Fields under three characters, with an unparsable id or
                                // with a blank value are skipped. Example: "G01se01 12.5|02 3"
                                // gives system 1, measuring off, id 1 → "12.5" and id 2 → "3".
                                byte id = ValueHelper.StrToByte(item.Substring(0, 2), 255);
                                if (id < 255)
                                {
                                    var value = item.Remove(0, 2).Trim();
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        // A repeated id within one response keeps the last value.
                                        if (values.ContainsKey(id))
                                            values[id] = value;
                                        else
                                            values.Add(id, value);   
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Ids come from the fields themselves and are not offset by the measuring system.
            return values;
        }

        /// <summary>
        /// <para>Aktualisiert die Messwerteliste</para>
        /// </summary>
        /// <param name="response">Die empfangene Antwort von einer Messabfrage nach dem Standard-Sensor Protokoll</param>
        /// <param name="newtime">Die Indikation für eine neues Messsystem</param>
        /// <returns>Erfolgreich oder nicht</returns>
        private Dictionary<byte, string> UpdateStandardSensorProtocol(string response, out bool newtime)
        {
            // Responses under seven characters or without a space give an empty map before any
            // prefix is checked.
            var values = new Dictionary<byte, string>();
            newtime = false;
            if (response != null)
            {
                //Mindestlänge 7
                if (response.Length < 7)
                    return values;
                //Leerzeichen überprüfen
                if (!response.Contains(" "))
                    return values;
                // id is the slot of the first field; each further 9-character field takes the next
                // id.
                byte id = 0;
                // "M_" responses always set newtime and yield values only when they contain CR LF.
                // The payload length before the CR LF chooses the layout.
                if (response.StartsWith("M_"))
                {
                    newtime = true;
                    //Messtyp extrahieren
                    var type = response.Remove(0, "M_".Length);
                    //Stringende abschneiden
                    if (type.Contains(ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED))
                    {
                        // Cuts the payload at the first CR LF, so only the header and the fields
                        // are counted.
                        type = type.Remove(type.IndexOf(ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED));
                        int length = type.Length;
                        // A payload 4 longer than a multiple of 9 has a 4-character header and its
                        // fields start at id 1. An exact multiple of 9 has no header and starts at
                        // id 0. Example: 22 characters (4 + 2 × 9) give ids 1 and 2; 27 characters
                        // give ids 0, 1 and 2.
                        if (length % 9 == 4)
                        {
                            //SCALEDOUPUT
                            response = response.Remove(0, response.IndexOf("M_") + "M_".Length + 4);
                            id = 1;
                        }
                        else if (length % 9 == 0)
                        {
                            //MSING
                            response = response.Remove(0, response.IndexOf("M_") + "M_".Length);
                            id = 0;
                        }
                    }
                    else
                        return values;
                }
                else if (response.StartsWith("S_"))
                {
                    //Messtyp und Messsystem abschneiden
                    response = response.Remove(0, response.IndexOf("S_") + "S_".Length + 4);
                    // StartsWith makes IndexOf return 0, so this drops "S_" and 4 more characters;
                    // the fields start at id 7.
                    id = 7;
                }
                else if (response.StartsWith("V_"))
                {
                    //Messtyp und Messsystem abschneiden
                    response = response.Remove(0, response.IndexOf("V_") + "V_".Length + 4);
                    // Same header length as "S_"; fields start at id 11.
                    id = 11;
                }
                else if (response.StartsWith("Z_"))
                {
                    //Messtyp und Messsystem abschneiden
                    response = response.Remove(0, response.IndexOf("Z_") + "Z_".Length);
                    // "Z_" has no extra header. Its first id depends on the constructor schema's
                    // software version: 15000–16999 gives 8, 17000–65534 gives 10, and any other
                    // version yields no values.
                    if ((_schema.SoftwareVersionID >= 15000) && (_schema.SoftwareVersionID < 17000))
                        id = 8;
                    else if ((_schema.SoftwareVersionID >= 17000) && (_schema.SoftwareVersionID < 65535))
                        id = 10;
                    else
                        return values;

                }
                else
                    return values;
                //Stringende abschneiden
                if (response.Contains(ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED))
                    response = response.Remove(response.IndexOf(ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED));
                // Reads fixed 9-character fields. A blank field is skipped but still advances the
                // id, so later values keep their slots; a tail under 9 characters is ignored.
                // Example: "    12.34      5.6" after an "S_" header gives id 7 → "12.34" and id 8
                // → "5.6".
                while (response.Length >= 9)
                {
                    //Messwert extrahieren
                    var value = response.Substring(0, 9).Trim();
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (values.ContainsKey(id))
                            values[id] = value;
                        else
                            values.Add(id, value);
                    }
                    //ID inkrementieren
                    id++;
                    //Messwert abschneiden
                    response = response.Remove(0, 9);
                }
            }
            return values;
        }

        /// <summary>
        /// <para>Aktualisiert die Messwerteliste</para>
        /// </summary>
        /// <param name="response">Die empfangene Antwort von einer Messabfrage nach dem Standard-Logger Protokoll</param>
        /// <param name="newtime">Die Indikation für eine neues Messsystem</param>
        /// <returns>Erfolgreich oder nicht</returns>
        private Dictionary<byte, string> UpdateStandardLoggerProtocol(string response, out bool newtime)
        {
            var values = new Dictionary<byte, string>();
            newtime = false;
            // Same minimum length and space rules as the sensor parser. Afterwards the first
            // character is dropped whatever it is, and a response without "_" is rejected.
            if (response != null)
            {
                //Mindestlänge 7
                if (response.Length < 7)
                    return values;
                //Leerzeichen überprüfen
                if (!response.Contains(" "))
                    return values;
                //Messwert extrahieren
                response = response.Remove(0, "M".Length);
                //Messsystem extrahieren
                if (!response.Contains("_"))
                    return values;
                // The text between the dropped character and the first "_" is the measuring
                // system; unparsable text falls back to 255 and is rejected.
                byte measuringsystem = ValueHelper.StrToByte(response.Substring(0, response.IndexOf("_")), 255);
                if (measuringsystem < 255)
                {
                    // Measuring system 1 starts a new record in UpdateData.
                    if (measuringsystem == 1)
                        newtime = true;
                    //Berechnung kanalnummer in Bitlänge 8, 
                    //indem vom Messsystem eins abgezogen wird, 
                    //mit 8 multipliziert wird 
                    //und eins später dazu addiert wird.  
                    byte id = (byte)(((measuringsystem - 1) * 8) + 1);
                    // With the id computed above, each system owns eight consecutive ids, so
                    // system 1 starts at id 1 and system 3 at (3 − 1) × 8 + 1 = 17. Here the "_"
                    // and a 4-character header are skipped before the fields.
                    response = response.Remove(0, response.IndexOf("_") + "_".Length + 4);
                    //Stringende abschneiden
                    if (response.Contains(ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED))
                        response = response.Remove(response.IndexOf(ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED));
                    // Same fixed 9-character field layout as the sensor protocol: blank fields
                    // keep their slot, and a short tail is dropped.
                    while (response.Length >= 9)
                    {
                        //Messwert extrahieren
                        var value = response.Substring(0, 9).Trim();
                        if (!string.IsNullOrEmpty(value))
                        {
                            if (values.ContainsKey(id))
                                values[id] = value;
                            else
                                values.Add(id, value);
                        }
                        //ID inkrementieren
                        id++;
                        //Messwert abschneiden
                        response = response.Remove(0, 9);
                    }
                }
            }
            return values;
        }

        private Dictionary<byte, string> UpdateMioProtocol(string response, out bool newtime, SchemaObject schema)
        {
            var values = new Dictionary<byte, string>();
            newtime = false;
            if (response != null)
            {
                // Characters 1 and 2 hold the measuring system; a response shorter than three
                // characters makes Substring throw.
                string id = response.Substring(1, 2);
                //falsches Protokoll
                if (id.Contains(":") || id.Contains("="))
                    return values;
                //Messsystem extrahieren
                byte measuringsystem = ValueHelper.StrToByte(id, 255);
                // Systems 0 to 63 are read; the parse fallback 255 and any other value above 63
                // give no values.
                if (measuringsystem < 64)
                {
                    if (measuringsystem == 1)
                        newtime = true;
                    // A 5-character header is followed by four 4-character fields; a response
                    // shorter than 21 characters makes Substring throw.
                    response = response.Remove(0, 5);
                    for (int i = 0; i < 4; i++)
                    {
                        //Messwert extrahieren
                        var value = response.Substring(0, 4);
                        if (!string.IsNullOrEmpty(value))
                        {
                            // "9999" and "-999" count as no value. The field is consumed without
                            // an entry, so the other fields keep their indexes.
                            if ((value != "9999") && (value != "-999"))
                            {
                                byte index;
                                //4fach-Variante
                                switch (schema.DeviceTypeID)
                                {
                                    case DeviceConstants.DEV_BYTE_RX30:
                                    case DeviceConstants.DEV_BYTE_RXEX:
                                    case DeviceConstants.DEV_BYTE_RXFW4:
                                        // These device types number from 1: system 1 gives indexes
                                        // 1–4, system 2 gives 5–8.
                                        index = (byte)(((measuringsystem - 1) * 4) + (i + 1));
                                        break;
                                    default:
                                        // Other device types number from 0: system 0 gives indexes
                                        // 0–3, system 1 gives 4–7.
                                        index = (byte)((measuringsystem * 4) + i);
                                        break;
                                }
                                if (values.ContainsKey(index))
                                    values[index] = value;
                                else
                                    values.Add(index, value);
                            }
                        }
                        //Messwert abschneiden
                        response = response.Remove(0, 4);
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// <para>Ändert den Status bei Änderung des Messung-IsRunning</para>
        /// </summary>
        /// <param name="isMeasuring"></param>
        public void UpdateOnIsMeasuring(bool isMeasuring)
        {
            // Lets code outside the parsing path report a measuring-state change; unlike the call
            // in UpdateData, the sender is null.
            if (OnIsMeasuring != null)
                OnIsMeasuring(null, new IsMeasuringEventArgs(isMeasuring));
        }

        /// <summary>
        /// An unknown id gets a new item carrying only its id, added through AddItem so a channel
        /// follows if that item is active. The text is then stored unparsed. With _indexcorrection
        /// 2 and self-check on, a value for id 3 (3 − 2 = 1) also sets SelfCheckID.
        /// </summary>
        private void AddValue(byte id, string value)
        {
            MeasurementItem measurementitem;
            //Item gefunden ?
            if (_measurementitems.ContainsKey(id))
                measurementitem = _measurementitems[id];
            else
            {
                measurementitem = new MeasurementItem { ID = id };
                AddItem(measurementitem);
            }
            measurementitem.Value = value;
            //SelbstPrüfungsID
            if (_selfcheck)
                if (id - _indexcorrection == 1)
                    SelfCheckID = ValueHelper.StringToInt(value, -1);
        }

        /// <summary>
        /// <para>Id-Index Korrektur vom eigentlichen Index zum dem Index mit Selbstprüfung, Hilfsgröße</para>
        /// </summary>
        public byte CorrectedIndex(int index)
        {
            // Adds the radar offset and casts to byte; with an offset of 2, slot 1 maps to id 3.
            return (byte)(index + _indexcorrection);
        }

        /// <summary>
        /// <para>Aktualisiert die Messwerteliste anhand eines Messschemaaufbaus</para>
        /// </summary>
        /// <param name="schema">Der Messschemaaufbau</param>
        public void UpdateItems(SchemaObject schema)
        {
            // Colours are chosen by device type, configuration and overlay. The colour index
            // correction of 1 is replaced in UpdateRXItems for radar types.
            DataPlot.UpdateColorList(schema.DeviceTypeID, schema.ConfigID, schema.OverlayNumber);
            DataPlot.ColorIndexCorrection = 1;
            // Radar device types get a fixed set of slots; every other type builds its items from
            // the schema's measurement table.
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_RXEX:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    UpdateRXItems(schema);
                    break;
                default:
                    //MioProtokoll
                    if (schema.SystemID >= 35000)
                    {
                        // Reached only for system ids from 35000; below that no items are built.
                        // The constructor's schema is searched for the measurement table, with the
                        // static table as fallback.
                        var itemtable = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.MEASUREMENT_TABLE);
                        if (itemtable == null)
                            itemtable = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.MEASUREMENT_TABLE_STATIC);
                        // When the table's row count differs from the item count, everything is
                        // cleared and rebuilt. With equal counts, the stored items keep their
                        // values and AddItem only refreshes their metadata.
                        if (itemtable != null)
                            if (itemtable is SchemaItemTable)
                            {
                                //Reset falls nur die Messabfrage geändert wird, da hier die Messwerteanzeige gleich bleibt
                                if ((itemtable as SchemaItemTable).RowItems.Count != _measurementitems.Count)
                                    Clear();
                                SchemaItem item;
                                //Optionale Auswahl der sichtbaren Messwerte für das Messwerteprotokoll
                                SchemaColumnItem citem_Visible = null;
                                // Only the editable measurement table is searched for a visibility
                                // column, found by attribute 35.
                                if (itemtable.Attribute == AttributeConstants.MEASUREMENT_TABLE)
                                {
                                    item = SchemaHelper.ItemOfAttribute(itemtable, 35);
                                    if (item != null)
                                        if (item is SchemaColumnItem)
                                            citem_Visible = item as SchemaColumnItem;
                                }
                                //Namen der Messwerte
                                SchemaColumnItem citem_Label = null;
                                // Both table kinds are searched for label and unit columns.
                                item = SchemaHelper.ItemOfAttribute(itemtable, AttributeConstants.MEASUREMENT_TABLE_LABEL);
                                if (item != null)
                                    if (item is SchemaColumnItem)
                                        citem_Label = item as SchemaColumnItem;
                                //Einheiten der Messwerte
                                SchemaColumnItem citem_Unit = null;
                                item = SchemaHelper.ItemOfAttribute(itemtable, AttributeConstants.MEASUREMENT_TABLE_UNIT);
                                if (item != null)
                                    if (item is SchemaColumnItem)
                                        citem_Unit = item as SchemaColumnItem;
                                //Testmodus der Messwerte
                                SchemaColumnItem citem_TestMode = null;
                                // Only the editable measurement table is searched for a test-mode
                                // column, found by command.
                                if (itemtable.Attribute == AttributeConstants.MEASUREMENT_TABLE)
                                {
                                    item = SchemaHelper.ItemOfCommand(itemtable, AttributeConstants.TESTMODE_MEASUREMENTTABLE_TEST);
                                    if (item != null)
                                        if (item is SchemaColumnItem)
                                            citem_TestMode = item as SchemaColumnItem;
                                }
                                //Abgleich der Messwerte, Abgleichsmodus der Messwerte
                                SchemaColumnItem citem_AjdustMode = null;
                                // The adjust column is found by the table-adjust command in the
                                // editable table and by command 31 in the static table.
                                switch (itemtable.Attribute)
                                {
                                    case AttributeConstants.MEASUREMENT_TABLE:
                                        item = SchemaHelper.ItemOfCommand(itemtable, AttributeConstants.TESTMODE_MEASUREMENTTABLE_ADJUST);
                                        if (item != null)
                                            if (item is SchemaColumnItem)
                                                citem_AjdustMode = item as SchemaColumnItem;
                                        break;
                                    case AttributeConstants.MEASUREMENT_TABLE_STATIC:
                                        item = SchemaHelper.ItemOfCommand(itemtable, 31);
                                        if (item != null)
                                            if (item is SchemaColumnItem)
                                                citem_AjdustMode = item as SchemaColumnItem;
                                        break;
                                }
                                // Technical rows are shown only when the item
                                // "generic-rs-485-protocol-information" is a combo whose value is
                                // "2".
                                _showtechnical = false;
                                SchemaItem item2 = SchemaHelper.ItemOfIndex(_schema.MainMenu, "generic-rs-485-protocol-information");
                                if (item2 != null)
                                    if (!string.IsNullOrEmpty(item2.Value))
                                        if (item2 is SchemaItemCombo)
                                            if (item2.Value.Equals("2"))
                                                _showtechnical = true;
                                //für jede Zeile der Tabelle einen Messwert
                                foreach (var row in ((SchemaItemTable)itemtable).RowItems)
                                {
                                    // Takes rows up to and including DisplayedRows plus the last
                                    // TechnicsRows rows. Example: rows indexed 0–19 with
                                    // DisplayedRows 10 and TechnicsRows 3 give rows 0–10 and
                                    // 17–19; rows 11–16 get no item.
                                    if ((row.RowIndex <= (itemtable as SchemaItemTable).DisplayedRows) ||
                                        (row.RowIndex >= (itemtable as SchemaItemTable).RowCount - (itemtable as SchemaItemTable).TechnicsRows))
                                    {
                                        //Anahnd der X-Ten Spalte entscheiden, ob ein Messwert sichtbar sein soll
                                        MeasurementItem mitem = new MeasurementItem { ID = Convert.ToByte(row.RowIndex + 1) };
                                        // Item ids are RowIndex + 1, and Convert.ToByte throws
                                        // above 255. With a visibility column, empty text or "1"
                                        // hides the value and any other text shows it.
                                        if (citem_Visible != null)
                                        {
                                            if (row.SchemaItems[citem_Visible.ColumnIndex].Value == "")
                                                mitem.Active = false;
                                            else
                                                //Ausgeblendet
                                            if (row.SchemaItems[citem_Visible.ColumnIndex].Value == "1")
                                                mitem.Active = false;
                                            else
                                                //Eingeblendet
                                                mitem.Active = true;
                                        }
                                        else
                                        {
                                            // Without a visibility column, the static table shows
                                            // every row and the editable table shows rows with a
                                            // non-empty label. Other rows keep Active as
                                            // constructed.
                                            if (itemtable.Attribute == AttributeConstants.MEASUREMENT_TABLE_STATIC)
                                                mitem.Active = true;
                                            else if ((citem_Label != null) && !string.IsNullOrEmpty(row.SchemaItems[citem_Label.ColumnIndex].Value))
                                                mitem.Active = true;
                                        }
                                        //Name des Messwertes
                                        if (citem_Label != null)
                                            mitem.Label = row.SchemaItems[citem_Label.ColumnIndex].Value;
                                        //Einheit des Messwertes
                                        if (citem_Unit != null)
                                            mitem.Unit = row.SchemaItems[citem_Unit.ColumnIndex].Value;
                                        //Testmode des Messwertes
                                        if (citem_TestMode != null)
                                            mitem.SchemaItemTest = row.SchemaItems[citem_TestMode.ColumnIndex];
                                        //Abgleichmode des Messwertes
                                        if (citem_AjdustMode != null)
                                            mitem.SchemaItemAdjust = row.SchemaItems[citem_AjdustMode.ColumnIndex];
                                        //Messwerte löschen
                                        if (row.RowIndex > (itemtable as SchemaItemTable).DisplayedRows)
                                        {
                                            // Rows past DisplayedRows, 17–19 in the example above,
                                            // are marked technical and stay inactive unless
                                            // _showtechnical.
                                            mitem.Technics = true;  //Ist ein technischer Messwert
                                            if (!_showtechnical)
                                                //Ist ein technischer Wert, Messwert unsichtbar
                                                mitem.Active = false;
                                        }
                                        AddItem(mitem);
                                    }
                                }
                            }
                    }
                    break;
            }
            // Redraws after either path, also when nothing was built.
            _dataplot.InvalidatePlot();
        }

        /// <summary>
        /// <para>Aktualisiert die Messwerteliste eines REX/SMART/SQ-Gerätes anhand eines Messschemaaufbaus</para>
        /// </summary>
        /// <param name="schema">Der Messschemaaufbau</param>
        private void UpdateRXItems(SchemaObject schema)
        {
            // Repeats the radar type check, so calls for other device types do nothing.
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_RXEX:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    break;
                default:
                    return;
            }
            //IndexKorrektur ermitteln
            int indexcorrection = SchemaHelper.RadarMeasurementIndexCorrection(schema);
            // A changed offset clears everything, so items under the old ids do not linger. With
            // the same offset, a non-empty list lacking corrected slot 1 was built for another
            // layout and is cleared too. Afterwards the plot's colour index correction becomes the
            // id of slot 1, and SelfCheck is taken from the schema.
            if (_indexcorrection != indexcorrection)
            {
                _indexcorrection = indexcorrection;
                Clear();
            }
            else
                //EqualIndex gefunden ?
                if ((_measurementitems.Count > 0) && (!_measurementitems.ContainsKey(CorrectedIndex(1))))
                    Clear();
            //Index-Korrektur für die Anzahl der Elemente vor dem ersten Messwert!!!!
            DataPlot.ColorIndexCorrection = (int)CorrectedIndex(1);
            //Hilfsgröße, zur Vermeidung des mehrfachen Aufrufens der Methode
            SelfCheck = SchemaHelper.RadarMeasurementSelfCheck(schema);
            //Zeit
            MeasurementItem mitem = new MeasurementItem
            {
                ID = CorrectedIndex(1),
                Label = !SelfCheck ? LngMng.GetString("BaseAux") : LngMng.GetString("BaseSelfCheck"),
                SchemaItemTest = SchemaHelper.ItemOfCommand(schema.MainMenu, AttributeConstants.TESTMODE_RADAR_TEST_AUX),
            };
            //keine Selbstprüfung
            if (!SelfCheck)
            {
                // Slot 1 is labelled with the BaseAux or BaseSelfCheck text according to
                // SelfCheck. Only without self-check does it get an adjust command and a unit, and
                // it is then inactive, so AddItem gives it no channel.
                mitem.SchemaItemAdjust = SchemaHelper.ItemOfCommand(schema.MainMenu, AttributeConstants.TESTMODE_RADAR_ADJUST_AUX);
                // The unit source depends on the system id: below 33400 the test-mode command,
                // from 33400 to 65534 the raw value of the unit item, and from 65535 no unit.
                if (schema.SystemID < 33400)
                    mitem.Unit = SchemaHelper.UnitOfTestMode(schema.MainMenu, AttributeConstants.TESTMODE_RADAR_TEST_AUX);
                else
                    if (schema.SystemID < 65535)
                    {
                        var radartimemodesitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.RADAR_VALUE_UNIT_AUX);
                        if (radartimemodesitem != null)
                            if (radartimemodesitem != null)
                                mitem.Unit = radartimemodesitem.Value;
                    }
                mitem.Active = false;
            }
            else
                mitem.Active = true;
            // With self-check on, slot 1 is active and its value feeds SelfCheckID in AddValue.
            AddItem(mitem);
            //Wasserstand
            mitem = new MeasurementItem
                        {
                            ID = CorrectedIndex(2),
                            Label = LngMng.GetString("MeasurementValueWaterLevel"),
                            SchemaItemTest = SchemaHelper.ItemOfCommand(schema.MainMenu, AttributeConstants.TESTMODE_RADAR_TEST_WATERLEVEL),
                            SchemaItemAdjust = SchemaHelper.ItemOfCommand(schema.MainMenu, AttributeConstants.TESTMODE_RADAR_ADJUST_WATERLEVEL),
                        };            
            // Water level (slot 2) starts active only for devices with a discharge table.
            mitem.Active = DeviceHelper.RadarDeviceHasDischargeTable(schema.DeviceTypeID, schema.ConfigID);
            // Below system id 33400 the unit comes from the test-mode command. From 33400 to 65534
            // a found unit item sets the unit when it is not empty and makes the slot active in
            // any case.
            if (schema.SystemID < 33400)
                mitem.Unit = SchemaHelper.UnitOfTestMode(schema.MainMenu, AttributeConstants.TESTMODE_RADAR_TEST_WATERLEVEL);
            else
                if (schema.SystemID < 65535)
                {
                    SchemaItem sitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.RADAR_VALUE_UNIT_WATERLEVEL);
                    if (sitem != null)
                        if (sitem != null)
                        {
                            var unit = SchemaHelper.UnitOfItem(sitem);
                            if (!string.IsNullOrEmpty(unit))
                                mitem.Unit = unit;
                            if (!mitem.Active)
                                mitem.Active = true;
                        }
                }
            //Warnung bei Wasserstand kleiner 0mm die Anzeige bei Discharge wird eingefärb
            if (DeviceProgramSessionHelper.DeviceIsSQ(schema.DeviceTypeID, schema.ConfigID))
                mitem.WarningList.Add(new MeasurementWarningItem()
                {
                    Warning = Constants.MeasurementWarningModes.Warning,
                    CompareMode = ValueCompareModes.SmallerEqual,
                    Value = 0,
                });
            //Warnung anhand DischargeStopMinimumDischarge die Anzeige bei Discharge/Level wird eingefärb
            if (DeviceHelper.RadarDeviceHasDischargeTable(schema.DeviceTypeID, schema.ConfigID))
            {
                // For discharge-table devices, the table with attribute 27 adds an upper warning
                // to slot 2. The table must have at most four columns, and rows are scanned from
                // the last down to row 1. The first row whose column 0 is above 1 and whose column
                // 1 parses gives the threshold; row 0 is never checked.
                var stopmindischargeItem = SchemaHelper.ItemOfAttribute(schema.MainMenu, 27);
                if (stopmindischargeItem != null)
                    if (stopmindischargeItem is SchemaItemTable)
                    {
                        var sitable = (stopmindischargeItem as SchemaItemTable);
                        if (sitable.ColumnCount <= 4)
                        {
                            for (int row = sitable.RowCount-1; row > 0; row--)
                            {
                                // Any exception while reading a row is swallowed, and the scan
                                // continues with the row above.
                                try
                                {
                                    if (ValueHelper.StringToInt(sitable.ColumnItems[0].SchemaItems[row].Value, 0) > 1)
                                    {
                                        // double.MinValue is the parse fallback, so rows with
                                        // unparsable text are passed over.
                                        double value = ValueHelper.DecimalStringToFloat(sitable.ColumnItems[1].SchemaItems[row].Value, double.MinValue);
                                        if (value > double.MinValue)
                                        {
                                            mitem.WarningList.Add(new MeasurementWarningItem()
                                            {
                                                Warning = Constants.MeasurementWarningModes.Warning,
                                                CompareMode = ValueCompareModes.LargerEqual,
                                                Value = value,
                                            });
                                            // Only one threshold is taken: the one from the
                                            // matching row with the highest index.
                                            break;
                                        }
                                    }
                                }
                                catch {}
                            }
                        }
                    }
            }
            // Added after the warnings so a new slot carries them; for an existing slot AddItem
            // does not copy the warning list.
            AddItem(mitem);
            //Geschwindigkeit
            mitem = new MeasurementItem
                        {
                            ID = CorrectedIndex(3),
                            Label = LngMng.GetString("MeasurementValueVelocity"),
                        };            
            // Velocity (slot 3) is always active, and its unit is read only for system ids
            // 33400–65534. Devices for which DeviceIsSQ holds get a message whenever the value is
            // not 0.
            if ((schema.SystemID >= 33400) && (schema.SystemID < 65535))
            {
                SchemaItem sitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.RADAR_VALUE_UNIT_VELOCITY);
                if (sitem != null)
                    if (sitem != null)
                    {
                        var unit = SchemaHelper.UnitOfItem(sitem);
                        if (!string.IsNullOrEmpty(unit))
                            mitem.Unit = unit;
                    }
            }
            mitem.Active = true;
            //Warnung bei einem Geschwindigkeitswert der Geschwindigkeitsmessung
            if (DeviceProgramSessionHelper.DeviceIsSQ(schema.DeviceTypeID, schema.ConfigID))
                mitem.WarningList.Add(new MeasurementWarningItem()
                {
                    Warning = Constants.MeasurementWarningModes.Message,
                    CompareMode = ValueCompareModes.NotEquals,
                    Value = 0,
                });
            AddItem(mitem);
            //Qualität
            mitem = new MeasurementItem
                        {
                            ID = CorrectedIndex(4),
                            Label = LngMng.GetString("MeasurementValueQuality"),
                            Active = true,
                        };
            //Warnung bei Minimum Quality für Stop des Abflusses, und keine
            var item = SchemaHelper.ItemOfIndex(schema.MainMenu, "rq-discharge-stop-min-quality");
            // Quality (slot 4) warns below the "rq-discharge-stop-min-quality" setting when that
            // setting has a value.
            if (item != null)
                if (!string.IsNullOrEmpty(item.Value))
                    mitem.WarningList.Add(new MeasurementWarningItem()
                                              {
                                                  Warning = Constants.MeasurementWarningModes.Warning,
                                                  CompareMode = ValueCompareModes.Smaller,
                                                  Value = ValueHelper.DecimalStringToFloat(item.Value),
                                              });
            AddItem(mitem);
            //Wirkfläche, Durchfluss, Abfluss
            mitem = new MeasurementItem
                        {
                            ID = CorrectedIndex(5),
                            Label = DeviceHelper.RadarDeviceIsSQ(schema.DeviceTypeID, schema.ConfigID) ? LngMng.GetString("MeasurementValueFlow") : LngMng.GetString("MeasurementValueDischarge"),
                        };            
            // Slot 5 uses the flow label when RadarDeviceIsSQ holds and the discharge label
            // otherwise. It is active only with a discharge table and takes the discharge unit for
            // system ids 33400–65534.
            if ((schema.SystemID >= 33400) && (schema.SystemID < 65535))
            {
                SchemaItem sitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.RADAR_VALUE_UNIT_DISCHARGE);
                if (sitem != null)
                    if (sitem != null)
                    {
                        var unit = SchemaHelper.UnitOfItem(sitem);
                        if (!string.IsNullOrEmpty(unit))
                            mitem.Unit = unit;
                    }
            }
            mitem.Active = DeviceHelper.RadarDeviceHasDischargeTable(schema.DeviceTypeID, schema.ConfigID);
            AddItem(mitem);
            //Durchfluss Umrechnung (Durchfluss-Auffangmenge), Abfluss Umrechung
            mitem = new MeasurementItem
                       {
                           ID = CorrectedIndex(6),
                       };
            // Slot 6 depends on the setup id. Below 15000 it is the discharge or flow sum with the
            // discharge unit. From 15000 to 65534 the device type and configuration choose, and
            // from 65535 it keeps no label.
            if (schema.SetupID < 15000)
            {
                mitem.Label = DeviceHelper.RadarDeviceIsSQ(schema.DeviceTypeID, schema.ConfigID) ? LngMng.GetString("MeasurementValueFlowSum") : LngMng.GetString("MeasurementValueDischargeSum");
                if ((schema.SystemID >= 33400) && (schema.SystemID < 65535))
                {
                    SchemaItem sitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.RADAR_VALUE_UNIT_DISCHARGE);
                    if (sitem != null)
                        if (sitem != null)
                        {
                            var unit = SchemaHelper.UnitOfItem(sitem);
                            if (!string.IsNullOrEmpty(unit))
                                mitem.Unit = unit;
                        }
                }
            }
            else
                if (schema.SetupID < 65535)
                {
                    switch (schema.DeviceTypeID)
                    {
                        case DeviceConstants.DEV_BYTE_RX30:
                        case DeviceConstants.DEV_BYTE_RXFW4:
                            // For DEV_BYTE_RX30 and DEV_BYTE_RXFW4, configurations 2, 5, 7 and 8
                            // show the area, 3 the total discharge, and 9 to 11 the flow sum.
                            // Other configurations leave slot 6 without a label.
                            switch (schema.ConfigID)
                            {
                                case 2:
                                case 5:
                                case 7:
                                case 8:
                                    mitem.Label = LngMng.GetString("MeasurementValueArea");
                                    if ((schema.SystemID >= 33400) && (schema.SystemID < 65535))
                                    {
                                        SchemaItem sitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.RADAR_VALUE_UNIT_AREA);
                                        if (sitem != null)
                                            if (sitem != null)
                                            {
                                                var unit = SchemaHelper.UnitOfItem(sitem);
                                                if (!string.IsNullOrEmpty(unit))
                                                    mitem.Unit = unit;
                                            }
                                    }
                                    break;
                                case 3:
                                    mitem.Label = LngMng.GetString("MeasurementValueDischargeTotal");
                                    if ((schema.SystemID >= 33400) && (schema.SystemID < 65535))
                                    {
                                        // The total discharge takes its unit from the
                                        // "generic-units-total-discharge" item and falls back to
                                        // the discharge unit item.
                                        SchemaItem sitem = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-units-total-discharge");
                                        if (sitem != null)
                                        {
                                            var unit = SchemaHelper.UnitOfItem(sitem);
                                            if (!string.IsNullOrEmpty(unit))
                                                mitem.Unit = unit;
                                        }
                                        else
                                        {
                                            sitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.RADAR_VALUE_UNIT_DISCHARGE);
                                            if (sitem != null)
                                                if (sitem != null)
                                                {
                                                    var unit = SchemaHelper.UnitOfItem(sitem);
                                                    if (!string.IsNullOrEmpty(unit))
                                                        mitem.Unit = unit;
                                                }
                                        }
                                    }
                                    break;
                                case 9:
                                case 10:
                                case 11:
                                    mitem.Label = LngMng.GetString("MeasurementValueFlowSum");
                                    {
                                        // The flow sum tries the total-discharge unit item without
                                        // any system id check; if that item is missing, the unit
                                        // is derived from slot 5.
                                        SchemaItem sitem = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-units-total-discharge");
                                        if (sitem != null)
                                        {
                                            var unit = SchemaHelper.UnitOfItem(sitem);
                                            if (!string.IsNullOrEmpty(unit))
                                                mitem.Unit = unit;
                                        }
                                        else
                                        {
                                            sitem = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-units-total-discharge");
                                            if (sitem != null)
                                            {
                                                var unit = SchemaHelper.UnitOfItem(sitem);
                                                if (!string.IsNullOrEmpty(unit))
                                                    mitem.Unit = unit;
                                            }
                                            else
                                            {
                                                // Slot 5 was added just above, so it is found. Its
                                                // unit is cut before the first "/", turning a rate
                                                // such as "m³/s" into "m³".
                                                if (_measurementitems.ContainsKey(CorrectedIndex(5)))
                                                {
                                                    var unit = _measurementitems[CorrectedIndex(5)].Unit;
                                                    if (unit.Contains("/"))
                                                        unit = unit.Substring(0, unit.IndexOf("/"));
                                                    mitem.Unit = unit;
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                            break;
                        case DeviceConstants.DEV_BYTE_RXEX:
                            // DEV_BYTE_RXEX shows the flow sum only in configuration 9, with the
                            // same fallback to slot 5's unit.
                            if (schema.ConfigID == 9)
                            {
                                mitem.Label = LngMng.GetString("MeasurementValueFlowSum");
                                SchemaItem sitem = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-units-total-discharge");
                                if (sitem != null)
                                {
                                    var unit = SchemaHelper.UnitOfItem(sitem);
                                    if (!string.IsNullOrEmpty(unit))
                                        mitem.Unit = unit;
                                }
                                else
                                    if (_measurementitems.ContainsKey(CorrectedIndex(5)))
                                    {
                                        var unit = _measurementitems[CorrectedIndex(5)].Unit;
                                        if (unit.Contains("/"))
                                            unit = unit.Substring(0, unit.IndexOf("/"));
                                        mitem.Unit = unit;
                                    }
                            }
                            break;
                    }
                }
            // Active only with a discharge table, whatever label was chosen above.
            mitem.Active = DeviceHelper.RadarDeviceHasDischargeTable(schema.DeviceTypeID, schema.ConfigID);
            AddItem(mitem);
            //Lernergebnis (Geschwindigkeit, Wirkfläche, Durchfluss, Abfluss)
            if ((schema.SoftwareVersionID >= 17000) && (schema.SoftwareVersionID < 65535))
            {
                // Software versions 17000–65534 add learned velocity and discharge in slots 7 and
                // 8; versions below 15000 or from 65535 get only slots 1 to 6.
                mitem = new MeasurementItem { ID = CorrectedIndex(7) };
                // Unit and Active are copied from the stored item because AddItem overwrites both
                // on an existing slot; this keeps what the stored item already had instead of
                // resetting it.
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Unit = _measurementitems[mitem.ID].Unit;
                mitem.Label = LngMng.GetString("MeasurementValueVelocityLearned");
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem { ID = CorrectedIndex(8) };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Unit = _measurementitems[mitem.ID].Unit;
                // The learned discharge uses the flow wording when RadarDeviceIsSQ holds.
                mitem.Label = DeviceHelper.RadarDeviceIsSQ(schema.DeviceTypeID, schema.ConfigID) ? LngMng.GetString("MeasurementValueFlowLearned") : LngMng.GetString("MeasurementValueDischargeLearned");
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
            }
            //Peakweite, Vel2Quality, CSR, PeakArea, RMSatPIC, GainAdjust, GainAdjustQuality
            if ((schema.SoftwareVersionID >= 17000) && (schema.SoftwareVersionID < 65535))
            {
                // Slot 9 shows the opposite-direction share in percent, warning above the
                // "rq-discharge-stop-max-opp-direction" setting when it has a value.
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(9),
                                Label = LngMng.GetString("MeasurementValueOppositeDirection"),
                                Unit = LngMng.GetString("UnitPercent_Percent"),
                            };
                //Warnung bei Gegenfluss wenn die Filterwerte für die Entscheidung angezeigt werden
                item = SchemaHelper.ItemOfIndex(schema.MainMenu, "rq-discharge-stop-max-opp-direction");
                if (item != null)
                    if (!string.IsNullOrEmpty(item.Value))
                        mitem.WarningList.Add(new MeasurementWarningItem()
                                                  {
                                                      Warning = Constants.MeasurementWarningModes.Warning,
                                                      CompareMode = ValueCompareModes.Larger,
                                                      Value = ValueHelper.DecimalStringToFloat(item.Value),
                                                  });
                // From version 28600, when the discharge-volume status is "2", slot 9 becomes the
                // discharge or flow sum. Its unit comes from the total-discharge setting or stays
                // empty, an adjust command allows resetting the value, and all warnings are
                // removed.
                if (schema.SoftwareVersionID >= 28600)
                {
                    //TotalenAbfluss als OppositeDirection wenn die VolumenBerechnung aktiv ist
                    item = SchemaHelper.ItemOfIndex(schema.MainMenu, "rq-discharge-status-discharge-volume");
                    if ((item != null) && (item.Value == "2"))
                    {
                        mitem.Label = DeviceHelper.RadarDeviceIsSQ(schema.DeviceTypeID, schema.ConfigID) ? LngMng.GetString("MeasurementValueFlowSum") : LngMng.GetString("MeasurementValueDischargeSum");
                        mitem.Unit = "";
                        item = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-units-total-discharge");
                        if (item != null)
                            if (item != null)
                            {
                                var unit = SchemaHelper.UnitOfItem(item);
                                if (!string.IsNullOrEmpty(unit))
                                    mitem.Unit = unit;
                            }
                        //der Messwert kann mit 0 resetet werden
                        mitem.SchemaItemAdjust = SchemaHelper.ItemOfCommand(schema.MainMenu, AttributeConstants.TESTMODE_RADAR_ADJUST_DISCHARGESUM);
                        mitem.Active = true;
                        mitem.WarningList.Clear();
                    }
                }
                // For an existing slot the stored Active wins, so the Active = true above only
                // applies when slot 9 is new.
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                // Slot 10 is the supply voltage in volts, keeping the stored Active like the other
                // slots.
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(10),
                                Label = LngMng.GetString("MeasurementValueSupplyVoltage"),
                                Unit = LngMng.GetString("UnitVoltage_V"),
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
            }
            // Versions 15000–16999 put diagnostic values into slots 9 to 17, ending with the error
            // code.
            if ((schema.SoftwareVersionID >= 15000) &&
                (schema.SoftwareVersionID < 17000))
            {
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(9),
                                Label = LngMng.GetString("MeasurementValuePeakWidth"),
                                Unit = LngMng.GetString("UnitVelocity_mm_per_s"),
                            };
                // Each diagnostic slot keeps the stored Active for the same reason as slots 7 and
                // 8.
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(10),
                                Label = LngMng.GetString("MeasurementValueDirectionRelation"),
                                Unit = LngMng.GetString("UnitPercent_Percent"),
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(11),
                                Label = LngMng.GetString("MeasurementValueCSR"),
                                Unit = LngMng.GetString("UnitPercent_Percent"),
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(12),
                                Label = LngMng.GetString("MeasurementValueAreaOfThePeak"),
                                Unit = "",
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(13),
                                Label = LngMng.GetString("MeasurementValueRMSAtThePIC"),
                                Unit = LngMng.GetString("UnitVoltage_mV"),
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(14),
                                Label = LngMng.GetString("MeasurementValueAmplification"),
                                Unit = "",
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(15),
                                Label = LngMng.GetString("MeasurementValueAmplificationRelation"),
                                Unit = LngMng.GetString("UnitPercent_Percent"),
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(16),
                                Label = LngMng.GetString("MeasurementValueSignalRelation"),
                                Unit = LngMng.GetString("UnitPercent_Percent"),
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(17),
                                Label = LngMng.GetString("MeasurementValueErrorCode"),
                                Unit = "",
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
            }
            // Versions 17000–65534 shift the diagnostics to slots 11 to 18 without the direction
            // relation and add three further values in slots 19 to 21.
            if ((schema.SoftwareVersionID >= 17000) && (schema.SoftwareVersionID < 65535))
            {
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(11),
                                Label = LngMng.GetString("MeasurementValuePeakWidth"),
                                Unit = LngMng.GetString("UnitVelocity_mm_per_s"),
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(12),
                                Label = LngMng.GetString("MeasurementValueCSR"),
                                Unit = LngMng.GetString("UnitPercent_Percent"),
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                {
                    ID = CorrectedIndex(13),
                    Label = LngMng.GetString("MeasurementValueAreaOfThePeak"),
                    Unit = "",
                };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(14),
                                Label = LngMng.GetString("MeasurementValueRMSAtThePIC"),
                                Unit = LngMng.GetString("UnitVoltage_mV"),
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(15),
                                Label = LngMng.GetString("MeasurementValueAmplification"),
                                Unit = "",
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(16),
                                Label = LngMng.GetString("MeasurementValueAmplificationRelation"),
                                Unit = LngMng.GetString("UnitPercent_Percent"),
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(17),
                                Label = LngMng.GetString("MeasurementValueSignalRelation"),
                                Unit = LngMng.GetString("UnitPercent_Percent"),
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(18),
                                Label = LngMng.GetString("MeasurementValueErrorCode"),
                                Unit = "",
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                // Slots 19 and 21 carry only a generic "Var n" label with an empty unit.
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(19),
                                Label = string.Format("Var {0}", 0),
                                Unit = "",
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                // From version 30000, slot 20 shows the inclination angle instead of a generic
                // label.
                if (schema.SoftwareVersionID < 30000)
                {
                    mitem = new MeasurementItem
                                {
                                    ID = CorrectedIndex(20),
                                    Label = string.Format("Var {0}", 1),
                                    Unit = "",
                                };
                }
                else
                {
                    mitem = new MeasurementItem
                                {
                                    ID = CorrectedIndex(20),
                                    Label = LngMng.GetString("ParamInclinationAngle"),
                                    Unit = LngMng.GetString("UnitAngle_Sign"),
                                };
                }
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
                mitem = new MeasurementItem
                            {
                                ID = CorrectedIndex(21),
                                Label = string.Format("Var {0}", 2),
                                Unit = "",
                            };
                if (_measurementitems.ContainsKey(mitem.ID))
                    mitem.Active = _measurementitems[mitem.ID].Active;
                AddItem(mitem);
            }
        }

        /// <summary>
        /// <para>Setzt einen Messitem mit dem Index und der Beschreibung ein</para>
        /// </summary>
        /// <param name="measurementitem">Der einzufügende Messitem</param>
        internal void AddItem(MeasurementItem measurementitem)
        {
            //Item gefunden ?
            if (_measurementitems.ContainsKey(measurementitem.ID))
            {
                //Setze aktuelle Parameter
                var measurementitemposition = _measurementitems[measurementitem.ID];
                // For an existing id only label, unit, active flag and the test and adjust items
                // are copied. The stored value, warning list, technical flag and legend link stay
                // as they were.
                if (measurementitemposition != null)
                {
                    //measurementitemposition.Value bleibt erhalten !!!
                    measurementitemposition.Label = measurementitem.Label;
                    measurementitemposition.Unit = measurementitem.Unit;
                    measurementitemposition.Active = measurementitem.Active;
                    measurementitemposition.SchemaItemTest = measurementitem.SchemaItemTest;
                    measurementitemposition.SchemaItemAdjust = measurementitem.SchemaItemAdjust;
                }
            }
            else
                _measurementitems.Add(measurementitem.ID, measurementitem);
            // Both list views are rebuilt on every read, so these notifications make bound views
            // fetch the new state.
            RaisePropertyChanged(() => MeasurementItems);
            RaisePropertyChanged(() => FilteredMeasurementItems);
            // Runs on the passed item, so a changed Active flag adds or removes the channel and
            // plot series.
            AddDataChannel(measurementitem);
        }

        /// <summary>
        /// <para>Gebe einen Messitem anhand sein Indexes zurück</para>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal MeasurementItem ItemByID(byte id)
        {
            // Looks up the raw id without the radar offset; returns null when absent.
            if (_measurementitems.ContainsKey(id))
                return _measurementitems[id];
            return null;
        }

        /// <summary>
        /// <para>Gibt einen index-korrigierten Messitem zurück</para>
        /// </summary>
        /// <param name="id">Der aktuelle Index anhand der eine Korrektur durchgeführt werden soll</param>
        /// <returns>Der Messitem des korrigierten Wertes</returns>
        public MeasurementItem ItemByIDCorrected(byte id)
        {
            // Applies the radar offset first: with _indexcorrection 2, slot 4 is read from id 6.
            var id_corrected = CorrectedIndex(id);
            if (_measurementitems.ContainsKey(id_corrected))
                return _measurementitems[id_corrected];
            return null;
        }

        /// <summary>
        /// <para>Filtern der Messwerteliste</para>
        /// </summary>
        /// <param name="items">Die zu filternden Messwerteliste</param>
        /// <returns></returns>
        private ObservableCollection<MeasurementItem> GetFilteredMeasurementItems(
            ObservableCollection<MeasurementItem> items)
        {
            ObservableCollection<MeasurementItem> ret = new ObservableCollection<MeasurementItem>();
            // Null entries fail the active check; technical items are dropped unless
            // _showtechnical.
            foreach (var item in from p in items where (FilterActiveMethod(p)) && (!FilterTechnicsMethod(p)) select p)
                ret.Add(item);
            return ret;
        }

        /// <summary>
        /// <para>Ist der Messwert aktiviert?</para>
        /// </summary>
        /// <param name="measurementitem">Der zu filterteMesswert</param>
        /// <returns></returns>
        private bool FilterActiveMethod(MeasurementItem measurementitem)
        {
            if (measurementitem == null) return false;
            return measurementitem.Active;
        }

        /// <summary>
        /// <para>Ist der Messwert ein technischer Wert?</para>
        /// </summary>
        /// <param name="measurementitem">Der zu filterteMesswert</param>
        /// <returns></returns>
        private bool FilterTechnicsMethod(MeasurementItem measurementitem)
        {
            // A null item is not counted as technical; FilterActiveMethod has already excluded it.
            if (measurementitem == null)
                return false;
            if (_showtechnical)
                //nicht filtern
                return false;
            return measurementitem.Technics;
        }

        /// <summary>
        /// <para>Fügt einen Wert einer Charakteristik hinzu</para>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="timestamp"></param>
        /// <param name="value"></param>
        internal void AddDataValue(byte id, DateTime timestamp, double value)
        {
            // Finds the channel for the id. When there is none but an item exists, AddDataChannel
            // may create it, which happens only for active items.
            DataChannel datachannelitem = null;
            //Item gefunden ?
            if (_datafile.DataChannelItems.ContainsKey(id))
                datachannelitem = _datafile.DataChannelItems[id];
            else if (_measurementitems.ContainsKey(id))   //evt neues Item in DataChannelItems-Liste einfügen
            {
                AddDataChannel(_measurementitems[id]);
                //Item neu gefunden ?
                if (_datafile.DataChannelItems.ContainsKey(id))
                    datachannelitem = _datafile.DataChannelItems[id];
            }
            // Any id still without a channel, including inactive or unknown ones, gets a bare
            // channel with only its position, so the value is kept anyway.
            if (datachannelitem == null)
            {
                datachannelitem = new DataChannel {Position = id};
                _datafile.DataChannelItems.Add(id, datachannelitem);
            }
            //Prüfung ob diese Zeit noch nicht vorhanden ist, falls vorhanden sind schon alle Daten eingetragen
            if (!datachannelitem.Points.ContainsKey(timestamp))
            {
                //bei 0 Messwerteinträgen wird nur eingesetzt wenn der Messwert nicht der 0-Messwert ist
                if ((datachannelitem.Points.Count < 1) && (!MeasurementHelper.CheckValue(value)))
                    return; // wenn ja wird nichts weiter getan
                // A channel holds one point per timestamp. Because UpdateData merges responses
                // within three seconds into one timestamp, a second value for the same id in that
                // window is dropped and the first stays. A channel's first point is stored only
                // when MeasurementHelper.CheckValue accepts the value.
                datachannelitem.Points.Add(timestamp, value);  //nach außen aktualisieren, damit diese in der Datei eingtragen werden können
                // The plot reports whether its series now has values; if so, the flag is copied
                // onto the item through the channel's series view.
                bool hasvalues;
                //Hilfswert für DataPlot, Berechnung ob es Werte in dieser Serie gibt
                _dataplot.AddDataValue(id, timestamp, value, out hasvalues);
                //Hilfswert SetValues
                if ((hasvalues) && (_measurementitems.ContainsKey(id)))
                    _measurementitems[id].SeriesHasValues = ((DataPlotSeriesItem)datachannelitem).SeriesHasValues;
            }
        }

        /// <summary>
        /// <para>Einen Messwert hinzufügen</para>
        /// </summary>
        /// <param name="measurementitem">Das zu prüfende Item der Messwerteliste</param>
        internal void AddDataChannel(MeasurementItem measurementitem)
        {
            //Item vorhanden?
            if (_datafile.DataChannelItems.ContainsKey(measurementitem.ID))
            {
                // An existing channel of an inactive item is removed from the data file together
                // with its points, and its plot series is removed too.
                if (!measurementitem.Active)
                {
                    _datafile.DataChannelItems.Remove(measurementitem.ID);
                    _dataplot.RemoveSeries(measurementitem.ID);
                }
                else
                {
                    // For an active item the channel's label and unit are refreshed and the
                    // channel is handed to the plot again.
                    DataChannel datachannel = _datafile.DataChannelItems[measurementitem.ID];
                    if (datachannel != null)
                    {
                        datachannel.Label = measurementitem.Label;
                        datachannel.Unit = measurementitem.Unit;
                        _dataplot.AddSeries(measurementitem.ID, datachannel);
                    }
                }
            }
            else if (measurementitem.Active)
            {
                // A new channel is created only for an active item; inactive items without a
                // channel are left alone.
                DataChannel datachannel = new DataChannel()
                {
                    Position = measurementitem.ID,
                    Label = measurementitem.Label,
                    Unit = measurementitem.Unit
                };
                _datafile.DataChannelItems.Add(measurementitem.ID, datachannel);
                _dataplot.AddSeries(measurementitem.ID, datachannel);
                //LegendSeries neu verknüpfen
                if (_dataplot.LegendSeries.ContainsKey(measurementitem.ID))
                {
                    // The item is linked to its legend entry, so DoSeriesChange runs when the
                    // series visibility changes there.
                    measurementitem.LegendSeries = _dataplot.LegendSeries[measurementitem.ID];
                    measurementitem.LegendSeries.OnVisibilityChanged +=
                        measurementitem.DoSeriesChange;
                }
            }
            // Raised on every call, also when no channel changed.
            RaisePropertyChanged(() => DataFile);
        }

        /// <summary>
        /// <para>Setze einen Messwert</para>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="datetime"></param>
        /// <param name="value"></param>
        internal void AddLineValue(byte id, DateTime datetime, double value)
        {
            // Finds the data line with this timestamp or appends a new one with the timestamp as
            // its first entry. The value goes into the column the data file assigns to the id.
            var line = DataLineHelper.FindLine(_datafile.DataLines, datetime);
            if (line == null)
            {
                line = new DataLine();
                ((List<object>)line).Add(datetime);
                _datafile.DataLines.Add(line);
            }
            line.AddValue(_datafile.FilePosition(id), value);
        }

        /// <summary>
        /// <para>Fügt einen Datensatz hinzu</para>
        /// </summary>
        /// <param name="datetime"></param>
        /// <param name="values"></param>
        internal void AddLineValues(DateTime datetime, Dictionary<byte, string> values)
        {
            // Uses the same line lookup, then writes every numeric value of the record into its
            // column; text that parses to NaN is skipped.
            var line = DataLineHelper.FindLine(_datafile.DataLines, datetime);
            if (line == null)
            {
                line = new DataLine();
                ((List<object>)line).Add(datetime);
                _datafile.DataLines.Add(line);
            }
            foreach (var value in values)
            {
                var doublevalue = ValueHelper.DecimalStringToFloat(value.Value, Double.NaN);
                if (!doublevalue.Equals(Double.NaN))
                {
                    line.AddValue(_datafile.FilePosition(value.Key), doublevalue);
                }
            }
        }

        /// <summary>
        /// <para>Wählt ein Spektrum aus</para>
        /// </summary>
        /// <param name="spectrum"></param>
        public void SelectSpectrum(SpectrumObject spectrum)
        {
            // A null spectrum changes nothing.
            if (spectrum != null)
            {
                //vorher Messergebnisse löschen, damit diese nicht wieder mit gezeigt werden
                foreach (MeasurementItem mitem in MeasurementItems)
                {
                    // The collection holds the same item objects as the dictionary, so blanking
                    // them clears any value the spectrum does not contain.
                    mitem.Value = "";
                }
                //Messergebnisse wieder einfügen
                foreach (MeasurementItem mitem in spectrum.MeasurementItems)
                {
                    // Goes through AddValue, so unknown ids get new items and slot 1 updates
                    // SelfCheckID while self-check is on; no data points or lines are added.
                    AddValue(mitem.ID, mitem.Value);
                }
                // Moves the plot's time marker to the spectrum's time.
                DataPlot.DateTimeMarker = spectrum.DateTime;
            }
        }
    }
}
