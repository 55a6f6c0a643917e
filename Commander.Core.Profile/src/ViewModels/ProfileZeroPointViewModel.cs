/*
 * Edits the profile's height correction (HCorr) through three linked values: the zero point, an
 * input position and a radar position. The zero point equals input plus radar when heights are
 * given as distance to ground, and input minus radar otherwise. Editing the zero point recomputes
 * the radar position, while editing either position recomputes the zero point. Values are stored
 * in the base unit; in the MDS session the properties convert them to and from the profile's
 * distance unit. Accept writes the zero point to HCorr, and Back closes without writing it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;

using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Unit;

using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.ViewModels;

using Commander.Core.Profile.Models;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Converters;

namespace Commander.Core.Profile.ViewModels
{
	public class ProfileZeroPointViewModel : ViewModelBase, IMvxViewModel<ProfileModel>
	{
		/// <summary>
		/// The backing fields hold base-unit values and start as NaN until Initialize sets them.
		/// </summary>
		private double _zeropoint = double.NaN;
		private double _zposradar = double.NaN;
		private double _zposinput = double.NaN;
		internal ProfileDistanceValueConverter distanceconverter = new ProfileDistanceValueConverter();

		public double ZeroPoint
		{
			get
			{
				// In the MDS web portal the value is shown in the profile distance unit and rounded
				// to that unit's decimal places, away from zero.
				if(Config.ProgramSession == ProgramSession.MDS)
					return Math.Round(((UnitList)UnitDistanceList.Instance).ValueFromBaseAsFloat(_zeropoint, _profile.UnitDistance), DecimalPlaces, MidpointRounding.AwayFromZero);
				else
					return _zeropoint;
			}
			set
			{
				// A NaN input is rejected, and the change notification makes the view show the
				// stored value again.
				if(double.IsNaN(value))
				{
					RaisePropertyChanged(() => ZeroPoint);
					return;
				}

				if(Config.ProgramSession == ProgramSession.MDS)
					value = ((UnitList)UnitDistanceList.Instance).ValueToBaseAsFloat(value, _profile.UnitDistance);
				else
				{
					// Outside MDS, the value goes through the distance converter to text and back,
					// so it is stored exactly as the converter would format and parse it.
					var d = (string)distanceconverter.Convert(value, null, null, null);
					value = (double)distanceconverter.ConvertBack(d, null, null, null);
				}

				// The dependent value is recomputed only on a real change, and every property is
				// then raised because the linked values change together.
				if(_zeropoint != value)
				{
					_zeropoint = value;
					CalculateZPos();
					RaiseAllPropertiesChanged();
				}
			}
		}

		public double ZPosRadar
		{
			get
			{
				if(Config.ProgramSession == ProgramSession.MDS)
					return Math.Round(((UnitList)UnitDistanceList.Instance).ValueFromBaseAsFloat(_zposradar, _profile.UnitDistance), DecimalPlaces, MidpointRounding.AwayFromZero);
				else
					return _zposradar;
			}
			set
			{
				if(double.IsNaN(value))
				{
					RaisePropertyChanged(() => ZPosRadar);
					return;
				}

				if(Config.ProgramSession == ProgramSession.MDS)
					value = ((UnitList)UnitDistanceList.Instance).ValueToBaseAsFloat(value, _profile.UnitDistance);
				else
				{
					var d = (string)distanceconverter.Convert(value, null, null, null);
					value = (double)distanceconverter.ConvertBack(d, null, null, null);
				}

				if(_zposradar != value)
				{
					_zposradar = value;
					CalulateZeroPoint();
					RaiseAllPropertiesChanged();
				}
			}
		}

		public double ZPosInput
		{
			get
			{
				if(Config.ProgramSession == ProgramSession.MDS)
					return Math.Round(((UnitList)UnitDistanceList.Instance).ValueFromBaseAsFloat(_zposinput, _profile.UnitDistance), DecimalPlaces, MidpointRounding.AwayFromZero);
				else
					return _zposinput;
			}
			set
			{
				if(double.IsNaN(value))
				{
					RaisePropertyChanged(() => ZPosInput);
					return;
				}

				if(Config.ProgramSession == ProgramSession.MDS)
					value = ((UnitList)UnitDistanceList.Instance).ValueToBaseAsFloat(value, _profile.UnitDistance);
				else
				{
					var d = (string)distanceconverter.Convert(value, null, null, null);
					value = (double)distanceconverter.ConvertBack(d, null, null, null);
				}

				if(_zposinput != value)
				{
					_zposinput = value;
					CalulateZeroPoint();
					RaiseAllPropertiesChanged();
				}
			}
		}

		public ProfileModel Profile { get { return _profile; } }


		/// <summary>
		/// Reads the decimal places of the profile's distance unit, so _profile must already be set
		/// by Prepare.
		/// </summary>
		private int DecimalPlaces { get { return ((UnitList)UnitDistanceList.Instance).UnitDictionary[_profile.UnitDistance].DecimalPlaces; } }
		
		public ProfileZeroPointViewModel(IMvxNavigationService navigationservice) : base(navigationservice) {}

		private ProfileModel _profile;

		public void Prepare(ProfileModel profile)
		{
			_profile = profile;
		}

		/// <summary>
		/// Starts from HCorr as the zero point. When discharge items exist, the last sorted item's
		/// ZPos is tried as the input first. If the resulting radar value is 0, the first item's
		/// ZPos is used instead. For example, with HCorr 2.0 and a last ZPos of 2.0 in the
		/// non-ground mode, the radar value is 0, so the first item's ZPos, say 0.5, gives a radar
		/// value of -1.5.
		/// </summary>
		public override async Task Initialize()
		{
			await base.Initialize();

			_zposinput = 0;
			_zposradar = 0;
			_zeropoint = _profile.HCorr;

			if(_profile.DischargeList.DischargeItems.Count > 0)
			{
				_zposinput = _profile.DischargeList.SortedDischargeItems.Last().ZPos;
				CalculateZPos();

				// The check goes through the ZPosRadar getter, so in MDS the rounded display value
				// is the one compared with 0.
				if(ValueHelper.DoubleEqual(ZPosRadar, 0))
				{
					_zposinput = _profile.DischargeList.SortedDischargeItems.First().ZPos;
					CalculateZPos();
				}
			}
			else
				CalculateZPos();
		}

		public IMvxCommand AcceptCommand
		{
			get { return new MvxCommand(() => Accept()); }
		}

		private void Accept()
		{
			// The unrounded base-unit zero point is stored, not the rounded value the view
			// displays.
			_profile.HCorr = _zeropoint;
			NavigationService.Close(this);
		}

		public MvxCommand BackCommand
		{
			get { return new MvxCommand(() => NavigationService.Close(this)); }
		}

		private void CalulateZeroPoint()
		{
			// Worked example: distance to ground, input 0.5, radar 1.2 gives a zero point of 1.7;
			// in the other mode, input 3.0 and radar 1.0 give 2.0.
			if(_profile.HeightInput == ProfileInputTypes.DistanceToGround)
				_zeropoint = _zposinput + _zposradar;
			else
				_zeropoint = _zposinput - _zposradar;
		}

		private void CalculateZPos()
		{
			// This is the inverse of CalulateZeroPoint. With distance to ground, a zero point of
			// 2.0 and an input of 0.5 give radar 1.5; in the other mode, an input of 3.0 gives
			// radar 1.0.
			if(_profile.HeightInput == ProfileInputTypes.DistanceToGround)
				_zposradar = -(_zposinput - _zeropoint);
			else
				_zposradar = _zposinput - _zeropoint;
		}
	}
}
