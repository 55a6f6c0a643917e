/*
 * Backs the quality-check step of the setup assistant with the shared QualityCheckObject,
 * SchemaListObject and TerminalViewModelBase instances instead of state of its own. Each command
 * either broadcasts a mediator message that starts or stops value polling or spectrum mode, or
 * calls SchemaCommands with the schema currently selected in the schema list. Just before the
 * QualityCheckSave step opens, the quality check is refreshed.
 */
using MvvmCross.Commands;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Schema.Helper.SetupAssistant.Objects;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Connection.ViewModels;
using Commander.Core.Schema.Helper.SetupAssistant.Constants;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
  public class SetupAssistantStepQualityCheckItem : SetupAssistantStepBaseItem
  {
    // quality check
    #region QualityCheck

    public QualityCheckObject QualityCheck => QualityCheckObject.Instance;

    #endregion

    // schema list
    #region SchemaList

    public SchemaListObject SchemaList => SchemaListObject.Instance;

    #endregion

    // terminal
    #region Terminal

    public TerminalViewModelBase Terminal => TerminalViewModelBase.Instance;

    #endregion

    // init
    #region Init

    public SetupAssistantStepQualityCheckItem(SchemaObject schema, SchemaObject baseschema) : base(schema, baseschema) { }

    #endregion

    // form
    #region Form

    #region Values Commands

    public IMvxCommand StartValuesPollingCommand => new MvxCommand(() => StartValuesPolling());
    /// <summary>
    /// The start message carries the selected schema, while the matching stop message below carries
    /// no payload.
    /// </summary>
    private void StartValuesPolling()
    {
      Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STARTVALUESPOLLING, SchemaList.SelectedSchema);
    }
    public IMvxCommand StopValuesPollingCommand => new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STOPVALUESPOLLING, null); });

    public IMvxCommand SaveValuesCommand => new MvxCommand(() => SaveValues());
    /// <summary>
    /// Saves the measurement data file of BaseSchema, not of the Schema being edited in the
    /// assistant.
    /// </summary>
    private void SaveValues()
    {
      BaseSchema.MeasurementList.DataFile.Save();
    }

    #endregion

    #region Spectrum Commands

    /// <summary>
    /// Spectrum mode is switched on and off only through mediator messages with a null payload.
    /// </summary>
    public MvxCommand StartSpectrumModeCommand => new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STARTSPECTRUMMODE, null); });
    public MvxCommand StopSpectrumModeCommand => new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STOPSPECTRUMMODE, null); });

    /// <summary>
    /// Each of these commands reads SchemaList.SelectedSchema when it runs, so it acts on whichever
    /// schema is selected at that moment.
    /// </summary>
    public MvxCommand OpenSpectrumCommand => new MvxCommand(() => { SchemaCommands.OpenSpectrum(SchemaList.SelectedSchema); });
    public MvxCommand SaveSpectrumCommand => new MvxCommand(() => { SchemaCommands.SaveSpectrum(SchemaList.SelectedSchema); });
    public MvxCommand ClearSpectrumsCommand => new MvxCommand(() => { SchemaCommands.ClearSpectrums(SchemaList.SelectedSchema); });

    public MvxCommand SpectrumBackwardCommand => new MvxCommand(() => { SchemaCommands.SpectrumBackward(SchemaList.SelectedSchema); });
    public MvxCommand SpectrumForwardCommand => new MvxCommand(() => { SchemaCommands.SpectrumForward(SchemaList.SelectedSchema); });
    public MvxCommand SpectrumSkipBackwardCommand => new MvxCommand(() => { SchemaCommands.SpectrumSkipBackward(SchemaList.SelectedSchema); });
    public MvxCommand SpectrumSkipForwardCommand => new MvxCommand(() => { SchemaCommands.SpectrumSkipForward(SchemaList.SelectedSchema); });

    #endregion

    #endregion

    // before step change
    #region BeforeStepChange

    public override bool BeforeStepChange(SetupAssistantSteps nextstep)
    {
      // The quality check is updated only when moving into QualityCheckSave; every other
      // transition goes straight to the base class.
      if (nextstep == SetupAssistantSteps.QualityCheckSave)
      {
        QualityCheck.Update();
      }
      return base.BeforeStepChange(nextstep);
    }
        #endregion
    }
}
