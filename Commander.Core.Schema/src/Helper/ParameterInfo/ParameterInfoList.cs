/*
 * Caches parameter info items for one device, config and overlay, keyed by parameter ID. A lookup
 * first checks the cache, then a list of IDs already known to be missing, then loads from the
 * device file, and finally from an overlay file chosen in the constructor. Cached items are tied
 * to the configured language and reloaded when it changes.
 */
using Commander.Core.Schema.Helper.ParameterInfo.Items;
using System.Collections.Generic;

namespace Commander.Core.Schema.Helper.ParameterInfo
{
    public class ParameterInfoList
    {
        #region members
        /// <summary>
        /// The 0xff initializers are always overwritten by the constructor.
        /// </summary>
        private readonly byte _devicetypeid = 0xff;
        private readonly byte _configid = 0xff;
        private readonly byte _overlaynumber = 0xff;
        private readonly string _devicefilename;
        private readonly string _overlayfilename;
        private readonly Dictionary<string, ParameterInfoItem> _parameterinfoitems;
        /// <summary>
        /// Remembers IDs that neither file provided, so they are not searched again. An entry stays
        /// for the lifetime of this object, even after the language changes.
        /// </summary>
        private readonly List<string> _notfounditems;
        #endregion

        #region constructor, destructor
        public ParameterInfoList(byte devicetypeid, byte configid, byte overlaynumber)

        {
            _parameterinfoitems = new Dictionary<string, ParameterInfoItem>();
            _notfounditems = new List<string>();

            _devicetypeid = devicetypeid;
            _configid = configid;
            _overlaynumber = overlaynumber;

            _devicefilename = ParameterInfoHelper.DeviceFilename(_devicetypeid);
            _overlayfilename = null;
            // Overlay 1 uses the DeviceTypes.Systemset file, but only for the four device types
            // listed. Overlays 2 and 3 use the DeviceTypes.Development file. Any other number
            // leaves the overlay null, so only the device file is searched.
            switch (_overlaynumber)
            {
                case 1:
                    switch (_devicetypeid)
                    {
                        case DeviceTypes.MiniStationalog:
                        case DeviceTypes.MrslClient:
                        case DeviceTypes.MrslServer:
                        case DeviceTypes.Materialog:
                            _overlayfilename = ParameterInfoHelper.DeviceFilename(DeviceTypes.Systemset);
                            break;
                    }
                    break;
                case 2:
                case 3:
                    _overlayfilename = ParameterInfoHelper.DeviceFilename(DeviceTypes.Development);
                    break;
            }
        }
        #endregion

        #region public
        public ParameterInfoItem ParameterInfo(string parameterid)
        {
            if (_parameterinfoitems.ContainsKey(parameterid))
            {
                // A cached item counts only if it was stored under the current language. Otherwise
                // it is removed and loaded again below.
                if (_parameterinfoitems[parameterid].Language == Base.Model.Config.ConfigObject.Instance.Language)
                {
                    return _parameterinfoitems[parameterid];
                }
                _parameterinfoitems.Remove(parameterid);
            }

            // Checked after the cache, so an ID known to be missing returns null without touching
            // the files.
            if (_notfounditems.Contains(parameterid))
            {
                return null;
            }

            var parameterinfoitem = ParameterInfoHelper.ParameterInfo(_devicefilename, parameterid, _devicetypeid, _configid, _overlaynumber);
            if (parameterinfoitem == null && !string.IsNullOrEmpty(_overlayfilename))
            {
                // The overlay file is searched only when the device file has no entry for this ID.
                parameterinfoitem = ParameterInfoHelper.ParameterInfo(_overlayfilename, parameterid, _devicetypeid, _configid, _overlaynumber);
            }
            if (parameterinfoitem != null)
            {
                if (parameterinfoitem.Language != Base.Model.Config.ConfigObject.Instance.Language)
                {
                    // The item is stamped with the current language, so the cache check above
                    // matches it on the next call.
                    parameterinfoitem.Language = Base.Model.Config.ConfigObject.Instance.Language;
                }
                // Add cannot hit a duplicate key here: the ID was either absent or removed above.
                _parameterinfoitems.Add(parameterid, parameterinfoitem);
                return parameterinfoitem;
            }
            _notfounditems.Add(parameterid);
            return null;
        }
        #endregion
    }
}
