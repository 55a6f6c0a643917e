/*
 * Defines the event payloads for incoming data, found triggers and changes in interface lines. New
 * data is stripped of the bytes listed in melvatoFilter while the raw buffer is kept alongside.
 */
using Melvato.Core.Common.Helpers.CustomEncoding;
using System;
using System.Linq;

namespace Melvato.Core.Connection
{
    public abstract class DataEventArgs : EventArgs
    {
        public byte[] data;
        public byte[] unfiltered_data;
        public EventType eventType = EventType.newData;
        protected byte[] melvatoFilter = new byte[] { 17, 19 };
        public DataEventArgs()
        {
            data = null;
        }

    }

    public class NewDataEventArgs : DataEventArgs
    {
        public NewDataEventArgs(byte[] buffer)
        {
            unfiltered_data = buffer;
            // Example: {65, 17, 66} gives data {65, 66}, while unfiltered_data keeps all three; a
            // null buffer throws from Array.FindAll.
            data = Array.FindAll(buffer, x =>
            {
                if (melvatoFilter.Contains(x))
                {
                    return false;
                }
                return true;
            });
            eventType = EventType.newData;
        }
    }

    public class TriggerDataEventArgs : DataEventArgs
    {
        public byte[] trigger;
        /// <summary>
        /// Stores the buffer unfiltered and leaves unfiltered_data and trigger null.
        /// </summary>
        public TriggerDataEventArgs(byte[] buffer)
        {
            data = buffer;
            eventType = EventType.foundTrigger;
        }

        public TriggerDataEventArgs(byte[] buffer, byte[] foundTrigger)
        {
            data = buffer;
            eventType = EventType.foundTrigger;
            trigger = foundTrigger;
        }

        /// <summary>
        /// Needs the two-argument constructor, since trigger is null otherwise.
        /// </summary>
        public String TriggerString()
        {
            return CustomEncoding.melvatoEncoding.GetString(trigger, 0, trigger.Length);
        }

    }


    /// <summary>
    /// Defaults: every flag false and datasource serial.
    /// </summary>
    public class InterfaceEventArgs : EventArgs
    {
        public bool CtsHolding = false;
        public bool DsrHolding = false;
        public bool CarrierDetectHolding = false;
        public bool Break = false;
        public bool Ring = false;
        public SUB9 changed = SUB9.None;
        public DataSource datasource = DataSource.serial;
    }


}
