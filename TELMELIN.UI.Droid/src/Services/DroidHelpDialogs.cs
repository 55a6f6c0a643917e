/*
 * Implements IHelpDialogs on Android with both help calls throwing NotImplementedException, so
 * they cannot be called on this platform.
 */
using System;
using Commander.Core.Base.Helpers.Dialog;

namespace TELMELIN.UI.Droid.Services
{
  public class DroidHelpDialogs : IHelpDialogs
  {
    public void ShowHelp(string filename)
    {
      throw new NotImplementedException();
    }

    public void ShowHelpTopic(string filename, string topic)
    {
      throw new NotImplementedException();
    }
  }
}
