/*
 * Holds the identity of a connected radio, its model type and its hardware and firmware versions,
 * as a bindable MvvmCross object. Setters raise PropertyChanged only when the value really
 * changes. The model-family flags are worked out from the stored type on every read, and Clear
 * resets all values through the setters.
 */
using Commander.Core.Radio.Helpers.Constants;
using MvvmCross.ViewModels;
using System;

namespace Commander.Core.Radio.Helpers.Device
{
    public class RadioDeviceObject : MvxNotifyPropertyChanged
    {
        private RadioDeviceTypes _type;
        public RadioDeviceTypes Type 
        {
            get 
            { 
                return this._type; 
            }
            set 
            {
                if (this._type != value)
                {
                    this._type = value;
                    this.RaisePropertyChanged(() => this.Type);
                }
            }
        }

        /// <summary>
        /// True only for the RC1740HP and RC1780HP RC232 models; RC1190HP-RC232 and RC2500HP-RC232
        /// fall under DeviceIs2500 instead.
        /// </summary>
        public bool DeviceIsRC232
        {
            get
            {
                switch(this._type)
                {
                    case RadioDeviceTypes.DEVICE_RC1740HP_RC232: 
                    case RadioDeviceTypes.DEVICE_RC1780HP_RC232: 
                        return true;
                    default: 
                        return false;
                }
            }
        }

        /// <summary>
        /// True for the three TM models; DEVICE_NONE and every RC232 model give false.
        /// </summary>
        public bool DeviceIsTM
        {
            get
            {
                switch (this._type)
                {
                    case RadioDeviceTypes.DEVICE_RC1190HP_TM:
                    case RadioDeviceTypes.DEVICE_RC1740HP_TM:
                    case RadioDeviceTypes.DEVICE_RC1780HP_TM:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Groups RC1190HP-RC232 with RC2500HP-RC232; each known type sets exactly one of the three
        /// flags, and DEVICE_NONE sets none.
        /// </summary>
        public bool DeviceIs2500
        {
            get
            {
                switch(this._type)
                {
                    case RadioDeviceTypes.DEVICE_RC1190HP_RC232:
                    case RadioDeviceTypes.DEVICE_RC2500HP_RC232: 
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// 0 is both the starting value and the value Clear restores.
        /// </summary>
        private double _hardware = 0;

        public double Hardware 
        {
            get
            {
                return this._hardware;
            }
            set
            {
                if (this._hardware != value)
                {
                    this._hardware = value;
                    this.RaisePropertyChanged(() => this.Hardware);
                }
            }
        }

        private double _firmware = 0;

        public double Firmware
        {
            get
            {
                return this._firmware;
            }
            set
            {
                if (this._firmware != value)
                {
                    this._firmware = value;
                    this.RaisePropertyChanged(() => this.Firmware);
                }
            }
        }

        /// <summary>
        /// Goes through the setters, so listeners hear only about values that actually change; an
        /// object that is already clear raises nothing.
        /// </summary>
        public void Clear()
        {
            this.Type = RadioDeviceTypes.DEVICE_NONE;
            this.Hardware = 0;
            this.Firmware = 0;
        }
    }
}
