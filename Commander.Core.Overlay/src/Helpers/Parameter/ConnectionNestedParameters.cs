/*
 * Parameter bundle pairing a connection type with a station, plus a DoJob switch.
 */
using Commander.Core.Stations.Models;
using Commander.Core.Connections.Helper.Constants;

namespace Commander.Core.Overlay.Helpers.Parameter
{
	public class ConnectionNestedParameters
	{
		#region Getter/Setter

		public ConnectionType ConnectionType { get; set; }
		public StationObject Station { get; set; }
		public bool DoJob {
			get { return _dojob; }
			set { _dojob = value; }
		}
		/// <summary>
		/// DoJob stays true unless a caller sets it false.
		/// </summary>
		private bool _dojob = true;
		#endregion
}
}
