using System;
using System.IO;

namespace Melvato.Core.Common.Services
{
	/// <summary>
	/// Pictures of the platform: taken with the camera or chosen from a folder. The callback gets
	/// success, the picture's stream and its file name.
	/// </summary>
	public interface IPictureService
	{
		void PictureTake(int maxPixelDimension, int percentQuality, Action<bool, Stream, string> callback);
		void PictureChoose(string directory, int maxPixelDimension, int percentQuality, Action<bool, Stream, string> callback);
	}
}
