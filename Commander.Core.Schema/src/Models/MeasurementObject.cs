/*
 * Turns the byte stream of the active connection into measurement updates, spectra and saved
 * camera images. After a connect, each incoming chunk is routed by _blocktype. In normal mode it
 * is merged into data, and CheckData cuts out complete frames of several text formats; UpdateDate
 * finds the schema for each frame's device address and hands the frame to that schema's
 * measurement list. When CheckData sees a block start marker, it switches _blocktype, so later
 * chunks collect in blockdata until the matching Check...Data method finds an end marker, builds
 * the spectrum or image and returns to normal mode. While the Polling or TrafficBlock connection
 * flag is set, a separate canceldata buffer watches for "=> Test". All state lives in one shared
 * instance, and the time returned by the latest measurement update is reused to stamp spectra.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Commander.Core.Protocol;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Schema.Helper.Measurement;
using Commander.Core.Schema.Helper.Spectrum;
using Commander.Core.Schema.Helper.Spectrum.Constants;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Helpers.ByteArray;
using Melvato.Core.Common.Helpers.CustomEncoding;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Connection;
using ConnectionMode = Commander.Core.Connection.Helper.Constants.ConnectionMode;
using ConnectionFlags = Commander.Core.Connection.Helper.Constants.ConnectionFlags;
using Constants = Commander.Core.Schema.Helper.Spectrum.Constants;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connection;
using Commander.Core.Protocol.Models;
using Commander.Core.Schema.Helper;
using Commander.Core.Base.Helpers.Image;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.File;
using System.IO;
using System.Text;

namespace Commander.Core.Schema.Models
{
    public class MeasurementObject
    {
        #region Constructors

        /// <summary>
        /// Subscribes only to connect and disconnect; the stream handler is attached later in
        /// HandleConnected. The constructor runs on the first Instance access, so a connection made
        /// before that access is never seen here, and data, blockdata and canceldata stay null
        /// until HandleConnected runs.
        /// </summary>
        private MeasurementObject()
        {
            ConnectionObject.Instance.OnConnected += HandleConnected;

            ConnectionObject.Instance.OnDisconnected += HandleDisconnected;
        }

        #endregion


        #region Singleton

        private static MeasurementObject instance = null;
        /// <summary>
        /// Created on the first get and returned unchanged afterwards, so the constructor's event
        /// subscriptions are made once.
        /// </summary>
        public static MeasurementObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MeasurementObject();
                }

                return instance;
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// Write-only switch read by HandleNewData. While it is false, incoming chunks are dropped
        /// rather than buffered, so nothing received in that time is parsed later. HandleConnected
        /// sets it true and HandleDisconnected sets it false, replacing whatever a caller set.
        /// </summary>
        public bool CheckNewData
        {
            set
            {
                _checknewdata = value;
            }
        }

        /// <summary>
        /// Set when UpdateCameraImagesImage finds no bytes between an image header and "End Img".
        /// It is cleared only on connect and at each "Start Cam", so it stays set through later
        /// images of the same camera block and after a disconnect.
        /// </summary>
        public bool ImageMissing
        {
            get
            {
                return _imagemissing;
            }
        }

        /// <summary>
        /// Set when an image's byte count differs from its Size header value, for example Size=1024
        /// with 1000 bytes received; that image is not saved. It is reset at the same points as
        /// ImageMissing.
        /// </summary>
        public bool ImageIncomplete
        {
            get
            {
                return _imageincomplete;
            }
        }

        #endregion


        #region Fields

        /// <summary>
        /// Time returned by the latest schema measurement update. It is passed along with Radar
        /// spectra and assigned to USH spectra, and it holds the construction time until the first
        /// update.
        /// </summary>
        private DateTime _valuesdatetime = DateTime.Now;

        /// <summary>
        /// Normal-mode buffer: chunks accumulate here until CheckData cuts out complete frames, and
        /// a partial frame waits for the next chunk.
        /// </summary>
        byte[] data;
        /// <summary>
        /// Buffer of the open block. It is filled only while _blocktype is not None and is replaced
        /// by a fresh one-element array whenever a block ends.
        /// </summary>
        byte[] blockdata;
        /// <summary>
        /// Collects chunks while the polling or traffic-block flags are set, so "=&gt; Test" is
        /// still found when it is split across chunks.
        /// </summary>
        byte[] canceldata;

        private bool _checknewdata = false;

        /// <summary>
        /// Spectrum being built. It is replaced at each Radar, USH or Laser block start and filled
        /// by the USH and Laser parsers.
        /// </summary>
        private SpectrumObject _spectrum = new SpectrumObject();

        /// <summary>
        /// Decides how HandleNewData routes a chunk; None means normal frame parsing.
        /// </summary>
        private Constants.BlockType _blocktype = Constants.BlockType.None;

        /// <summary>
        /// USH spectrum currently read between "Start Spectrum" and "End Spectrum"; it is null
        /// until the first USH spectrum header arrives.
        /// </summary>
        private USHSpectrumObject _ushspectrum;

        /// <summary>
        /// Expected byte count of the current camera image. -2 means the current image's header is
        /// not parsed yet, -1 means a header was read without a usable Size, and any other value is
        /// the Size entry.
        /// </summary>
        private int _imagesize = 0;
        /// <summary>
        /// File name from the image header's Name entry; it becomes the last part of the save path.
        /// </summary>
        private string _imagefile = "";
        private bool _imagemissing = false;
        private bool _imageincomplete = false;

        #endregion


        #region EventHandler

        /// <summary>
        /// Resets all buffers and image flags for a new session before parsing is enabled. Removing
        /// the handler before adding it keeps a single subscription even if OnConnected fires twice
        /// without a disconnect. _checknewdata is set last, so parsing starts only after the reset.
        /// </summary>
        private void HandleConnected(object o, DataEventArgs a)
        {
            data = new byte[1];

            _blocktype = Constants.BlockType.None;
            blockdata = new byte[1];
            canceldata = new byte[1];

            _imagemissing = false;
            _imageincomplete = false;

            ConnectionObject.Instance.StreamWrapper.OnNewData -= HandleNewData;
            ConnectionObject.Instance.StreamWrapper.OnNewData += HandleNewData;

            _checknewdata = true;
        }

        /// <summary>
        /// Turns parsing off first, then detaches from the stream and clears the buffers. The image
        /// flags are left as they are, so ImageMissing and ImageIncomplete still describe the last
        /// image after a disconnect.
        /// </summary>
        private void HandleDisconnected(object o, DataEventArgs a)
        {
            _checknewdata = false;
            ConnectionObject.Instance.StreamWrapper.OnNewData -= HandleNewData;

            data = new byte[1];

            _blocktype = Constants.BlockType.None;
            blockdata = new byte[1];
            canceldata = new byte[1];
        }

        /// <summary>
        /// Entry point for every stream chunk. Nothing happens unless parsing is on and the event
        /// carries new data.
        /// </summary>
        private void HandleNewData(object o, DataEventArgs a)
        {
            if (_checknewdata)
            {
                if (a.eventType == EventType.newData)
                {
                    // While a block is open, the chunk goes to blockdata and to that block's
                    // checker. USH, Laser and Image return here, but Radar uses break, so a Radar
                    // chunk is also merged into data, scanned by CheckData and checked against
                    // canceldata below.
                    switch (_blocktype)
                    {
                        case Constants.BlockType.Radar:
                            blockdata = ArrayOperation.Merge(blockdata, a.data);
                            CheckSpectrumData();
                            break;
                        case Constants.BlockType.USH:
                            blockdata = ArrayOperation.Merge(blockdata, a.data);
                            CheckUSHSpectrumData();
                            return;
                        case Constants.BlockType.Laser:
                            blockdata = ArrayOperation.Merge(blockdata, a.data);
                            CheckLaserSpectrumData();
                            return;
                        case Constants.BlockType.Image:
                            // Image chunks take a.unfiltered_data instead of a.data, so the bytes
                            // later saved as an image come from that field.
                            blockdata = ArrayOperation.Merge(blockdata, a.unfiltered_data);
                            CheckCameraImagesData();
                            return;
                    }

                    data = ArrayOperation.Merge(data, a.data);
                    CheckData();

                    // With Polling set, canceldata collects the stream so CheckPollingCanceledData
                    // can spot "=> Test". This runs after CheckData on the same chunk.
                    if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.Polling))
                    {
                        canceldata = ArrayOperation.Merge(canceldata, a.data);
                        CheckPollingCanceledData();
                    }
                    // CheckData adds TrafficBlock when a Radar, USH or Laser block starts. The "=>
                    // Test" text removes the flag again and empties canceldata.
                    if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.TrafficBlock))
                    {
                        canceldata = ArrayOperation.Merge(canceldata, a.data);
                        if (ArrayOperation.IndexOf(ref canceldata, "=> Test") > -1)
                        {
                            ConnectionObject.Instance.RemoveConnectionFlag(ConnectionFlags.TrafficBlock);
                            canceldata = new byte[1];
                        }
                    }
                }
            }
        }

        #endregion


        #region Update Data

        /// <summary>
        /// Scans data for complete frames in a fixed order: Melvato, standard sensor, standard
        /// logger, block start markers, then Mio. The first frame format that matches consumes all
        /// of its frames and returns, so later formats are tried only when earlier ones did not
        /// match. Incomplete frames stay in data until more bytes arrive.
        /// </summary>
        private void CheckData()
        {
            // A Melvato frame runs from "#M" to the next ";", and the marker must come before the
            // first ";" in data. With data "ab;#M1;", i is 3 and j is 2, so this branch is
            // skipped; the cleanup at the end removes "ab;", and the frame is found on the next
            // call.
            int i = ArrayOperation.IndexOf(ref data, "#M");
            int j = ArrayOperation.IndexOf(ref data, ";");

            if (i > -1 && i < j)
            {
                while (i > -1 && i < j)
                {
                    // The chunk spans from the start of data through the ";". The i bytes before
                    // the marker are then dropped so the frame starts at "#M", and the same span
                    // is removed from data. For "xy#M12;z", i is 2 and j is 6: the frame is
                    // "#M12;" and "z" stays.
                    byte[] chunk = ArrayOperation.Subarray(ref data, 0, j + ";".Length);

                    if (i > 0)
                    {
                        chunk = ArrayOperation.Remove(ref chunk, 0, i);
                    }

                    UpdateDate(MeasurementTypes.Melvato, chunk);

                    data = ArrayOperation.Remove(ref data, 0, j + ";".Length);

                    i = ArrayOperation.IndexOf(ref data, "#M");
                    j = ArrayOperation.IndexOf(ref data, ";");
                }

                return;
            }

            // Standard sensor frames start with one of four two-character prefixes and end at
            // STANDARD_ID_STOP. This branch runs when any of the prefixes occurs before the first
            // stop.
            int k = ArrayOperation.IndexOf(ref data, "M_");
            int l = ArrayOperation.IndexOf(ref data, "S_");
            int m = ArrayOperation.IndexOf(ref data, "V_");
            int n = ArrayOperation.IndexOf(ref data, "Z_");
            j = ArrayOperation.IndexOf(ref data, ProtocolConstants.STANDARD_ID_STOP);

            if ((k > -1 && k < j) || (l > -1 && l < j) || (m > -1 && m < j) || (n > -1 && n < j))
            {
                while ((k > -1 && k < j) || (l > -1 && l < j) || (m > -1 && m < j) || (n > -1 && n < j))
                {
                    // Picks the earliest prefix found. With k = 10, l = -1, m = 4 and n = -1, i
                    // starts at 10 and drops to 4, so the "V_" frame is cut first. Because some
                    // prefix lies before j, the smallest one does too.
                    i = -1;
                    if (k > -1)
                    {
                        i = k;
                        if (l > -1 && l < i)
                        {
                            i = l;
                        }
                        if (m > -1 && m < i)
                        {
                            i = m;
                        }
                        if (n > -1 && n < i)
                        {
                            i = n;
                        }
                    }
                    else if (l > -1)
                    {
                        i = l;
                        if (m > -1 && m < i)
                        {
                            i = m;
                        }
                        if (n > -1 && n < i)
                        {
                            i = n;
                        }
                    }
                    else if (m > -1)
                    {
                        i = m;
                        if (n > -1 && n < i)
                        {
                            i = n;
                        }
                    }
                    else if (n > -1)
                    {
                        i = n;
                    }

                    if (i > -1)
                    {
                        // Bytes ahead of the chosen prefix are removed together with the frame, so
                        // text between frames is discarded, not parsed.
                        byte[] chunk = ArrayOperation.Subarray(ref data, 0, j + ProtocolConstants.STANDARD_ID_STOP.Length);

                        if (i > 0)
                        {
                            chunk = ArrayOperation.Remove(ref chunk, 0, i);
                        }

                        UpdateDate(MeasurementTypes.StandardSensor, chunk);

                        data = ArrayOperation.Remove(ref data, 0, j + ProtocolConstants.STANDARD_ID_STOP.Length);
                    }

                    k = ArrayOperation.IndexOf(ref data, "M_");
                    l = ArrayOperation.IndexOf(ref data, "S_");
                    m = ArrayOperation.IndexOf(ref data, "V_");
                    n = ArrayOperation.IndexOf(ref data, "Z_");
                    j = ArrayOperation.IndexOf(ref data, ProtocolConstants.STANDARD_ID_STOP);
                }

                return;
            }

            // A standard logger frame is an "M", one more byte, then "_", ending at
            // STANDARD_ID_STOP, such as "M1_...". Only the first "M" in data is tested, so a stray
            // "M" earlier in data keeps this branch from matching.
            i = ArrayOperation.IndexOf(ref data, "M");

            if (i > -1)
            {
                int k2 = ArrayOperation.IndexOf(ref data, "_", i);
                j = ArrayOperation.IndexOf(ref data, ProtocolConstants.STANDARD_ID_STOP);

                if (i > -1 && k2 == i + 2 && i < j)
                {
                    while (i > -1 && k2 == i + 2 && i < j)
                    {
                        byte[] chunk = ArrayOperation.Subarray(ref data, 0, j + ProtocolConstants.STANDARD_ID_STOP.Length);

                        if (i > 0)
                        {
                            chunk = ArrayOperation.Remove(ref chunk, 0, i);
                        }

                        UpdateDate(MeasurementTypes.StandardLogger, chunk);

                        data = ArrayOperation.Remove(ref data, 0, j + ProtocolConstants.STANDARD_ID_STOP.Length);

                        // The loop stops once no "M" is left. Otherwise the next frame must again
                        // have its "_" two bytes after the first "M" and lie before the stop.
                        i = ArrayOperation.IndexOf(ref data, "M");

                        if (i < 0)
                        {
                            break;
                        }

                        k2 = ArrayOperation.IndexOf(ref data, "_", i);
                        j = ArrayOperation.IndexOf(ref data, ProtocolConstants.STANDARD_ID_STOP);
                    }

                    return;
                }
            }

            // Block start markers switch HandleNewData into block mode for the following chunks.
            // Everything from the marker on is merged with a fresh one-element array into
            // blockdata, and if several markers are present, the last one checked sets _blocktype.
            // No return follows, so the Mio scan and the cleanup below still run on data in this
            // call.
            i = ArrayOperation.IndexOf(ref data, "Start Block");

            if (i > -1)
            {
                _blocktype = Constants.BlockType.Radar;
                _spectrum = new SpectrumObject();

                blockdata = ArrayOperation.Merge(new byte[1], ArrayOperation.Remove(ref data, 0, i));
                canceldata = new byte[1];

                // Radar, USH and Laser blocks set TrafficBlock, which makes HandleNewData watch
                // canceldata for "=> Test" to clear the flag. canceldata is emptied first, so text
                // that arrived earlier cannot clear the flag at once.
                if (!ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.TrafficBlock))
                {
                    ConnectionObject.Instance.AddConnectionFlag(ConnectionFlags.TrafficBlock);
                }
            }

            i = ArrayOperation.IndexOf(ref data, "Start USH");

            if (i > -1)
            {
                _blocktype = Constants.BlockType.USH;
                _spectrum = new SpectrumObject() { SpectrumType = SpectrumType.USH };

                blockdata = ArrayOperation.Merge(new byte[1], ArrayOperation.Remove(ref data, 0, i));

                // USH and camera blocks send true on the terminal and schema mediator
                // notifications. CheckUSHSpectrumData, CheckCameraImagesData and CheckBlockEnd
                // send false when such a block ends.
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETOBFUSCATION_TERMINAL, true);
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETOBFUSCATION_SCHEMA, true);

                canceldata = new byte[1];

                if (!ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.TrafficBlock))
                {
                    ConnectionObject.Instance.AddConnectionFlag(ConnectionFlags.TrafficBlock);
                }
            }

            i = ArrayOperation.IndexOf(ref data, "Start LaserProfile");

            if (i > -1)
            {
                _blocktype = Constants.BlockType.Laser;
                _spectrum = new SpectrumObject() { SpectrumType = SpectrumType.Laser };

                blockdata = ArrayOperation.Merge(new byte[1], ArrayOperation.Remove(ref data, 0, i));
                canceldata = new byte[1];

                if (!ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.TrafficBlock))
                {
                    ConnectionObject.Instance.AddConnectionFlag(ConnectionFlags.TrafficBlock);
                }
            }

            i = ArrayOperation.IndexOf(ref data, "Start Cam");

            if (i > -1)
            {
                _blocktype = Constants.BlockType.Image;
                // -2 tells CheckCameraImagesData that the first image header is not parsed yet.
                // The image flags are cleared for the new camera block.
                _imagesize = -2;

                _imagemissing = false;
                _imageincomplete = false;

                blockdata = ArrayOperation.Merge(new byte[1], ArrayOperation.Remove(ref data, 0, i));

                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETOBFUSCATION_TERMINAL, true);
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETOBFUSCATION_SCHEMA, true);
            }

            // Mio frames run from an "I" to the next ";" and are found the same way as Melvato
            // frames.
            i = ArrayOperation.IndexOf(ref data, "I");
            j = ArrayOperation.IndexOf(ref data, ";");

            if (i > -1 && i < j)
            {
                while (i > -1 && i < j)
                {
                    byte[] chunk = ArrayOperation.Subarray(ref data, 0, j + ";".Length);

                    if (i > 0)
                    {
                        chunk = ArrayOperation.Remove(ref chunk, 0, i);
                    }

                    UpdateDate(MeasurementTypes.Mio, chunk);

                    data = ArrayOperation.Remove(ref data, 0, j + ";".Length);

                    i = ArrayOperation.IndexOf(ref data, "I");
                    j = ArrayOperation.IndexOf(ref data, ";");
                }

                return;
            }

            // Delete unknown command
            int o = j;
            // j still holds the first ";" from the Mio search, so when no format matched,
            // everything through that ";" is dropped as an unknown command.
            if (o > -1)
            {
                data = ArrayOperation.Remove(ref data, 0, o + ";".Length);
            }
            // Delete output line
            o = ArrayOperation.LastIndexOf(ref data, Convert.ToByte((char)13));
            // Everything through the last carriage-return byte is then removed, along with the
            // line ending counted by TRIGGER_CARRIAGERETURN_LINEFEED.Length, so only a partial
            // line after it stays buffered.
            if (o > -1)
            {
                data = ArrayOperation.Remove(ref data, 0, o + ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED.Length);
            }
        }

        /// <summary>
        /// Turns one cut-out frame into a response string and, for most formats, a four-character
        /// device address. A frame without an address goes straight to the selected schema, and one
        /// with an address is routed below. Frames that fail a length or content check are dropped.
        /// </summary>
        private void UpdateDate(MeasurementTypes type, byte[] bytes)
        {
            string response = "";
            string address = "";

            switch (type)
            {
                case MeasurementTypes.Melvato:
                    // The Melvato protocol check must return at least 6 characters, and characters
                    // 2 to 5 of its result are the address.
                    ProtocolObject protocol = new ProtocolObject() { ProtocolType = ProtocolTypes.MelvatoProtocol };
                    response = protocol.CheckResponse(bytes, null);

                    if (response == null || response.Length < 6)
                    {
                        return;
                    }

                    address = response.Substring(2, 4);
                    break;
                case MeasurementTypes.StandardSensor:
                    response = CustomEncoding.melvatoEncoding.GetString(bytes, 0, bytes.Length);
                    // Sensor frames need at least 7 characters and a space; otherwise they are
                    // dropped.
                    if (response.Length < 7 || !(response.Contains(" ")))
                    {
                        return;
                    }

                    if (response.StartsWith("M_"))
                    {
                        // For "M_" frames, the text after the prefix is cut at the first line
                        // ending, and its length modulo 9 decides the route. A length of 13 gives
                        // 4, so characters 2 to 5 become the address. A length of 18 gives 0, so
                        // the frame goes to the selected schema without an address. A length of 10
                        // gives 1, so the frame is dropped, as is a frame with no line ending.
                        string infoString = response.Remove(0, "M_".Length);
                        if (infoString.Contains(ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED))
                        {
                            infoString = infoString.Remove(infoString.IndexOf(ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED));
                            int length = infoString.Length;
                            if (length % 9 == 4)
                            {
                                address = response.Substring(2, 4);
                                break;
                            }
                            else if (length % 9 == 0)
                            {
                                UpdateData(type, response);
                                return;
                            }
                        }
                        return;
                    }
                    else if (response.StartsWith("S_"))
                    {
                        // The response starts with the prefix, so IndexOf returns 0 and the
                        // address is characters 2 to 5, the same as for "M_".
                        address = response.Substring(response.IndexOf("S_") + "S_".Length, 4);
                    }
                    else if (response.StartsWith("V_"))
                    {
                        address = response.Substring(response.IndexOf("V_") + "V_".Length, 4);
                    }
                    else if (response.StartsWith("Z_"))
                    {
                        // "Z_" frames carry no address and always go to the selected schema.
                        UpdateData(type, response);
                        return;
                    }
                    else
                    {
                        return;
                    }
                    break;
                case MeasurementTypes.StandardLogger:
                    response = CustomEncoding.melvatoEncoding.GetString(bytes, 0, bytes.Length);
                    // Logger frames need 8 characters and a space. The address follows the
                    // three-character "Mx_" prefix, so "M1_0042 5" yields "0042".
                    if (response.Length < 8 || !(response.Contains(" ")))
                    {
                        return;
                    }

                    address = response.Substring(3, 4);
                    break;
                case MeasurementTypes.Mio:
                    // Mio frames shorter than 26 bytes are dropped. Characters 1 and 2 form the
                    // command, which is rejected if it contains ":" or "=". Only commands whose
                    // ValueHelper.StrToByte value is under 64 reach the selected schema, and Mio
                    // frames never use an address.
                    if (bytes.Length < 26)
                    {
                        return;
                    }

                    response = CustomEncoding.melvatoEncoding.GetString(bytes, 0, bytes.Length);
                    string commandString = response.Substring(1, 2);

                    if (commandString.Contains(":") || commandString.Contains("="))
                    {
                        return;
                    }

                    if (ValueHelper.StrToByte(commandString) < 64)
                    {
                        UpdateData(type, response);
                    }

                    return;
            }

            // Address routing takes the device list from the connection in Connection mode or from
            // the selected station in Station mode. In any other mode no list is found and the
            // frame is dropped.
            if (!string.IsNullOrEmpty(response) && !string.IsNullOrEmpty(address))
            {
                StationDeviceList deviceLists = null;
                switch (ConnectionObject.Instance.ConnectionMode)
                {
                    case ConnectionMode.Connection:
                        deviceLists = ConnectionDeviceList.Instance;
                        break;
                    case ConnectionMode.Station:
                        deviceLists = StationsListObject.Instance.SelectedStation.DeviceList;
                        break;
                    default:
                        break;
                }

                if (deviceLists != null)
                {
                    // The first device with a matching ProtocolAddress decides the route. If a
                    // schema exists under its ID, that schema is updated; otherwise the search
                    // stops. A stopped search or no match at all sends the frame to the selected
                    // schema.
                    foreach (StationDevice device in deviceLists.FlattenDevices)
                    {
                        if (device.ProtocolAddress == address)
                        {
                            if (SchemaListObject.Instance.SchemaObjects.ContainsKey(device.ID))
                            {
                                UpdateData(SchemaListObject.Instance.SchemaObjects[device.ID], type, response);
                                return;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    UpdateData(type, response);
                }
            }
        }

        /// <summary>
        /// Fallback target; the frame is dropped when no schema is selected.
        /// </summary>
        private void UpdateData(MeasurementTypes type, string response)
        {
            if (SchemaListObject.Instance.SelectedSchema != null)
            {
                UpdateData(SchemaListObject.Instance.SelectedSchema, type, response);
            }
        }

        /// <summary>
        /// Every measurement update passes through here, and this is the only place _valuesdatetime
        /// is assigned after construction.
        /// </summary>
        private void UpdateData(SchemaObject schema, MeasurementTypes type, string response)
        {
            _valuesdatetime = schema.MeasurementList.UpdateData(type, response, schema);
        }

        /// <summary>
        /// Closes an open block whose own end marker has not arrived, when "--&gt;" or, failing
        /// that, "_ts" is found; no spectrum or image is built. USH and camera blocks also send
        /// false on the two mediator notifications that their start set to true.
        /// </summary>
        private void CheckBlockEnd()
        {
            int i = ArrayOperation.IndexOf(ref blockdata, "-->", -256);
            if (i > -1)
            {
                switch (_blocktype)
                {
                    case Constants.BlockType.USH:
                    case Constants.BlockType.Image:
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETOBFUSCATION_TERMINAL, false);
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETOBFUSCATION_SCHEMA, false);
                        break;
                    default:
                        break;
                }

                _blocktype = Constants.BlockType.None;
                blockdata = new byte[1];
            }
            else
            {
                i = ArrayOperation.IndexOf(ref blockdata, "_ts", -256);
                if (i > -1)
                {
                    switch (_blocktype)
                    {
                        case Constants.BlockType.USH:
                        case Constants.BlockType.Image:
                            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETOBFUSCATION_TERMINAL, false);
                            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETOBFUSCATION_SCHEMA, false);
                            break;
                        default:
                            break;
                    }

                    _blocktype = Constants.BlockType.None;
                    blockdata = new byte[1];
                }
            }
        }

        #endregion


        #region Spektrum Data

        /// <summary>
        /// A Radar block is complete on "Stop Block". The whole blockdata is handed to
        /// UpdateSpectrum before the buffer is reset.
        /// </summary>
        private void CheckSpectrumData()
        {
            if (ArrayOperation.IndexOf(ref blockdata, "Stop Block") > -1)
            {
                UpdateSpectrum(blockdata);

                _blocktype = Constants.BlockType.None;
                blockdata = new byte[1];
            }
            else
            {
                CheckBlockEnd();
            }
        }

        /// <summary>
        /// Cuts the Radar text from "Start Block" through "Stop Block" and adds it to the selected
        /// schema together with _valuesdatetime. As async void it returns to CheckSpectrumData at
        /// the first await; bytes still refers to the old buffer, so the reset of blockdata there
        /// does not affect it.
        /// </summary>
        private async void UpdateSpectrum(byte[] bytes)
        {
            int indexStart = ArrayOperation.IndexOf(ref bytes, "Start Block");
            int indexEnd = ArrayOperation.IndexOf(ref bytes, "Stop Block");

            if (indexStart > -1 && indexStart < indexEnd && SchemaListObject.Instance.SelectedSchema != null)
            {
                byte[] chunk = ArrayOperation.Subarray(ref bytes, 0, indexEnd + "Stop Block".Length);

                if (indexStart > 0)
                {
                    chunk = ArrayOperation.Remove(ref chunk, 0, indexStart);
                }

                string spectrumString = CustomEncoding.melvatoEncoding.GetString(chunk, 0, chunk.Length);

                SchemaListObject.Instance.SelectedSchema.SpectrumList.AddSpectrum(spectrumString, _valuesdatetime);
                SchemaListObject.Instance.SelectedSchema.MeasurementList.DataPlot.DateTimeMarker = SchemaListObject.Instance.SelectedSchema.SpectrumList.SelectedSpectrum.DateTime;
                // After the one-second wait, the selected schema and its selected spectrum are
                // read again, so AddMeasurement and the notification use whatever is selected at
                // that moment.
                await Task.Delay(TimeSpan.FromSeconds(1));
                SchemaListObject.Instance.SelectedSchema.SpectrumList.SelectedSpectrum.AddMeasurement(SchemaListObject.Instance.SelectedSchema.MeasurementList);

                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_ASSISTANT_RADARASSESSMENT_NEWSPECTRUM, SchemaListObject.Instance.SelectedSchema.SpectrumList.SelectedSpectrum);
            }
        }

        /// <summary>
        /// A USH block is parsed only once "End USH" is seen, so all its spectra are handled in one
        /// pass.
        /// </summary>
        private void CheckUSHSpectrumData()
        {
            if (ArrayOperation.IndexOf(ref blockdata, "End USH", -256) > -1)
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETOBFUSCATION_TERMINAL, false);
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETOBFUSCATION_SCHEMA, false);

                int indexSpectrumStart = ArrayOperation.IndexOf(ref blockdata, "Start Spectrum");
                int indexSpectrumEnd = ArrayOperation.IndexOf(ref blockdata, "End Spectrum");

                // Walks the spectra in order. A "Start Spectrum" before the next "End Spectrum"
                // creates a new USH spectrum, reads its header from the first "ID=" line still in
                // blockdata and cuts through the start line. An "End Spectrum" then reads the
                // points and cuts through that marker. The loop ends when neither marker is left.
                while (indexSpectrumStart > -1 || indexSpectrumEnd > -1)
                {
                    if (indexSpectrumStart > -1 && (indexSpectrumEnd < 0 || indexSpectrumStart < indexSpectrumEnd))
                    {
                        _ushspectrum = new USHSpectrumObject();

                        UpdateUSHSpectrumInfo(blockdata);

                        blockdata = ArrayOperation.Remove(ref blockdata, 0, indexSpectrumStart + "Start Spectrum".Length + ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED.Length);

                        indexSpectrumStart = ArrayOperation.IndexOf(ref blockdata, "Start Spectrum");
                        indexSpectrumEnd = ArrayOperation.IndexOf(ref blockdata, "End Spectrum");
                    }

                    if (indexSpectrumEnd > -1)
                    {
                        // If no USH spectrum has been created yet, an "End Spectrum" is only cut
                        // out.
                        if (_ushspectrum != null)
                        {
                            UpdateUSHSpectrumSpectrum(blockdata);
                        }

                        blockdata = ArrayOperation.Remove(ref blockdata, 0, ArrayOperation.IndexOf(ref blockdata, "End Spectrum") + "End Spectrum".Length);

                        indexSpectrumStart = ArrayOperation.IndexOf(ref blockdata, "Start Spectrum");
                        indexSpectrumEnd = ArrayOperation.IndexOf(ref blockdata, "End Spectrum");
                    }
                }

                // The "I1" or "I0" line is removed from blockdata before blockdata becomes data.
                // That line starts with "I" and contains ";", so CheckData would otherwise take it
                // as a Mio frame.
                UpdateUSHSpectrumValues();

                // What remains of the block replaces data and goes through the normal frame
                // parsers. This happens before the spectrum is stored, so a measurement frame in
                // that remainder updates _valuesdatetime, which then becomes the spectrum's time.
                data = blockdata;
                CheckData();

                // The spectrum is stored only if at least one USH spectrum passed the point-count
                // check and a schema is selected.
                if (_spectrum.USHSpectrumItems.Count > 0 && SchemaListObject.Instance.SelectedSchema != null)
                {
                    _spectrum.DateTime = _valuesdatetime;
                    SchemaListObject.Instance.SelectedSchema.SpectrumList.AddSpectrum(_spectrum, true);
                    SchemaListObject.Instance.SelectedSchema.MeasurementList.DataPlot.DateTimeMarker = SchemaListObject.Instance.SelectedSchema.SpectrumList.SelectedSpectrum.DateTime;
                    SchemaListObject.Instance.SelectedSchema.SpectrumList.SelectedSpectrum.AddMeasurement(SchemaListObject.Instance.SelectedSchema.MeasurementList);
                }


                _blocktype = Constants.BlockType.None;
                blockdata = new byte[1];
            }
            else
            {
                CheckBlockEnd();
            }
        }

        /// <summary>
        /// Reads the header line that starts at the first "ID=". Entries are separated by ";", and
        /// each value is the text after the entry's first "="; an entry without "=" keeps its whole
        /// text, because IndexOf gives -1 and nothing is removed. Keys match by prefix, ignoring
        /// case, so "StartP=1.5;Step=0.5;NumP=4" sets Start, Step and Number and returns true. A
        /// missing Step or NumP defaults to 0 and makes the result false, and TempC defaults to
        /// NaN.
        /// </summary>
        private bool UpdateUSHSpectrumInfo(byte[] bytes)
        {
            int index = ArrayOperation.IndexOf(ref bytes, "ID=");
            if (index < 0)
            {
                return false;
            }

            bytes = ArrayOperation.Remove(ref bytes, 0, index);

            index = ArrayOperation.IndexOf(ref bytes, ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED);
            if (index < 0)
            {
                return false;
            }

            bytes = ArrayOperation.Subarray(ref bytes, 0, index);

            string[] infoStrings = CustomEncoding.melvatoEncoding.GetString(bytes, 0, bytes.Length).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string infoString in infoStrings)
            {
                string infoValue = infoString.Remove(0, infoString.IndexOf("=") + "=".Length);

                if (infoString.StartsWith("ID", StringComparison.OrdinalIgnoreCase))
                {
                    _ushspectrum.Type = ValueHelper.StringToEnum<Constants.USHSpectrumType>(infoValue.Trim());
                }
                else if (infoString.StartsWith("StartP", StringComparison.OrdinalIgnoreCase))
                {
                    _ushspectrum.Start = ValueHelper.DecimalStringToFloat(infoValue.Trim(), 0);
                }
                else if (infoString.StartsWith("Step", StringComparison.OrdinalIgnoreCase))
                {
                    _ushspectrum.Step = ValueHelper.DecimalStringToFloat(infoValue.Trim(), 0);
                }
                else if (infoString.StartsWith("NumP", StringComparison.OrdinalIgnoreCase))
                {
                    _ushspectrum.Number = ValueHelper.StringToUInt(infoValue.Trim(), 0);
                }
                else if (infoString.StartsWith("TempC", StringComparison.OrdinalIgnoreCase))
                {
                    _ushspectrum.Temperature = ValueHelper.DecimalStringToFloat(infoValue.Trim(), double.NaN);
                }
            }

            if (_ushspectrum.Step <= 0)
            {
                return false;
            }

            if (_ushspectrum.Number <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// bytes begins just after the "Start Spectrum" line, so the text before "End Spectrum" is
        /// the point list. The count of non-empty ";"-separated entries must equal NumP: with
        /// NumP=4, "10;20;30;40" is kept, while "10;20;;30" gives 3 entries and the spectrum is
        /// discarded. Entries that are not integers are skipped and do not fail the check.
        /// </summary>
        private void UpdateUSHSpectrumSpectrum(byte[] bytes)
        {
            bytes = ArrayOperation.Subarray(ref bytes, 0, ArrayOperation.IndexOf(ref bytes, "End Spectrum"));

            string[] spectrumstrings = Encoding.UTF8.GetString(bytes, 0, bytes.Length).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

            if (spectrumstrings.Length != _ushspectrum.Number)
            {
                _ushspectrum = new USHSpectrumObject();
                return;
            }

            foreach (string spectrumstring in spectrumstrings)
            {
                if (int.TryParse(spectrumstring, out int result))
                {
                    _ushspectrum.AddPoint(result);
                }
            }

            // Only the first spectrum of each Type is kept; a later one with the same Type is not
            // added.
            if (!_spectrum.USHSpectrumItems.ContainsKey(_ushspectrum.Type))
            {
                _spectrum.AddUSHSpectrum(_ushspectrum);
            }
        }

        /// <summary>
        /// Reads the value line that starts at "I1". Each ";"-separated entry that does not start
        /// with "I" and parses as an integer is added, so "I1;12;x;34" adds 12 and 34. The line is
        /// then removed. Without "I1", an "I0" line is removed without adding any values.
        /// </summary>
        private void UpdateUSHSpectrumValues()
        {
            int indexStart = ArrayOperation.IndexOf(ref blockdata, "I1");

            if (indexStart > 0)
            {
                blockdata = ArrayOperation.Remove(ref blockdata, 0, indexStart);

                indexStart = ArrayOperation.IndexOf(ref blockdata, ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED);

                if (indexStart > 0)
                {
                    foreach (string valueString in CustomEncoding.melvatoEncoding.GetString(blockdata, 0, indexStart).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (!valueString.StartsWith("I") && int.TryParse(valueString, out int result))
                        {
                            _spectrum.AddUSHValue(result);
                        }
                    }

                    blockdata = ArrayOperation.Remove(ref blockdata, 0, indexStart + ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED.Length);
                }
            }
            else
            {
                indexStart = ArrayOperation.IndexOf(ref blockdata, "I0");

                if (indexStart > 0)
                {
                    blockdata = ArrayOperation.Remove(ref blockdata, 0, indexStart);
                    blockdata = ArrayOperation.Remove(ref blockdata, 0, ArrayOperation.IndexOf(ref blockdata, ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED) + ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED.Length);
                }
            }
        }

        /// <summary>
        /// A Laser block is complete on "End LaserProfile"; otherwise CheckBlockEnd may close it.
        /// </summary>
        private void CheckLaserSpectrumData()
        {
            if (ArrayOperation.IndexOf(ref blockdata, "End LaserProfile") > -1)
            {
                UpdateLaserSpectrum(blockdata);

                _blocktype = Constants.BlockType.None;
                blockdata = new byte[1];
            }
            else
            {
                CheckBlockEnd();
            }
        }

        /// <summary>
        /// The text before "End LaserProfile" is split into lines by LASERSPECTRUM_LINE_SEPARATOR,
        /// and at least two lines are required. In each line the first two space-separated tokens
        /// give x and y; a line where either value is NaN, or with fewer than two tokens, is
        /// skipped.
        /// </summary>
        private void UpdateLaserSpectrum(byte[] bytes)
        {
            bytes = ArrayOperation.Subarray(ref bytes, 0, ArrayOperation.IndexOf(ref bytes, "End LaserProfile"));

            LaserSpectrumObject spectrum = new LaserSpectrumObject();

            string[] linestrings = Encoding.UTF8.GetString(bytes, 0, bytes.Length).Split(new string[] { ProtocolConstants.LASERSPECTRUM_LINE_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
            if (linestrings.Length > 1)
            {
                foreach (string linestring in linestrings)
                {
                    string[] spectrumstrings = linestring.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    if (spectrumstrings.Length > 1)
                    {
                        double x = ValueHelper.DecimalStringToFloat(spectrumstrings[0]);

                        if (!double.IsNaN(x))
                        {
                            double y = ValueHelper.DecimalStringToFloat(spectrumstrings[1]);
                            if (!double.IsNaN(y))
                            {
                                spectrum.AddPoint(x, y);
                            }
                        }
                    }
                }
            }

            // The laser spectrum is added to _spectrum and stored only when at least one point was
            // read and a schema is selected. Unlike Radar and USH, no time marker or measurement
            // list is attached here.
            if (spectrum.Points.Count > 0 && SchemaListObject.Instance.SelectedSchema != null)
            {
                _spectrum.AddLaserSpectrum(spectrum);
                SchemaListObject.Instance.SelectedSchema.SpectrumList.AddSpectrum(_spectrum, true);
            }
        }

        /// <summary>
        /// Handles at most one image per call. When "End Img" is present, the header is parsed
        /// first if this image's header is still unread (_imagesize is -2), the image bytes are
        /// saved and everything through "End Img" is cut. When only "Start Img" is present, the
        /// header is parsed now, so a later chunk carrying "End Img" skips that step. The block
        /// closes on "End Cam" or through CheckBlockEnd.
        /// </summary>
        private void CheckCameraImagesData()
        {
            if (ArrayOperation.IndexOf(ref blockdata, "End Img", -256) > -1)
            {
                if (_imagesize == -2 && ArrayOperation.IndexOf(ref blockdata, "Start Img") > -1)
                {
                    UpdateCameraImagesInfo(blockdata);

                    blockdata = ArrayOperation.Remove(ref blockdata, 0, ArrayOperation.IndexOf(ref blockdata, "Start Img") + "Start Img".Length + ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED.Length);
                }

                UpdateCameraImagesImage(blockdata);
                // Set back to -2 so the next image of this block has its header read again.
                _imagesize = -2;

                blockdata = ArrayOperation.Remove(ref blockdata, 0, ArrayOperation.IndexOf(ref blockdata, "End Img") + "End Img".Length);
            }
            else if (ArrayOperation.IndexOf(ref blockdata, "Start Img", -256) > -1)
            {
                UpdateCameraImagesInfo(blockdata);

                blockdata = ArrayOperation.Remove(ref blockdata, 0, ArrayOperation.IndexOf(ref blockdata, "Start Img") + "Start Img".Length + ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED.Length);
            }

            if (ArrayOperation.IndexOf(ref blockdata, "End Cam", -256) > -1)
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETOBFUSCATION_TERMINAL, false);
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETOBFUSCATION_SCHEMA, false);

                _blocktype = Constants.BlockType.None;
                blockdata = new byte[1];
            }
            else
            {
                CheckBlockEnd();
            }
        }

        /// <summary>
        /// _imagesize and _imagefile are reset first, so a failed parse leaves -1 and an empty
        /// name. UpdateCameraImagesImage then treats any non-empty image as incomplete, since no
        /// byte count equals -1. Entries are split as in the USH header; ID and Format are skipped,
        /// Size gives the expected byte count and Name gives the file name.
        /// </summary>
        private bool UpdateCameraImagesInfo(byte[] bytes)
        {
            _imagesize = -1;
            _imagefile = "";

            int index = ArrayOperation.IndexOf(ref bytes, "ID=");
            if (index < 0)
            {
                return false;
            }

            bytes = ArrayOperation.Remove(ref bytes, 0, index);

            index = ArrayOperation.IndexOf(ref bytes, ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED);
            if (index < 0)
            {
                return false;
            }

            bytes = ArrayOperation.Subarray(ref bytes, 0, index);

            string[] infoStrings = CustomEncoding.melvatoEncoding.GetString(bytes, 0, bytes.Length).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string infoString in infoStrings)
            {
                string infoValue = infoString.Remove(0, infoString.IndexOf("=") + "=".Length);

                if (infoString.StartsWith("ID", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                else if (infoString.StartsWith("Size", StringComparison.OrdinalIgnoreCase))
                {
                    _imagesize = ValueHelper.StringToInt(infoValue.Trim(), -1);
                    continue;
                }
                else if (infoString.StartsWith("Format", StringComparison.OrdinalIgnoreCase))
                {

                    continue;
                }
                else if (infoString.StartsWith("Name", StringComparison.OrdinalIgnoreCase))
                {
                    _imagefile = infoValue.Trim();
                    continue;
                }
            }

            if (_imagesize < 0)
            {
                return false;
            }

            if (string.IsNullOrEmpty(_imagefile))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// An empty payload sets ImageMissing and a wrong length sets ImageIncomplete; in both
        /// cases nothing is saved. Otherwise the path is DataDirectory, then the selected station's
        /// DataSubDirectory in Station mode when set, then DataImagesDirectory, created if needed,
        /// and finally the Name from the header. The image is opened when SaveImage returns 0.
        /// </summary>
        private void UpdateCameraImagesImage(byte[] bytes)
        {
            bytes = ArrayOperation.Subarray(ref bytes, 0, ArrayOperation.IndexOf(ref bytes, "End Img"));

            if (bytes.Length < 1)
            {
                _imagemissing = true;
                return;
            }
            else if (bytes.Length != _imagesize)
            {
                _imageincomplete = true;
                return;
            }

            string fullpath = ConfigObject.Instance.DataDirectory;

            if (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Station && StationsListObject.Instance.SelectedStation != null && !string.IsNullOrEmpty(StationsListObject.Instance.SelectedStation.DataSubDirectory))
            {
                fullpath = Path.Combine(fullpath, StationsListObject.Instance.SelectedStation.DataSubDirectory);
            }

            fullpath = Path.Combine(fullpath, ConfigObject.Instance.DataImagesDirectory);
            FileHelper.EnsureFolderExists(fullpath);
            fullpath = Path.Combine(fullpath, _imagefile);

            if (ImageHelper.SaveImage(fullpath, bytes) == 0)
            {
                ImageHelper.OpenImage(fullpath);
            }
        }

        #endregion


        #region PollingCanceled Data

        /// <summary>
        /// Runs on each chunk while Polling is set. canceldata is kept only when PollingCanceling
        /// is also set, and finding "=&gt; Test" there sends the stop-polling notification and
        /// clears the buffer. Without PollingCanceling the buffer is cleared on every call, so text
        /// seen before canceling started cannot trigger the stop.
        /// </summary>
        private void CheckPollingCanceledData()
        {
            if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.PollingCanceling))
            {
                if (ArrayOperation.IndexOf(ref canceldata, "=> Test") > -1)
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STOPVALUESPOLLING, null);

                    canceldata = new byte[1];
                }
            }
            else
            {
                canceldata = new byte[1];
            }
        }

        #endregion
    }
}
