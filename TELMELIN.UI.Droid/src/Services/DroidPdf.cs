/*
 * Implements IPdf on Android with no behaviour: ShowPdf does nothing and both image methods return
 * null, so callers must handle a null stream.
 */
using System.IO;
using Android.Content;
using Android.Net;
using Android.OS;
using Commander.Core.Base.Services;
using Melvato.Core.Common.Helpers.File;
using Commander.Core.Base.Helpers.Profiler;

namespace TELMELIN.UI.Droid.Services
{
  public class DroidPdf : IPdf
  {
    public void ShowPdf(string filename)
    {
    }

    public Stream ImageMelvatoLogo()
    {
      return null;
    }

    public Stream ImageDirection(ProfilerPassageDirections direction)
    {
      return null;
    }
  }
}
