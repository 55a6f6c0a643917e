/*
 * Holds one water level of a profile's discharge list and derives the flow geometry, roughness,
 * velocities and k-factor for that level. The owning ProfileModel picks a geometry family: the
 * UpdatePoint*, UpdateShape* and UpdateForm* methods build the wetted polygons, radar edges,
 * perimeter and roughness for point, shape and form profiles. UpdateHydraulicRadius,
 * UpdateVelocities and UpdateKFactor then use those results through shared fields. Each step reads
 * what an earlier one wrote: roughness and hydraulic radius read the perimeter, the mean velocity
 * reads both, the section velocity reads the mean, and the point velocity reads the section
 * velocity. The ZPos, Active, KFactor and KFactorType setters mark the profile modified and start
 * its recalculation; Active does so only while the profile is not loading. OpenItemXml and
 * CopyFrom write fields directly, without those side effects.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Commander.Core.Base.Model.Config;
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.Helper;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Discharge;
using Commander.Core.Profile.Helper.Equations;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using Commander.Core.Base.Converters;

namespace Commander.Core.Profile.Models.Items
{
	/// <summary>
	/// Notifies bound views through MvvmCross. Many setters re-raise their property even when they
	/// refuse a value, so the view reads back the unchanged one.
	/// </summary>
	public class DischargeItem : MvxNotifyPropertyChanged
	{
		#region Variablen

		/// <summary>
		/// These converters are used only to round values. A number is formatted to its display
		/// string and parsed back, so the stored value equals what is shown and equality checks
		/// work at display precision.
		/// </summary>
		private readonly ProfileHeightValueConverter heightconverter = new ProfileHeightValueConverter();
		private readonly KFactorValueConverter kfactorconverter = new KFactorValueConverter();
		private readonly AreaValueConverter areaconverter = new AreaValueConverter();

		/// <summary>
		/// _itemmode is used as a flag set; its Automatic, Manual and Profile bits are tested and
		/// combined throughout the setters below.
		/// </summary>
		internal DischargeItemTypes _itemtype;
		internal DischargeItemModes _itemmode;
		private bool _active = true;
		/// <summary>
		/// _zpos is NaN until a height is assigned. Clear sets it back to NaN.
		/// </summary>
		internal double _zpos = Double.NaN;
		/// <summary>
		/// Two k-factors are kept side by side: the calculated model value and the edited value.
		/// _kfactortype selects which one KFactor returns, and while the type is Model,
		/// KFactorModel copies each new model value into the edited one.
		/// </summary>
		private double _kfactormodel = Double.NaN;
		private KFactorTypes _kfactortype;
		private double _kfactoredit = Double.NaN;
		private bool _extrapolation;
		private readonly ObservableCollection<DischargeAreaItem> _dischargeareas;
		private double _area;
		private double _perimeter;
		private double _roughness;
		private double _hydraulicradius;
		private double _radarypos = Double.NaN;
		private double _radarleft;
		private double _radarright;
		/// <summary>
		/// While this is NaN, RadarArea falls back to _area for a single polygon. UpdateShapeAreas
		/// fills it with the summed radar area; the point and form updates reset it to NaN.
		/// </summary>
		private double _radararea = Double.NaN;
		private double _widthleft = Double.NaN;
		private double _widthright = Double.NaN;
		private double _velocitymean;
		private double _velocitysection;
		private double _velocitypoint;
		/// <summary>
		/// Owning profile. Nearly every getter and setter reads its modes and lists, so it must be
		/// set before any property is used.
		/// </summary>
		private readonly ProfileModel _profile;

		#endregion Variablen

		#region Eigenschaften

		public DischargeItemTypes ItemType
		{
			get
			{
				return _itemtype;
			}
			set
			{
				if(_itemtype != value)
				{
					_itemtype = value;
					RaisePropertyChanged(() => ItemType);
				}
			}
		}

		public DischargeItemModes ItemMode
		{
			get
			{
				return _itemmode;
			}
			// Raises a notification only on change. Some code below writes _itemmode directly,
			// which skips this notification.
			set
			{
				if(_itemmode != value)
				{
					_itemmode = value;
					RaisePropertyChanged(() => ItemMode);
				}
			}
		}

		/// <summary>
		/// Index counted from the far end in two cases. In mouse-move mode with five displayed
		/// items, the item at position 1 reports 5 - 1 - 1 = 3. Otherwise the position in
		/// DischargeItems is used, reversed the same way when heights are entered as distance to
		/// ground. An item not in the list gives IndexOf -1, so the result is Count when reversed
		/// and -1 when not.
		/// </summary>
		public int ItemIndex
		{
			get
			{
				if (_profile.DischargeLinesMode == DischargeLinesModes.MouseMove)
				{
					return _profile.DischargeList.DisplayedDischargeItems.Count - 1 - _profile.DischargeList.DisplayedDischargeItems.IndexOf(this);
				}
				int index = _profile.DischargeList.DischargeItems.IndexOf(this);
				if (_profile.HeightInput == ProfileInputTypes.DistanceToGround)
				{
					return (_profile.DischargeList.DischargeItems.Count - 1 - index);
				}
				return index;
			}
		}

		public bool Active
		{
			get
			{
				// In mouse-move mode on a point profile the stored flag is ignored. The item
				// counts as active exactly when it carries the Manual or Automatic flag.
				if (_profile.DischargeLinesMode == DischargeLinesModes.MouseMove && _profile.ProfileMode == ProfileModes.Points)
				{
					if (_itemmode.HasFlag(DischargeItemModes.Manual) || _itemmode.HasFlag(DischargeItemModes.Automatic))
					{
						return true;
					}
					return false;
				}
				return _active;
			}
			set
			{
				if (_active != value)
				{
					_active = value;
					_profile.Modified = true;
					// While the profile is loading, only the field and the Modified flag change.
					// No mode toggle, notification or recalculation happens.
					if (_profile.Loading == false)
					{
						// Only two exact mode values are handled. Toggling a purely automatic item
						// adds Manual, and toggling an Automatic|Manual item removes Manual again.
						// Any other mode, for example one that includes Profile, is left as it is.
						switch (_itemmode)
						{
							case DischargeItemModes.Automatic:
								ItemMode = ItemMode | DischargeItemModes.Manual;
								_profile.DischargeList.RaisePropertyChanged(() => _profile.DischargeList.DisplayedDischargeItems);
								break;
							case DischargeItemModes.Automatic | DischargeItemModes.Manual:
								ItemMode = ItemMode & ~(DischargeItemModes.Manual);
								_profile.DischargeList.RaisePropertyChanged(() => _profile.DischargeList.DisplayedDischargeItems);
								break;
						}
						RaisePropertyChanged(() => Active);
						DischargeHelper.UpdateKFactors(_profile);
						_profile.UpdateDischarges();
					}
				}
			}
		}

		public double ZPos
		{
			get
			{
				return _zpos;
			}
			set
			{
				// A NaN input is refused. Re-raising ZPos makes a bound editor read back the
				// unchanged height, and every rejection path below does the same.
				if (double.IsNaN(value))
				{
					RaisePropertyChanged(() => ZPos);
					return;
				}
				// Rounds to display precision. valueview then also serves as the key for finding
				// another item at the same displayed height.
				string valueview = (string)heightconverter.Convert(value, null, _profile, null);
				value = (double)heightconverter.ConvertBack(valueview, null, _profile, null);
				if (_zpos != value)
				{
					// An empty list is refused, because the range checks below index its first and
					// last items.
					if (_profile.DischargeList.DischargeItems.Count < 1)
					{
						RaisePropertyChanged(() => ZPos);
						return;
					}
					// Point, shape, form and untyped items share the validation below. AreaRed
					// items only check for duplicates, and any other type is refused.
					switch ((int)_itemtype)
					{
						case (int)DischargeItemTypes.Point:
						case (int)DischargeItemTypes.Shape:
						case (int)DischargeItemTypes.Form:
						case (int)DischargeItemTypes.None:
							// Items with neither Manual nor Automatic set skip every check and
							// take the new height directly.
							if (_itemmode.HasFlag(DischargeItemModes.Manual) || _itemmode.HasFlag(DischargeItemModes.Automatic))
							{
								if (_profile.DischargeLinesMode == DischargeLinesModes.MouseMove)
								{
									// In mouse-move mode the height is first replaced by the
									// result of DischargeHelper.UpdateMouseMoveMinMax, which
									// receives this item and the old height. The result is rounded
									// again.
									_profile.DischargeList.MouseMoveShift = true;
									value = DischargeHelper.UpdateMouseMoveMinMax(_profile, this, value, _zpos);
									valueview = (string)heightconverter.Convert(value, null, _profile, null);
									value = (double)heightconverter.ConvertBack(valueview, null, _profile, null);
								}
								// Searches for an item already shown at the same height. In
								// mouse-move mode such a match takes over instead of this item
								// moving. Unless the match is the first or last displayed item, it
								// gains Automatic (profile items) or Manual (others), and this
								// item loses its Manual and Automatic flags as the branches
								// specify. The match is then selected and the calculations rerun.
								foreach (DischargeItem di in _profile.DischargeList.DischargeItems)
								{
									if (((string)heightconverter.Convert(di.ZPos, null, _profile, null)).Equals(valueview))
									{
										if (_profile.DischargeLinesMode == DischargeLinesModes.MouseMove)
										{
											if (di != _profile.DischargeList.DisplayedDischargeItems.First() && di != _profile.DischargeList.DisplayedDischargeItems.Last())
											{
												if (di.ItemMode.HasFlag(DischargeItemModes.Profile))
												{
													if (!di.ItemMode.HasFlag(DischargeItemModes.Automatic))
													{
														di.ItemMode = di.ItemMode | DischargeItemModes.Automatic;
														ItemMode = ItemMode & ~(DischargeItemModes.Manual);
														ItemMode = ItemMode & ~(DischargeItemModes.Automatic);
													}
												}
												else
												{
													if (!di.ItemMode.HasFlag(DischargeItemModes.Manual))
													{
														ItemMode = ItemMode & ~(DischargeItemModes.Manual);
														ItemMode = ItemMode & ~(DischargeItemModes.Automatic);
													}
													di.ItemMode = di.ItemMode | DischargeItemModes.Manual;
												}
											}
											_profile.DischargeList.SelectedItem = di;
											RaisePropertyChanged(() => ZPos);
											_profile.UpdateCalculations();
											return;
										}
										// Outside mouse-move mode, a profile or manual item at
										// that height blocks the move. A purely automatic item at
										// that height does not.
										if (di.ItemMode.HasFlag(DischargeItemModes.Profile) || di.ItemMode.HasFlag(DischargeItemModes.Manual))
										{
											RaisePropertyChanged(() => ZPos);
											return;
										}
									}
								}
								// The range checks depend on the height input. Outside mouse-move
								// mode the value must lie between the first and last items'
								// heights, which serve as the bounds. For example, with items at
								// 0.2 and 1.8, a value of 2.0 is refused.
								switch (_profile.HeightInput)
								{
									case ProfileInputTypes.Height:
									case ProfileInputTypes.Sealevel:
										// In mouse-move mode a bound applies only while the
										// matching MouseMoveMin or MouseMoveMax is infinite. The
										// value may then not go below the radar bottom, nor above
										// the radar top (when set) or the last item's height.
										// Rejections here also redraw the plots.
										if (_profile.DischargeLinesMode == DischargeLinesModes.MouseMove)
										{
											if (double.IsInfinity(_profile.DischargeList.MouseMoveMin) && value < _profile.RadarBottom)
											{
												RaisePropertyChanged(() => ZPos);
												_profile.UpdatePlots();
												return;
											}
											if (double.IsInfinity(_profile.DischargeList.MouseMoveMax))
											{
												if (!double.IsNaN(_profile.RadarTop) && value > _profile.RadarTop)
												{
													RaisePropertyChanged(() => ZPos);
													_profile.UpdatePlots();
													return;
												}
												if (value > _profile.DischargeList.DischargeItems[_profile.DischargeList.DischargeItems.Count - 1].ZPos)
												{
													RaisePropertyChanged(() => ZPos);
													_profile.UpdatePlots();
													return;
												}
											}
										}
										else
										{
											if (value < _profile.DischargeList.DischargeItems[0].ZPos)
											{
												RaisePropertyChanged(() => ZPos);
												return;
											}
											if (value > _profile.DischargeList.DischargeItems[_profile.DischargeList.DischargeItems.Count - 1].ZPos)
											{
												RaisePropertyChanged(() => ZPos);
												return;
											}
										}
										break;
									case ProfileInputTypes.DistanceToGround:
										// With distance to ground the mouse-move comparisons are
										// mirrored. Without a finite minimum, values above the
										// radar bottom are refused; without a finite maximum,
										// values below the first item's height are refused.
										if (_profile.DischargeLinesMode == DischargeLinesModes.MouseMove)
										{
											if (double.IsInfinity(_profile.DischargeList.MouseMoveMin) && value > _profile.RadarBottom)
											{
												RaisePropertyChanged(() => ZPos);
												_profile.UpdatePlots();
												return;
											}
											if (double.IsInfinity(_profile.DischargeList.MouseMoveMax) && value < _profile.DischargeList.DischargeItems[0].ZPos)
											{
												RaisePropertyChanged(() => ZPos);
												_profile.UpdatePlots();
												return;
											}
										}
										else
										{
											if (value < _profile.DischargeList.DischargeItems[0].ZPos)
											{
												RaisePropertyChanged(() => ZPos);
												return;
											}
											if (value > _profile.DischargeList.DischargeItems[_profile.DischargeList.DischargeItems.Count - 1].ZPos)
											{
												RaisePropertyChanged(() => ZPos);
												return;
											}
										}
										break;
									// Any other height input refuses the change.
									default:
										RaisePropertyChanged(() => ZPos);
										return;
								}
								// A moved point or shape item that was automatic only becomes
								// manual, and the list's AllItemsDistributed flag is cleared. The
								// field is written directly, so no ItemMode notification is
								// raised.
								if (_itemmode.HasFlag(DischargeItemModes.Automatic) && !_itemmode.HasFlag(DischargeItemModes.Manual))
								{
									if (_itemtype == DischargeItemTypes.Point || _itemtype == DischargeItemTypes.Shape)
									{
										_itemmode = _itemmode & ~(DischargeItemModes.Automatic);
										_itemmode = _itemmode | DischargeItemModes.Manual;
										_profile.DischargeList.AllItemsDistributed = false;
									}
								}
							}
							_zpos = value;
							break;
						// AreaRed items skip the range checks and mode changes. They are refused
						// only when another item already shows the same height.
						case (int)DischargeItemTypes.AreaRed:
							foreach (DischargeItem di in _profile.DischargeList.DischargeItems)
							{
								if (((string)heightconverter.Convert(di.ZPos, null, _profile, null)).Equals(valueview))
								{
									RaisePropertyChanged(() => ZPos);
									return;
								}
							}
							_zpos = value;
							break;
						default:
							RaisePropertyChanged(() => ZPos);
							return;
					}
					// After an accepted change the list is re-sorted using the new height, then
					// the notification and the profile recalculation follow.
					_profile.Modified = true;
					_profile.DischargeList.SortDischargeItems(_zpos);
					RaisePropertyChanged(() => ZPos);
					_profile.UpdateCalculations();
				}
			}
		}

		internal double KFactorModel
		{
			get
			{
				return _kfactormodel;
			}
			set
			{
				// Stores the rounded value. While the type is Model the edited value follows it,
				// so switching to Edit starts from the current model value.
				string valueview = (string)kfactorconverter.Convert(value, null, null, null);
				_kfactormodel = (double)kfactorconverter.ConvertBack(valueview, null, null, null);
				if(_kfactortype == KFactorTypes.Model)
				{
					_kfactoredit = _kfactormodel;
				}
			}
		}

		/// <summary>
		/// Write-only helper used when reading a file. It rounds like KFactorModel and ignores NaN,
		/// which leaves the previous edited value in place.
		/// </summary>
		private double KFactorEdit
		{
			set
			{
				if (!double.IsNaN(value))
				{
					string valueview = (string)kfactorconverter.Convert(value, null, null, null);
					_kfactoredit = (double)kfactorconverter.ConvertBack(valueview, null, null, null);
				}
			}
		}

		public double KFactor
		{
			get
			{
				// Every type other than Model returns the edited value.
				switch(_kfactortype)
				{
					case KFactorTypes.Model:
						return _kfactormodel;
					case KFactorTypes.Edit:
						return _kfactoredit;
					default:
						return _kfactoredit;
				}
			}
			set
			{
				if (double.IsNaN(value))
				{
					RaisePropertyChanged(() => KFactor);
					return;
				}
				string valueview = (string)kfactorconverter.Convert(value, null, null, null);
				value = (double)kfactorconverter.ConvertBack(valueview, null, null, null);
				// Entering a value while the model value is shown stores it as the edited value
				// and switches the type to Edit. The KFactorType setter then handles notification
				// and recalculation. This path has no equality check, so even an identical value
				// switches to Edit.
				if (_kfactortype == KFactorTypes.Model)
				{
					_kfactoredit = value;
					KFactorType = KFactorTypes.Edit;
				}
				else
				{
					// In Edit mode a real change marks the profile modified and pins an automatic
					// item as manual. It then refreshes the calculation item, the discharges and
					// every reference item, in that order.
					if (_kfactoredit != value)
					{
						_kfactoredit = value;
						_profile.Modified = true;
						if (_itemmode.HasFlag(DischargeItemModes.Automatic))
						{
							ItemMode = ItemMode | DischargeItemModes.Manual;
							_profile.DischargeList.RaisePropertyChanged(() => _profile.DischargeList.DisplayedDischargeItems);
						}
						RaisePropertyChanged(() => KFactor);
						_profile.DischargeList.CalculationItem.UpdateCalculation();
						_profile.UpdateDischarges();
						foreach (ReferenceItem ri in _profile.ReferenceList.ReferenceItems)
						{
							ri.UpdateReference();
						}
					}
				}
			}
		}

		public KFactorTypes KFactorType
		{
			get
			{
				return _kfactortype;
			}
			set
			{
				if (_kfactortype != value)
				{
					_kfactortype = value;
					_profile.Modified = true;
					// Changing the k-factor source also pins an automatic item as manual. KFactor,
					// KFactorIsAuto and Extrapolation all depend on the type, so each gets its own
					// notification.
					if (_itemmode.HasFlag(DischargeItemModes.Automatic))
					{
						ItemMode = ItemMode | DischargeItemModes.Manual;
						_profile.DischargeList.RaisePropertyChanged(() => _profile.DischargeList.DisplayedDischargeItems);
					}
					RaisePropertyChanged(() => KFactorType);
					RaisePropertyChanged(() => KFactor);
					RaisePropertyChanged(() => KFactorIsAuto);
					RaisePropertyChanged(() => Extrapolation);
					_profile.DischargeList.CalculationItem.UpdateCalculation();
					_profile.UpdatePlots(true);
					_profile.DischargeList.RaisePropertyChanged(() => _profile.DischargeList.AllKFactorsCalculated);
					foreach (ReferenceItem ri in _profile.ReferenceList.ReferenceItems)
					{
						ri.UpdateReference();
					}
				}
			}
		}

		/// <summary>
		/// True for every type except Edit, so any type that is neither Model nor Edit also counts
		/// as automatic. Setting false selects Edit; setting true selects Model.
		/// </summary>
		public bool KFactorIsAuto
		{
			get
			{
				return (_kfactortype != KFactorTypes.Edit);
			}
			set
			{
				if(value)
				{
					KFactorType = KFactorTypes.Model;
				}
				else
				{
					KFactorType = KFactorTypes.Edit;
				}
			}
		}

		/// <summary>
		/// This getter has side effects. When it finds the item out of range, it sets Active to
		/// false through the setter, which can change the mode and start a recalculation. In
		/// area-red mode every item is enabled.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				if(_profile.AreaRedMode)
				{
					return true;
				}
				// A ZInversionMult of -1 reverses the comparison. With a multiplier of 1, height 2
				// and radar bottom 3 give 2 < 3, so the item is disabled; with -1 the test becomes
				// -2 < -3, which is false.
				if(_zpos * _profile.ZInversionMult < _profile.RadarBottom * _profile.ZInversionMult)
				{
					if(_active)
					{
						Active = false;
					}
					return false;
				}
				// The last profile item also limits the height when it is a circle or circle
				// segment. An item above that circle's RadarTop at this item's RadarYPos is
				// disabled.
				if(_profile.ProfileList.ProfileItems.Count > 0)
				{
					switch(_profile.ProfileList.ProfileItems[_profile.ProfileList.ProfileItems.Count - 1].ItemType)
					{
						case ProfileItemTypes.Circle:
						case ProfileItemTypes.CircleSegment:
							if(((ProfileItemCircle)_profile.ProfileList.ProfileItems[_profile.ProfileList.ProfileItems.Count - 1]).RadarTop(RadarYPos) < _zpos)
							{
								if(_active)
								{
									Active = false;
								}
								return false;
							}
							break;
					}
				}
				return true;
			}
		}

		public bool Extrapolation
		{
			get
			{
				return _extrapolation;
			}
			set
			{
				// Only a Model k-factor can be flagged as extrapolated. Under Edit the flag is
				// forced to false without notification; any other type ignores the call.
				switch (_kfactortype)
				{
					case KFactorTypes.Model:
						if(_extrapolation != value)
						{
							_extrapolation = value;
							RaisePropertyChanged(() => Extrapolation);
						}
						break;
					case KFactorTypes.Edit:
						_extrapolation = false;
						break;
				}
			}
		}

		/// <summary>
		/// Wetted polygons built by the area updates. The collection reference never changes; its
		/// contents are replaced on each update.
		/// </summary>
		public ObservableCollection<DischargeAreaItem> DischargeAreas
		{
			get
			{
				return _dischargeareas;
			}
		}

		public double Area
		{
			get
			{
				return _area;
			}
			set
			{
				// Rounds through the area converter before comparing. In area-red mode a change
				// also marks the profile modified and redraws the plots.
				string valueview = (string)areaconverter.Convert(value, null, null, null);
				value = (double)areaconverter.ConvertBack(valueview, null, null, null);
				if (_area != value)
				{
					_area = value;
					if (_profile.AreaRedMode)
					{
						_profile.Modified = true;
						RaisePropertyChanged(() => Area);
						_profile.UpdatePlots();
					}
					else
					{
						RaisePropertyChanged(() => Area);
					}
				}
			}
		}

		public double Perimeter
		{
			get
			{
				return _perimeter;
			}
			set
			{
				if (_perimeter != value)
				{
					_perimeter = value;
					RaisePropertyChanged(() => Perimeter);
				}
			}
		}

		public double Roughness
		{
			get
			{
				return _roughness;
			}
			set
			{
				if (_roughness != value)
				{
					_roughness = value;
					RaisePropertyChanged(() => Roughness);
				}
			}
		}

		public double HydraulicRadius
		{
			get
			{
				return _hydraulicradius;
			}
			set
			{
				if (_hydraulicradius != value)
				{
					_hydraulicradius = value;
					RaisePropertyChanged(() => HydraulicRadius);
				}
			}
		}

		public double RadarYPos
		{
			get
			{
				return _radarypos;
			}
			// Stored without a notification or an equality check.
			set
			{
				_radarypos = value;
			}
		}

		public double RadarLeft
		{
			get
			{
				return _radarleft;
			}
			set
			{
				if (_radarleft != value)
				{
					_radarleft = value;
					RaisePropertyChanged(() => RadarLeft);
				}
			}
		}

		public double RadarRight
		{
			get
			{
				return _radarright;
			}
			set
			{
				if (_radarright != value)
				{
					_radarright = value;
					RaisePropertyChanged(() => RadarRight);
				}
			}
		}

		/// <summary>
		/// NaN when either edge is NaN, as after a point radar update that found no matching
		/// polygon. The velocity calculations return 0 in that case.
		/// </summary>
		public double RadarWidth
		{
			get
			{
				return _radarright - _radarleft;
			}
		}

		/// <summary>
		/// Depth above the radar bottom. Math.Abs makes it independent of the height direction; it
		/// is NaN while _zpos is NaN.
		/// </summary>
		public double RadarHeight
		{
			get
			{
				return Math.Abs(_zpos - _profile.RadarBottom);
			}
		}

		public double RadarCenter
		{
			get
			{
				return (_radarright + _radarleft) / 2.0;
			}
		}

		/// <summary>
		/// With one polygon the stored radar area is used, falling back to the total area while it
		/// is NaN. With several, only polygons flagged by UpdatePointRadarDevice count; with none,
		/// the result is 0. For example, polygons of 1.2 and 0.8 with only the first flagged give
		/// 1.2.
		/// </summary>
		public double RadarArea
		{
			get
			{
				if (_dischargeareas.Count == 1)
				{
					if (!double.IsNaN(_radararea))
					{
						return _radararea;
					}
					return _area;
				}
				if (this._dischargeareas.Count > 1)
				{
					double area = 0.0;
					foreach (DischargeAreaItem daitem in _dischargeareas)
					{
						if (daitem.IsRadarArea)
						{
							area += daitem.Area;
						}
					}
					return area;
				}
				return 0.0;
			}
		}

		public double WidthLeft
		{
			get
			{
				return _widthleft;
			}
			set
			{
				if (_widthleft != value)
				{
					_widthleft = value;
					RaisePropertyChanged(() => WidthLeft);
				}
			}
		}

		public double WidthRight
		{
			get
			{
				return _widthright;
			}
			set
			{
				if (_widthright != value)
				{
					_widthright = value;
					RaisePropertyChanged(() => WidthRight);
				}
			}
		}

		public double VelocityMean
		{
			get
			{
				return _velocitymean;
			}
			set
			{
				if (_velocitymean != value)
				{
					_velocitymean = value;
					RaisePropertyChanged(() => VelocityMean);
				}
			}
		}

		public double VelocitySection
		{
			get
			{
				return _velocitysection;
			}
			set
			{
				if (_velocitysection != value)
				{
					_velocitysection = value;
					RaisePropertyChanged(() => VelocitySection);
				}
			}
		}

		public double VelocityPoint
		{
			get
			{
				return _velocitypoint;
			}
			set
			{
				if (_velocitypoint != value)
				{
					_velocitypoint = value;
					RaisePropertyChanged(() => VelocityPoint);
				}
			}
		}
		
		public ProfileModel Profile
		{
			get
			{
				return _profile;
			}
		}

		public ConfigObject Config
		{
			get
			{
				return ConfigObject.Instance;
			}
		}

		#endregion Eigenschaften

		#region Methoden

		/// <summary>
		/// The profile and the area list must be set before Clear, because Clear goes through
		/// setters that read both.
		/// </summary>
		public DischargeItem(ProfileModel profile)
		{
			_profile = profile;
			_itemtype = DischargeItemTypes.None;
			_itemmode = DischargeItemModes.None;
			_dischargeareas = new ObservableCollection<DischargeAreaItem>();
			Clear();
		}

		/// <summary>
		/// Resets geometry and results to defaults, with both k-factors at 1.0 and the type at
		/// Model. The mode, extrapolation flag, radar Y position and stored radar area keep their
		/// values. Results are assigned through setters, so changed values raise notifications.
		/// </summary>
		internal virtual void Clear()
		{
			ClearAreas();
			_itemtype = DischargeItemTypes.None;
			_zpos = Double.NaN;
			_active = true;
			_zpos = Double.NaN;
			_kfactormodel = 1.0;
			_kfactoredit = 1.0;
			_kfactortype = KFactorTypes.Model;
			Area = 0.0;
			Perimeter = 0.0;
			Roughness = 0.0;
			HydraulicRadius = 0.0;
			RadarLeft = 0.0;
			RadarRight = 0.0;
			WidthLeft = 0.0;
			WidthRight = 0.0;
			VelocityMean = 0.0;
			VelocitySection = 0.0;
			VelocityPoint = 0.0;
		}

		internal void ClearAreas()
		{
			_dischargeareas.Clear();
		}

		/// <summary>
		/// Splits the region below the water level _zpos into separate wetted polygons by walking
		/// the profile points in list order. Each polygon starts and ends on the level, using
		/// interpolated crossings where a segment passes through it.
		/// </summary>
		internal void UpdatePointAreas(ObservableCollection<ProfileItem> profileitems)
		{
			ClearAreas();
			ProfilePoint lastpppoint = null;
			DischargeAreaItem curdaitem = null;
			foreach (ProfileItem profileitem in profileitems)
			{
				// A point with the same Y and Z as the last accepted point is skipped as a
				// duplicate.
				bool newpoint = true;
				if (lastpppoint != null)
				{
					if (ValueHelper.DoubleEqual(lastpppoint.Y, profileitem.YPos))
					{
						if (ValueHelper.DoubleEqual(lastpppoint.Z, profileitem.ZPos))
						{
							newpoint = false;
						}
					}
				}
				if(newpoint)
				{
					// A point exactly on the level closes a polygon that already has two or more
					// points, adding itself, and starts a new empty one; the next submerged point
					// re-adds it as the start. Otherwise the polygon restarts with this point
					// alone.
					if (ValueHelper.DoubleEqual(_zpos, profileitem.ZPos))
					{
						if (curdaitem == null)
						{
							curdaitem = new DischargeAreaItem(_profile);
							curdaitem.AddPoint(profileitem.YPos, profileitem.ZPos);
						}
						else
						{
							if (curdaitem.Points.Count > 1)
							{
								curdaitem.AddPoint(profileitem.YPos, profileitem.ZPos);
								_dischargeareas.Add(curdaitem);
								curdaitem = new DischargeAreaItem(_profile);
							}
							else
							{
								curdaitem = new DischargeAreaItem(_profile);
								curdaitem.AddPoint(profileitem.YPos, profileitem.ZPos);
							}
						}
						lastpppoint = new ProfilePoint(profileitem.YPos, profileitem.ZPos);
					}
					else if ((_zpos * _profile.ZInversionMult).CompareTo(profileitem.ZPos * _profile.ZInversionMult) > 0)
					{
						if (lastpppoint != null)
						{
							if (curdaitem == null)
							{
								curdaitem = new DischargeAreaItem(_profile);
							}
							if (ValueHelper.DoubleEqual(_zpos, lastpppoint.Z))
							{
								curdaitem.AddPoint(lastpppoint.Y, lastpppoint.Z);
							}
							else if ((_zpos * _profile.ZInversionMult).CompareTo(lastpppoint.Z * _profile.ZInversionMult) < 0)
							{
								curdaitem.AddPoint(ProfileEquations.LinearInterpolationZ(lastpppoint, new ProfilePoint(profileitem.YPos, profileitem.ZPos), _zpos), _zpos);
							}
							curdaitem.AddPoint(profileitem.YPos, profileitem.ZPos);
							lastpppoint = new ProfilePoint(profileitem.YPos, profileitem.ZPos);
						}
					}
					else
					{
						// A dry point. An open polygon with two or more points is closed with the
						// crossing toward this point and kept. A single-point polygon is kept only
						// as the very first area, and only when the previous point lies above this
						// one.
						if (curdaitem != null)
						{
							if (curdaitem.Points.Count > 1)
							{
								curdaitem.AddPoint(ProfileEquations.LinearInterpolationZ(lastpppoint, new ProfilePoint(profileitem.YPos, profileitem.ZPos), _zpos), _zpos);
								_dischargeareas.Add(curdaitem);
							}
							else if (curdaitem.Points.Count == 1 && _dischargeareas.Count == 0)
							{
								if (lastpppoint.Z * _profile.ZInversionMult > profileitem.ZPos * _profile.ZInversionMult)
								{
									_dischargeareas.Add(curdaitem);
								}
							}
							curdaitem = null;
						}
						lastpppoint = new ProfilePoint(profileitem.YPos, profileitem.ZPos);
					}
				}
			}
			// The total is rebuilt as the sum of the polygon areas through the Area setter, which
			// rounds after each addition. _radararea becomes NaN, so RadarArea uses this total for
			// a single polygon and the flagged polygons otherwise.
			_area = 0.0;
			_radararea = Double.NaN;
			foreach(DischargeAreaItem daitem in _dischargeareas)
			{
				if(daitem.Points.Count > 0)
				{
					Area += daitem.Area;
				}
			}
		}

		/// <summary>
		/// Builds one outline for a stacked shape profile. Only items whose span contains the level
		/// add points, or an item whose bottom lies exactly on it. Circles, circle segments and
		/// trapezes give the side positions at the level through YLeftFunction and YRightFunction;
		/// rectangles use their top corners' Y.
		/// </summary>
		internal void UpdateShapeAreas(ObservableCollection<ProfileItem> profileitems)
		{
			DischargeAreaItem curdaitem = new DischargeAreaItem(_profile);
			_dischargeareas.Clear();
			_dischargeareas.Add(curdaitem);
			foreach (ProfileItem profileitem in profileitems)
			{
				// An item whose bottom is exactly at the level adds its bottom corners and ends
				// the walk. For items above the first, the left corner is inserted only when the
				// outline is empty or its Y exceeds the current first point's. The right corner is
				// added only when the outline has one point or its Y is below the current last
				// point's.
				if(ValueHelper.DoubleEqual(_zpos, profileitem.ZPos))
				{
					switch (profileitem.ItemType)
					{
						case ProfileItemTypes.Circle:
						case ProfileItemTypes.CircleSegment:
							if(profileitem.ItemIndex > 0)
							{
								if(curdaitem.Points.Count == 0 || profileitem.PointLeftBottom.Y > curdaitem.Points[0].Y)
								{
									curdaitem.InsertPoint(0, profileitem.PointLeftBottom);
								}
								if(curdaitem.Points.Count == 1 || profileitem.PointRightBottom.Y < curdaitem.Points[curdaitem.Points.Count - 1].Y)
								{
									curdaitem.AddPoint(profileitem.PointRightBottom);
								}
								break;
							}
							curdaitem.AddPoint(profileitem.PointLeftBottom);
							curdaitem.AddPoint(profileitem.PointRightBottom);
							break;
						case ProfileItemTypes.Rectangle:
							if (profileitem.ItemIndex > 0)
							{
								if (curdaitem.Points.Count == 0 || profileitem.PointLeftBottom.Y > curdaitem.Points[0].Y)
								{
									curdaitem.InsertPoint(0, profileitem.PointLeftBottom);
								}
								if (curdaitem.Points.Count == 1 || profileitem.PointRightBottom.Y < curdaitem.Points[curdaitem.Points.Count - 1].Y)
								{
									curdaitem.AddPoint(profileitem.PointRightBottom);
								}
								break;
							}
							curdaitem.AddPoint(profileitem.PointLeftBottom);
							curdaitem.AddPoint(profileitem.PointRightBottom);
							break;
						case ProfileItemTypes.Trapeze:
							if (profileitem.ItemIndex > 0)
							{
								if (curdaitem.Points.Count == 0 || profileitem.PointLeftBottom.Y > curdaitem.Points[0].Y)
								{
									curdaitem.InsertPoint(0, profileitem.PointLeftBottom);
								}
								if (curdaitem.Points.Count == 1 || profileitem.PointRightBottom.Y < curdaitem.Points[curdaitem.Points.Count - 1].Y)
								{
									curdaitem.AddPoint(profileitem.PointRightBottom);
								}
								break;
							}
							curdaitem.AddPoint(profileitem.PointLeftBottom);
							curdaitem.AddPoint(profileitem.PointRightBottom);
							break;
					}
					break;
				}
				else if (_zpos > profileitem.ZPos && _zpos <= profileitem.ZPos + profileitem.Height)
				{
					switch (profileitem.ItemType)
					{
						case ProfileItemTypes.Circle:
						case ProfileItemTypes.CircleSegment:
							curdaitem.AddPoint(((ProfileItemCircle)profileitem).YLeftFunction(_zpos), _zpos);
							curdaitem.AddPoint(profileitem.PointLeftBottom);
							curdaitem.AddPoint(profileitem.PointRightBottom);
							curdaitem.AddPoint(((ProfileItemCircle)profileitem).YRightFunction(_zpos), _zpos);
							break;
						case ProfileItemTypes.Rectangle:
							curdaitem.AddPoint(profileitem.PointLeftTop.Y, _zpos);
							curdaitem.AddPoint(profileitem.PointLeftBottom);
							curdaitem.AddPoint(profileitem.PointRightBottom);
							curdaitem.AddPoint(profileitem.PointRightTop.Y, _zpos);
							break;
						case ProfileItemTypes.Trapeze:
							curdaitem.AddPoint(((ProfileItemTrapeze)profileitem).YLeftFunction(_zpos), _zpos);
							curdaitem.AddPoint(profileitem.PointLeftBottom);
							curdaitem.AddPoint(profileitem.PointRightBottom);
							curdaitem.AddPoint(((ProfileItemTrapeze)profileitem).YRightFunction(_zpos), _zpos);
							break;
					}
				}
			}
			// Areas are summed over the profile's own item list, not the one passed in, up to and
			// including the first item whose top is not below the level. Area(_zpos, true) gives
			// the total and Area(_zpos) the radar part. The total goes through the rounding
			// setter; the radar part is stored unrounded.
			_area = 0.0;
			_radararea = 0.0;
			double totalarea = 0;
			foreach (ProfileItem profileitem in _profile.ProfileList.ProfileItems)
			{
				if (_zpos > profileitem.ZPos + profileitem.Height)
				{
					totalarea += profileitem.Area(_zpos, true);
					_radararea += profileitem.Area(_zpos);
				}
				else
				{
					totalarea += profileitem.Area(_zpos, true);
					_radararea += profileitem.Area(_zpos);
					break;
				}
			}
			Area = totalarea;
		}

		/// <summary>
		/// Builds one outline for a closed form profile. A level at an item's bottom gives only the
		/// bottom corners and area 0. A level inside the item gives the two crossings plus the
		/// bottom corners. Any other level gives the full outline, with side points for circles and
		/// ellipses, and upper and lower side points for ovoid, arch and horseshoe forms. Each item
		/// assigns Area, so the last one wins.
		/// </summary>
		internal void UpdateFormAreas(ObservableCollection<ProfileItem> profileitems)
		{
			_radararea = Double.NaN;
			DischargeAreaItem curdaitem = new DischargeAreaItem(_profile);
			_dischargeareas.Clear();
			_dischargeareas.Add(curdaitem);
			foreach (ProfileItem profileitem in profileitems)
			{
				switch (profileitem.ItemType)
				{
					case ProfileItemTypes.FormCircle:
					case ProfileItemTypes.FormEllipse:
						if (ValueHelper.DoubleEqual(_zpos, profileitem.ZPos))
						{
							curdaitem.AddPoint(profileitem.PointLeftBottom);
							curdaitem.AddPoint(profileitem.PointRightBottom);
							Area = 0.0;
						}
						else if (_zpos > profileitem.ZPos && _zpos <= profileitem.ZPos + profileitem.Height)
						{
							curdaitem.AddPoint(((ProfileItemFormCircle)profileitem).YLeftFunction(_zpos), _zpos);
							curdaitem.AddPoint(profileitem.PointLeftBottom);
							curdaitem.AddPoint(profileitem.PointRightBottom);
							curdaitem.AddPoint(((ProfileItemFormCircle)profileitem).YRightFunction(_zpos), _zpos);
							Area = profileitem.Area(_zpos);
						}
						else
						{
							curdaitem.AddPoint(profileitem.PointLeftTop);
							curdaitem.AddPoint(((ProfileItemFormCircle)profileitem).PointLeft);
							curdaitem.AddPoint(profileitem.PointLeftBottom);
							curdaitem.AddPoint(profileitem.PointRightBottom);
							curdaitem.AddPoint(((ProfileItemFormCircle)profileitem).PointRight);
							curdaitem.AddPoint(profileitem.PointRightTop);
							Area = profileitem.Area(_zpos);
						}
						break;
					case ProfileItemTypes.FormOvoid:
					case ProfileItemTypes.FormOvoidLinzer:
					case ProfileItemTypes.FormArch:
					case ProfileItemTypes.FormHorseshoe:
						if (ValueHelper.DoubleEqual(_zpos, profileitem.ZPos))
						{
							curdaitem.AddPoint(profileitem.PointLeftBottom);
							curdaitem.AddPoint(profileitem.PointRightBottom);
							Area = 0.0;
						}
						else if (_zpos > profileitem.ZPos && _zpos <= profileitem.ZPos + profileitem.Height)
						{
							curdaitem.AddPoint(((ProfileItemFormBase)profileitem).YLeftFunction(_zpos), _zpos);
							curdaitem.AddPoint(profileitem.PointLeftBottom);
							curdaitem.AddPoint(profileitem.PointRightBottom);
							curdaitem.AddPoint(((ProfileItemFormBase)profileitem).YRightFunction(_zpos), _zpos);
							Area = profileitem.Area(_zpos);
						}
						else
						{
							curdaitem.AddPoint(profileitem.PointLeftTop);
							curdaitem.AddPoint(((ProfileItemFormBase)profileitem).PointLeftUpper);
							curdaitem.AddPoint(((ProfileItemFormBase)profileitem).PointLeftLower);
							curdaitem.AddPoint(profileitem.PointLeftBottom);
							curdaitem.AddPoint(profileitem.PointRightBottom);
							curdaitem.AddPoint(((ProfileItemFormBase)profileitem).PointRightLower);
							curdaitem.AddPoint(((ProfileItemFormBase)profileitem).PointRightUpper);
							curdaitem.AddPoint(profileitem.PointRightTop);
							Area = profileitem.Area(_zpos);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Flags the polygons that touch or contain RadarYPos and takes the radar edges from them.
		/// WidthLeft and WidthRight span from the first point of the first non-empty polygon to the
		/// last point of the last one. For example, polygons spanning -3..-1 and 0..4 with
		/// RadarYPos 2 give radar edges 0 and 4 and widths -3 and 4.
		/// </summary>
		internal void UpdatePointRadarDevice()
		{
			// These fields start as NaN without notification, so they stay NaN when nothing
			// matches. The setters below then see a change on the first assignment.
			_radarleft = Double.NaN;
			_radarright = Double.NaN;
			_widthleft = Double.NaN;
			_widthright = Double.NaN;
			foreach (DischargeAreaItem daitem in _dischargeareas)
			{
				daitem.IsRadarArea = false;
				if (daitem.Points.Count > 0)
				{
					if(double.IsNaN(_widthleft))
					{
						WidthLeft = daitem.Points[0].Y;
					}
					WidthRight = daitem.Points[daitem.Points.Count - 1].Y;
					if (ValueHelper.DoubleEqual(daitem.Points[0].Y, _radarypos))
					{
						if (double.IsNaN(_radarleft))
						{
							RadarLeft = daitem.Points[0].Y;
						}
						RadarRight = daitem.Points[daitem.Points.Count - 1].Y;
						daitem.IsRadarArea = true;
					}
					else if (ValueHelper.DoubleEqual(daitem.Points[daitem.Points.Count - 1].Y, _radarypos))
					{
						if (double.IsNaN(_radarleft))
						{
							RadarLeft = daitem.Points[daitem.Points.Count - 1].Y;
						}
						RadarRight = daitem.Points[daitem.Points.Count - 1].Y;
						daitem.IsRadarArea = true;
					}
					else if (daitem.Points[0].Y < _radarypos && daitem.Points[daitem.Points.Count - 1].Y > _radarypos)
					{
						if (double.IsNaN(_radarleft))
						{
							RadarLeft = daitem.Points[0].Y;
						}
						RadarRight = daitem.Points[daitem.Points.Count - 1].Y;
						daitem.IsRadarArea = true;
					}
				}
			}
		}

		/// <summary>
		/// Walks the items in list order until one starts above the level. The last item reached
		/// supplies both radar edges through RadarLeft and RadarRight, given the previous item's
		/// top corners. The widths equal the radar edges. The edges are written to the fields, so
		/// only WidthLeft and WidthRight raise notifications.
		/// </summary>
		internal void UpdateShapeRadarDevice(ObservableCollection<ProfileItem> profileitems)
		{
			_radarleft = double.NaN;
			_radarright = double.NaN;
			_widthleft = Double.NaN;
			_widthright = Double.NaN;
			ProfilePoint lastlpcpoint = new ProfilePoint();
			ProfilePoint lastrpcpoint = new ProfilePoint();
			foreach (ProfileItem profileitem in profileitems)
			{
				if (profileitem.ZPos > _zpos)
				{
					break;
				}
				_radarleft = profileitem.RadarLeft(_zpos, lastlpcpoint, lastrpcpoint);
				_radarright = profileitem.RadarRight(_zpos, lastlpcpoint, lastrpcpoint);
				lastlpcpoint = profileitem.PointLeftTop;
				lastrpcpoint = profileitem.PointRightTop;
			}
			WidthLeft = _radarleft;
			WidthRight = _radarright;
		}

		/// <summary>
		/// Performs the same walk as UpdateShapeRadarDevice, applied to form items.
		/// </summary>
		internal void UpdateFormRadarDevice(ObservableCollection<ProfileItem> profileitems)
		{
			_radarleft = double.NaN;
			_radarright = double.NaN;
			_widthleft = double.NaN;
			_widthright = double.NaN;
			ProfilePoint lastlpcpoint = new ProfilePoint();
			ProfilePoint lastrpcpoint = new ProfilePoint();
			foreach (ProfileItem profileitem in profileitems)
			{
				if (profileitem.ZPos > _zpos)
				{
					break;
				}
				_radarleft = profileitem.RadarLeft(_zpos, lastlpcpoint, lastrpcpoint);
				_radarright = profileitem.RadarRight(_zpos, lastlpcpoint, lastrpcpoint);
				lastlpcpoint = profileitem.PointLeftTop;
				lastrpcpoint = profileitem.PointRightTop;
			}
			WidthLeft = _radarleft;
			WidthRight = _radarright;
		}

		/// <summary>
		/// Sums the perimeters of polygons flagged by UpdatePointRadarDevice, so it must run after
		/// that method. Unflagged polygons do not count.
		/// </summary>
		internal void UpdatePointPerimeter()
		{
			_perimeter = 0.0;
			foreach (DischargeAreaItem daitem in _dischargeareas)
			{
				if(daitem.IsRadarArea)
				{
					Perimeter += daitem.Perimeter;
				}
			}
		}

		/// <summary>
		/// Adds each item's perimeter at the level, given the previous item's top corners, up to
		/// and including the item whose top is not below the level.
		/// </summary>
		internal void UpdateShapePerimeter(ObservableCollection<ProfileItem> profileitems)
		{
			_perimeter = 0.0;
			double dperi1 = 0.0;
			ProfilePoint lastlpcpoint = new ProfilePoint();
			ProfilePoint lastrpcpoint = new ProfilePoint();
			foreach (ProfileItem profileitem in profileitems)
			{
				// An item that closes the section resets the sum to 0 before its own perimeter is
				// added. This applies to a non-basin circle with zero top chord that is not the
				// top item, a zero-width rectangle, and a trapeze with both widths zero or with
				// zero top width below the top item. Only items from the last closure upward
				// count.
				switch (profileitem.ItemType)
				{
					case ProfileItemTypes.Circle:
					case ProfileItemTypes.CircleSegment:
						if (!((ProfileItemCircle)profileitem).Basin && ValueHelper.DoubleEqual(((ProfileItemCircle)profileitem).ChordTop, 0.0) && profileitem.ItemIndex != _profile.ProfileList.ProfileItemTop.ItemIndex)
						{
							dperi1 = 0.0;
						}
						break;
					case ProfileItemTypes.Rectangle:
						if (ValueHelper.DoubleEqual(profileitem.Width, 0.0))
						{
							dperi1 = 0.0;
						}
						break;
					case ProfileItemTypes.Trapeze:
						if (ValueHelper.DoubleEqual(((ProfileItemTrapeze)profileitem).WidthTop, 0.0) && ValueHelper.DoubleEqual(((ProfileItemTrapeze)profileitem).WidthBottom, 0.0))
						{
							dperi1 = 0.0;
						}
						if (ValueHelper.DoubleEqual(((ProfileItemTrapeze)profileitem).WidthTop, 0.0) && profileitem.ItemIndex != _profile.ProfileList.ProfileItemTop.ItemIndex)
						{
							dperi1 = 0.0;
						}
						break;
				}
				// A level equal to or above an item's top moves on to the next item. Only a level
				// inside the item stops the walk.
				if (ValueHelper.DoubleEqual(_zpos, profileitem.ZPos + profileitem.Height))
				{
					dperi1 += profileitem.Perimeter(_zpos, lastlpcpoint, lastrpcpoint);
				}
				else if (_zpos > profileitem.ZPos + profileitem.Height)
				{
					dperi1 += profileitem.Perimeter(_zpos, lastlpcpoint, lastrpcpoint);
				}
				else
				{
					dperi1 += profileitem.Perimeter(_zpos, lastlpcpoint, lastrpcpoint);
					break;
				}
				lastlpcpoint = profileitem.PointLeftTop;
				lastrpcpoint = profileitem.PointRightTop;
			}
			Perimeter = dperi1;
		}

		/// <summary>
		/// Performs the same walk as UpdateShapePerimeter, without closure resets, adding through
		/// the Perimeter setter at each step.
		/// </summary>
		internal void UpdateFormPerimeter(ObservableCollection<ProfileItem> profileitems)
		{
			_perimeter = 0.0;
			ProfilePoint lastlpcpoint = new ProfilePoint();
			ProfilePoint lastrpcpoint = new ProfilePoint();
			foreach (ProfileItem profileitem in profileitems)
			{
				if (ValueHelper.DoubleEqual(_zpos, profileitem.ZPos + profileitem.Height))
				{
					Perimeter += profileitem.Perimeter(_zpos, lastlpcpoint, lastrpcpoint);
				}
				else if (_zpos > profileitem.ZPos + profileitem.Height)
				{
					Perimeter += profileitem.Perimeter(_zpos, lastlpcpoint, lastrpcpoint);
				}
				else
				{
					Perimeter += profileitem.Perimeter(_zpos, lastlpcpoint, lastrpcpoint);
					break;
				}
				lastlpcpoint = profileitem.PointLeftTop;
				lastrpcpoint = profileitem.PointRightTop;
			}
		}

		/// <summary>
		/// Radar area divided by perimeter, or 0 without a positive perimeter. Run it after the
		/// area, radar and perimeter updates. For example, radar area 2.0 and perimeter 4.0 give
		/// 0.5.
		/// </summary>
		internal void UpdateHydraulicRadius()
		{
			if (_perimeter > 0.0)
			{
				HydraulicRadius = RadarArea / _perimeter;
			}
			else
			{
				HydraulicRadius = 0.0;
			}
		}

		/// <summary>
		/// The choice depends on the number of roughness zones. None gives the profile value and
		/// one gives that zone's value. With several zones, a single polygon gives its own
		/// roughness, and multiple polygons give a perimeter-weighted mean over the flagged ones,
		/// falling back to the value at RadarYPos. For example, perimeters 3 and 1 with roughness
		/// 0.02 and 0.04, and a total perimeter of 4, give (0.06 + 0.04) / 4 = 0.025.
		/// </summary>
		internal void UpdatePointRoughness()
		{
			_roughness = 0;
			if (_profile.RoughnessList.RoughnessItems.Count < 1)
			{
				Roughness = _profile.Roughness;
			}
			else if (_profile.RoughnessList.RoughnessItems.Count == 1)
			{
				Roughness = _profile.RoughnessList.RoughnessItems[0].Roughness;
			}
			else if (_dischargeareas.Count == 1)
			{
				// _roughness was just set to 0, so this addition equals an assignment.
				Roughness += _dischargeareas[0].Roughness;
			}
			else if (_dischargeareas.Count > 0)
			{
				double droughness1 = 0.0;
				foreach (DischargeAreaItem daitem in _dischargeareas)
				{
					if(daitem.IsRadarArea)
					{
						droughness1 += daitem.Perimeter * daitem.Roughness;
					}
				}
				if (droughness1 > 0.0 && _perimeter > 0.0)
				{
					Roughness = droughness1 / _perimeter;
				}
				else
				{
					Roughness = _profile.RoughnessList.RoughnessAt(_radarypos);
				}
			}
			else
			{
				Roughness = _profile.RoughnessList.RoughnessAt(_radarypos);
			}
		}

		/// <summary>
		/// With at most one roughness zone, the base value is blended with the sediment roughness.
		/// With several zones, each zone's roughness is weighted by that zone's perimeter and the
		/// sum is divided by _perimeter, so UpdateShapePerimeter must run first.
		/// </summary>
		internal void UpdateShapeRoughness(ObservableCollection<ProfileItem> profileitems)
		{
			_roughness = 0.0;
			if (_profile.RoughnessList.RoughnessItems.Count <= 1)
			{
				double droughness = Double.NaN;
				if (_profile.RoughnessList.RoughnessItems.Count < 1)
				{
					droughness = _profile.Roughness;
				}
				else if (_profile.RoughnessList.RoughnessItems.Count == 1)
				{
					droughness = _profile.RoughnessList.RoughnessItems[0].Roughness;
				}
				// Below the sediment top (ZMin + Sediment) the sediment roughness applies alone.
				// At or above it, the sediment perimeter of the last ProfileItemSedimentBase
				// reaching above that top takes its share. For example, perimeter 4, sediment
				// perimeter 1, roughness 0.03 and sediment roughness 0.06 give (3 × 0.03 + 1 ×
				// 0.06) / 4 = 0.0375.
				if(_profile.Sediment > 0.0)
				{
					if(ZPos >= _profile.ProfileList.ZMin + _profile.Sediment)
					{
						double dsedimentperimeter = Double.NaN;
						foreach(ProfileItem profileitem in profileitems)
						{
							if(profileitem.ZPos + profileitem.Height > _profile.ProfileList.ZMin + _profile.Sediment &&
								profileitem is ProfileItemSedimentBase)
							{
								dsedimentperimeter = ((ProfileItemSedimentBase)profileitem).SedimentPerimeter;
							}
						}
						if(!double.IsNaN(dsedimentperimeter) && dsedimentperimeter > 0.0)
						{
							droughness = ((Perimeter - dsedimentperimeter) * droughness + dsedimentperimeter * _profile.SedimentRoughness) / Perimeter;
						}
					}
					else
					{
						droughness = _profile.SedimentRoughness;
					}
				}
				Roughness = droughness;
			}
			else
			{
				double droughness = 0.0;
				// For zone i, each item adds its zone perimeter at the level times that zone's
				// roughness. Closures reset the zone's sum, as in UpdateShapePerimeter.
				for (int i = 0; i < _profile.RoughnessList.RoughnessItems.Count; i++)
				{
					double droughness1 = 0.0;
					ProfilePoint lastlpcpoint = new ProfilePoint();
					ProfilePoint lastrpcpoint = new ProfilePoint();
					foreach (ProfileItem profileitem in profileitems)
					{
						double profileperi = 0;
						switch (profileitem.ItemType)
						{
							case ProfileItemTypes.Circle:
							case ProfileItemTypes.CircleSegment:
								if (!((ProfileItemCircle)profileitem).Basin && ValueHelper.DoubleEqual(((ProfileItemCircle)profileitem).ChordTop, 0.0) && profileitem.ItemIndex != _profile.ProfileList.ProfileItemTop.ItemIndex)
								{
									droughness1 = 0.0;
								}
								break;
							case ProfileItemTypes.Rectangle:
								if (ValueHelper.DoubleEqual(profileitem.Width, 0.0))
								{
									droughness1 = 0.0;
								}
								break;
							case ProfileItemTypes.Trapeze:
								if (ValueHelper.DoubleEqual(((ProfileItemTrapeze)profileitem).WidthTop, 0.0) && ValueHelper.DoubleEqual(((ProfileItemTrapeze)profileitem).WidthBottom, 0.0))
								{
									droughness1 = 0.0;
								}
								if (ValueHelper.DoubleEqual(((ProfileItemTrapeze)profileitem).WidthTop, 0.0) && profileitem.ItemIndex != _profile.ProfileList.ProfileItemTop.ItemIndex)
								{
									droughness1 = 0.0;
								}
								break;
						}
						// When the sediment top is at or below the level, the zone's perimeter up
						// to the sediment top is charged with the sediment roughness and removed
						// from the zone's own share.
						if(_profile.Sediment > 0.0)
						{
							profileperi = profileitem.Perimeter(_zpos, i, lastlpcpoint, lastrpcpoint);
							double dsedimentperi = 0.0;
							double dvalid = _profile.ProfileList.ZMin + _profile.Sediment;
							if(dvalid <= _zpos)
							{
								dsedimentperi = profileitem.Perimeter(dvalid, i, lastlpcpoint, lastrpcpoint);
								if(dsedimentperi > 0)
								{
									droughness1 += dsedimentperi * _profile.SedimentRoughness;
									profileperi -= dsedimentperi;
								}
							}
							droughness1 += profileperi * _profile.RoughnessList.RoughnessItems[i].Roughness;
						}
						else
						{
							profileperi = profileitem.Perimeter(_zpos, i, lastlpcpoint, lastrpcpoint);
							droughness1 += profileperi * _profile.RoughnessList.RoughnessItems[i].Roughness;
						}
						// The walk stops after the item that contains the level, before that
						// item's top corners become the previous corners.
						if (_zpos < profileitem.ZPos + profileitem.Height)
						{
							break;
						}
						switch (profileitem.ItemType)
						{
							case ProfileItemTypes.Circle:
							case ProfileItemTypes.CircleSegment:
								lastlpcpoint = profileitem.PointLeftTop;
								lastrpcpoint = profileitem.PointRightTop;
								break;
							case ProfileItemTypes.Rectangle:
								lastlpcpoint = profileitem.PointLeftTop;
								lastrpcpoint = profileitem.PointRightTop;
								break;
							case ProfileItemTypes.Trapeze:
								lastlpcpoint = profileitem.PointLeftTop;
								lastrpcpoint = profileitem.PointRightTop;
								break;
						}
					}
					droughness += droughness1;
				}
				if (_perimeter > 0)
				{
					Roughness = droughness / _perimeter;
				}
				else
				{
					Roughness = _profile.RoughnessList.RoughnessAt(_radarypos);
				}
			}
		}

		/// <summary>
		/// Form profiles use only the profile's base roughness and ignore roughness zones. The base
		/// value is blended with the sediment roughness as in UpdateShapeRoughness, using the first
		/// item's sediment perimeter. Because it reads Perimeter, UpdateFormPerimeter must run
		/// first.
		/// </summary>
		internal void UpdateFormRoughness(ObservableCollection<ProfileItem> profileitems)
		{
			double droughness = _profile.Roughness;
			if (_profile.Sediment > 0.0)
			{
				if (ZPos >= _profile.ProfileList.ZMin + _profile.Sediment)
				{
					double dsedimentperimeter = Double.NaN;
					if(profileitems.Count > 0 &&
						profileitems[0] is ProfileItemFormBase)
					{
						dsedimentperimeter = ((ProfileItemFormBase)profileitems[0]).SedimentPerimeter;
					}
					if (!double.IsNaN(dsedimentperimeter) && dsedimentperimeter > 0.0)
					{
						droughness = ((Perimeter - dsedimentperimeter) * droughness + dsedimentperimeter * _profile.SedimentRoughness) / Perimeter;
					}
				}
				else
				{
					droughness = _profile.SedimentRoughness;
				}
			}
			Roughness = droughness;
		}

		/// <summary>
		/// Order matters: the section velocity reads _velocitymean and the point velocity reads
		/// _velocitysection. Results go straight into the fields without notifications.
		/// </summary>
		internal void UpdateVelocities()
		{
			_velocitymean = CalculationVelocityMean();
			_velocitysection = CalculationVelocitySection();
			_velocitypoint = CalculationVelocityPoint();
		}

		/// <summary>
		/// Computes a mean velocity v = sqrt(8 / b) · sqrt(g · R · I), where b is a friction
		/// coefficient from a logarithmic law of hydraulic radius over roughness plus a shape
		/// factor. It returns 0 when depth or width is NaN or negative, when radius, width or
		/// roughness is not positive, or when an exception occurs.
		/// </summary>
		private double CalculationVelocityMean()
		{
			double velocity = 0.0;
			try
			{
				double droughness = Roughness;
				double dg = 9.81;
				// Slope is given in percent, so 0.5 becomes 0.005. Without a positive slope the
				// default constant is used.
				double deltaI = ProfileConstants.DEFAULT_CALCULATION_SLOPE;
				if (_profile.Slope > 0)
				{
					deltaI = _profile.Slope / 100.0;
				}
				
				double dh = RadarHeight;
				if (double.IsNaN(dh) || (dh < 0))
				{
					return velocity;
				}

				double db1 = RadarWidth;
				if (double.IsNaN(db1) || (db1 < 0))
				{
					return velocity;
				}

				double dr = _hydraulicradius;
				if (dr > 0.0 && db1 > 0.0 && droughness > 0.0)
				{
					// The shape factor tends toward 0.9 for deep, narrow sections and toward 0.52
					// for wide, shallow ones. For example, depth 1 and width 4 give 0.9 - 0.38 ·
					// e^-1.25 ≈ 0.79.
					double a = 0.9 - 0.38 * Math.Exp((-5.0 * dh) / db1);
					double b = 8.0 / Math.Pow(2.5 * Math.Log(dr / droughness) + 2.5 * Math.Log(14.83 * a), 2.0);
					velocity = Math.Sqrt(8.0) / Math.Sqrt(b) * Math.Sqrt(dg * dr * deltaI);
				}
			}
			catch
			{
			}
			return velocity;
		}

		/// <summary>
		/// Scales the mean velocity to the radar's position. It first multiplies by sqrt(depth /
		/// mean depth), where mean depth is radar area over width. It then multiplies by the square
		/// root of an elliptical depth at the radar's offset from the section centre, relative to
		/// the full depth.
		/// </summary>
		private double CalculationVelocitySection()
		{
			double velocity = 0.0;
			try
			{
				double dh = RadarHeight;
				if (double.IsNaN(dh) || (dh < 0))
				{
					return velocity;
				}

				double db1 = RadarWidth;
				if (double.IsNaN(db1) || (db1 <= 0))
				{
					return velocity;
				}

				double db2 = RadarArea / db1;
				if (double.IsNaN(db2) || (db2 <= 0))
				{
					return velocity;
				}
			
				// For example, width 4, depth 1 and radar area 3 give a mean depth of 0.75 and a
				// factor of sqrt(1 / 0.75) ≈ 1.155.
				velocity = _velocitymean * Math.Sqrt(dh / db2);

				double db3 = db1 / 2.0;
				double db4 = dh;
				double db5 = Math.Abs(RadarCenter - _radarypos);
				// db6 = depth · sqrt(1 - (offset / half width)²). An offset of 1 with half width 2
				// gives ≈ 0.866, a factor of ≈ 0.931. An offset beyond half the width makes db6
				// NaN, and the velocity after the first scaling is returned.
				double db6 = Math.Sqrt((1.0 - (Math.Pow(db5, 2.0) / Math.Pow(db3, 2.0))) * Math.Pow(db4, 2.0));
				if (double.IsNaN(db6) || db6 == 0.0)
				{
					return velocity;
				}
				velocity *= Math.Sqrt(db6 / dh);
			}
			catch
			{
			}
			return velocity;
		}

		/// <summary>
		/// Computed only when the section velocity is positive; otherwise 0. It adds 2.5 · sqrt(g ·
		/// I · h) to the section velocity, since nue cancels out of d2. For width-to-depth ratios
		/// below 5, the result is reduced by a ratio-dependent fraction taken from
		/// ProfileConstants.
		/// </summary>
		private double CalculationVelocityPoint()
		{
			double velocity = 0.0;
			try
			{
				if (_velocitysection > 0.0)
				{				
					double dg = 9.81;
					double nue = 1000;
					double d1 = dg * nue;
					double deltaI = ProfileConstants.DEFAULT_CALCULATION_SLOPE;
					if (_profile.Slope > 0)
					{
						deltaI = _profile.Slope / 100.0;
					}
					double dh = RadarHeight;
					if (dh < 0)
					{
						return 0;
					}
					// For example, with I = 0.005 and depth 1, d2 = sqrt(9.81 · 0.005) ≈ 0.221,
					// which adds ≈ 0.554.
					double d2 = Math.Sqrt(d1 * deltaI * dh / nue);
					velocity = _velocitysection + (2.5 * d2);
					double db = RadarWidth;
					// A depth of 0 gives an infinite or NaN ratio, so no reduction applies.
					if (db/dh < 5)
					{
						velocity *= 1.0 - (ProfileConstants.POINTVELOCITY_MULT * db/dh + ProfileConstants.POINTVELOCITY_OFFSET);
					}
				}
			}
			catch
			{
			}
			return velocity;
		}

		/// <summary>
		/// Model k-factor = mean velocity / point velocity, rounded through KFactorModel; for
		/// example, 0.8 / 1.0 gives 0.8. It must run after UpdateVelocities. When the rounded
		/// result is 0, the list's BottomKFactor at this height is used and marked as extrapolated,
		/// though Extrapolation only takes effect under the Model type.
		/// </summary>
		internal void UpdateKFactor()
		{
			_kfactormodel = 0;
			if (_velocitypoint > 0.0)
			{
				KFactorModel = _velocitymean / _velocitypoint;
			}
			if (ValueHelper.DoubleEqual(_kfactormodel, 0.0))
			{
				double kfb = _profile.DischargeList.BottomKFactor(ZPos);
				if(double.IsNaN(kfb))
				{
					_kfactormodel = 0;
					Extrapolation = false;
				}
				else
				{
					KFactorModel = kfb;
					Extrapolation = true;
				}
			}
			else
			{
				Extrapolation = false;
			}
			// A remaining 0 becomes NaN when the profile's RadarYPos lies outside its Y range. The
			// direct 0 and NaN assignments bypass KFactorModel, so they are not copied into the
			// edited value.
			if(ValueHelper.DoubleEqual(_kfactormodel, 0.0))
			{
				if(_profile.ProfileList.YMin > _profile.RadarYPos ||
					_profile.ProfileList.YMax < _profile.RadarYPos)
				{
					_kfactormodel = double.NaN;
				}
			}
		}

		/// <summary>
		/// Reads one item's elements; a missing element leaves the current value. Height is rounded
		/// and written straight to _zpos, skipping ZPos validation, sorting and recalculation.
		/// Active is stored without the setter's side effects.
		/// </summary>
		internal void OpenItemXml(System.Xml.Linq.XElement xroot,
			bool calcautomatic)
		{
			System.Xml.Linq.XElement xitem = XmlHelper.SelectXElement(xroot, "Height");
			if (xitem != null)
			{
				string valueview = (string)heightconverter.Convert(XmlHelper.XmlToFloat(xitem.Value), null, _profile, null);
				_zpos = (double)heightconverter.ConvertBack(valueview, null, _profile, null);
			}
			xitem = XmlHelper.SelectXElement(xroot, "KFactor");
			if (xitem != null)
			{
				KFactorEdit = XmlHelper.XmlToFloat(xitem.Value);
			}
			xitem = XmlHelper.SelectXElement(xroot, "Active");
			if (xitem != null)
			{
				_active = XmlHelper.XmlToBoolean(xitem.Value);
			}
			// The boolean Automatic element chooses Model or Edit; without it, calcautomatic
			// decides. A KFactorType element, when present, overrides both, and an Edit type adds
			// the Manual flag.
			xitem = XmlHelper.SelectXElement(xroot, "Automatic");
			if (xitem != null)
			{
				if (XmlHelper.XmlToBoolean(xitem.Value))
				{
					_kfactortype = KFactorTypes.Model;
				}
				else
				{
					_kfactortype = KFactorTypes.Edit;
				}
			}
			else if(calcautomatic)
			{
				_kfactortype = KFactorTypes.Model;
			}
			else
			{
				_kfactortype = KFactorTypes.Edit;
			}
			xitem = XmlHelper.SelectXElement(xroot, "KFactorType");
			if (xitem != null)
			{
				_kfactortype = XmlHelper.XmlToEnum<KFactorTypes>(xitem.Value);
				if(_kfactortype == KFactorTypes.Edit)
				{
					_itemmode |= DischargeItemModes.Manual;
				}
			}
			// Area goes through its setter, so it is rounded. In area-red mode it also marks the
			// profile modified and redraws the plots.
			xitem = XmlHelper.SelectXElement(xroot, "Area");
			if (xitem != null)
			{
				Area = XmlHelper.XmlToFloat(xitem.Value);
			}
		}

		/// <summary>
		/// Copies the state fields from another item and ignores null. Areas, radar values,
		/// roughness and velocities are not copied, and no notifications are raised. Values are
		/// read through the reference's getters, so Active can be the mode-derived value in
		/// mouse-move point mode. The edited k-factor is read from the field.
		/// </summary>
		public void CopyFrom(DischargeItem reference)
		{
			if (reference != null)
			{
				_itemtype = reference.ItemType;
				_itemmode = reference.ItemMode;
				_active = reference.Active;
				_zpos = reference.ZPos;
				_kfactormodel = reference.KFactorModel;
				_kfactoredit = reference._kfactoredit;
				_kfactortype = reference.KFactorType;
				_extrapolation = reference.Extrapolation;
			}
		}

		#endregion Methoden
	}
}
