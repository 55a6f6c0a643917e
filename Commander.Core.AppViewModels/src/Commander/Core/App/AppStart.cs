/*
 * Chooses and opens the app's first screen from the shared ConfigObject, ConfigSession and
 * LicenseObject singletons. Checks run in a fixed order: platform first, then authorization type,
 * then start-up type, and the first match wins. Before it navigates, a successful path writes
 * ConfigObject.Instance.ProgramSession. It then opens MainViewModel with a
 * ValueReference<ProgramMode> argument that names the mode. An exception anywhere in the try block
 * leads to the same start-up screen as a failed check.
 */
namespace Commander.Core.App;

using Commander.Core.Base.Helpers.License;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Model.Config;

using Commander.Core.App.ViewModels;

using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;

using System;
using System.Threading.Tasks;

/// <summary>
/// Picks the first screen from platform, authorization type, start-up type and licence checks;
/// every failed or unlisted path ends on StartUpViewModel.
/// </summary>
public class AppStart : MvxAppStart
{
    /// <summary>
    /// The same service is passed to the base constructor, and every navigation below goes through
    /// it.
    /// </summary>
    private readonly IMvxNavigationService _navigationservice;

    public AppStart(IMvxApplication application, IMvxNavigationService navigationService) : base(application, navigationService)
    {
        _navigationservice = navigationService;
    }

    /// <summary>
    /// The hint is never read, so the first screen depends only on the configuration and licence
    /// singletons. Each branch returns right after its navigation, so at most one screen opens per
    /// call.
    /// </summary>
    protected override async Task NavigateToFirstViewModel(object hint = null)
    {
        try
        {
            // Android ignores the start-up type and skips all licence checks.
            if (ConfigObject.Instance.ProgramPlatform == Melvato.Core.Common.Helpers.Program.ProgramPlatform.Android)
            {
                // On Android, ProgramSession is only read here, never written.
                if (ConfigObject.Instance.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.TQ)
                {
                    // The TQ session on Android opens MainViewModel in Home mode; every
                    // other Android session opens HomeViewModel.
                    await _navigationservice.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Home));
                    return;
                }
                await _navigationservice.Navigate<HomeViewModel>();
                return;
            }
            // Administrator authorization skips the licence check and opens the station screen as
            // QCommander or Commander, depending on QCommanderActive.
            if (ConfigObject.Instance.AuthorizationType == Base.Helpers.ProgramMode.AuthorizationType.Administrator)
            {
                if (ConfigSession.Instance.QCommanderActive)
                {
                    // The session is written before Navigate is called, so it is already set when
                    // the navigation starts.
                    ConfigObject.Instance.ProgramSession = Melvato.Core.Common.Helpers.Program.ProgramSession.QCommander;
                }
                else
                {
                    ConfigObject.Instance.ProgramSession = Melvato.Core.Common.Helpers.Program.ProgramSession.Commander;
                }
                await _navigationservice.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Stations));
                return;
            }
            // For each start-up type the session is set only after its flag and licence or module
            // check pass; otherwise the switch breaks to the start-up screen.
            switch (ConfigObject.Instance.StartUpType)
            {
                case Base.Helpers.ProgramMode.StartUpTypes.Commander:
                    // Commander and SQCommander have no active flag, so the licence check alone
                    // decides them. WaitCheckLicense receives the licence singleton itself along
                    // with Admin.
                    if (LicenseObject.Instance.WaitCheckLicense(LicenseObject.Instance, ConfigObject.Instance.Admin))
                    {
                        ConfigObject.Instance.ProgramSession = Melvato.Core.Common.Helpers.Program.ProgramSession.Commander;
                        await _navigationservice.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Stations));
                        return;
                    }
                    break;
                case Base.Helpers.ProgramMode.StartUpTypes.RQCommander:
                    // The flag is tested first, so WaitCheckModule runs only when QCommander is
                    // active.
                    if (ConfigSession.Instance.QCommanderActive && LicenseObject.Instance.WaitCheckModule("q.commander", ConfigObject.Instance.Admin))
                    {
                        ConfigObject.Instance.ProgramSession = Melvato.Core.Common.Helpers.Program.ProgramSession.QCommander;
                        await _navigationservice.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Stations));
                        return;
                    }
                    break;
                case Base.Helpers.ProgramMode.StartUpTypes.RQCommanderOverlay:
                    // The overlay needs its active flag and then a full licence check rather than
                    // a module check, and it opens in Overlay mode.
                    if (ConfigSession.Instance.RQCommanderOverlayActive && LicenseObject.Instance.WaitCheckLicense(LicenseObject.Instance, ConfigObject.Instance.Admin))
                    {
                        ConfigObject.Instance.ProgramSession = Melvato.Core.Common.Helpers.Program.ProgramSession.RQCommanderOverlay;
                        await _navigationservice.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Overlay));
                        return;
                    }
                    break;
                case Base.Helpers.ProgramMode.StartUpTypes.SQCommander:
                    if (LicenseObject.Instance.WaitCheckLicense(LicenseObject.Instance, ConfigObject.Instance.Admin))
                    {
                        ConfigObject.Instance.ProgramSession = Melvato.Core.Common.Helpers.Program.ProgramSession.SQCommander;
                        // SQCommander opens the same Overlay mode as RQCommanderOverlay. Only the
                        // ProgramSession value set above tells the two apart.
                        await _navigationservice.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Overlay));
                        return;
                    }
                    break;
                case Base.Helpers.ProgramMode.StartUpTypes.RPCommander:
                    // For example, if RPCommanderActive is false, the && short-circuits,
                    // WaitCheckModule is skipped, and the case breaks to StartUpViewModel.
                    if (ConfigSession.Instance.RPCommanderActive && LicenseObject.Instance.WaitCheckModule("rp.commander", ConfigObject.Instance.Admin))
                    {
                        // The RPCommander start-up type maps to the Profiler session, not to a
                        // session named after itself.
                        ConfigObject.Instance.ProgramSession = Melvato.Core.Common.Helpers.Program.ProgramSession.Profiler;
                        await _navigationservice.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Data));
                        return;
                    }
                    break;
                case Base.Helpers.ProgramMode.StartUpTypes.TQCommander:
                    if (ConfigSession.Instance.TQCommanderActive && LicenseObject.Instance.WaitCheckModule("tq.commander", ConfigObject.Instance.Admin))
                    {
                        ConfigObject.Instance.ProgramSession = Melvato.Core.Common.Helpers.Program.ProgramSession.TQ;
                        // TQCommander and RPCommander both open Data mode and differ only in the
                        // session set just before.
                        await _navigationservice.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Data));
                        return;
                    }

                    break;
            }
            // This is reached when a case's check fails, or when StartUpType matches no case,
            // since the switch has no default.
            await _navigationservice.Navigate<StartUpViewModel>();
        }
        catch
        {
            // If this fallback navigation throws in turn, the exception leaves the method
            // uncaught.
            await _navigationservice.Navigate<StartUpViewModel>();
        }
    }
}
