/*
 * Service interface that shows a PDF file given by path and returns logo and direction images as
 * streams.
 */
using Commander.Core.Base.Helpers.Profiler;
using System.IO;

namespace Commander.Core.Base.Services
{
	public interface IPdf
	{
		void ShowPdf(string file);

		Stream ImageMelvatoLogo();

		Stream ImageDirection(ProfilerPassageDirections direction);
	}
}
