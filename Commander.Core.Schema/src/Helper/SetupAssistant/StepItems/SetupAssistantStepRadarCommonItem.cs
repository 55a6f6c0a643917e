/*
 * Groups four radar parameter sets (common, velocity, aux and output) into one setup assistant
 * step, each edited through its own editor object. UpdateParameter fills all four editors from the
 * schema, creating them first when create is true. UpdateSchema copies back only the editors whose
 * Modified flag is set and then calls the base UpdateSchema once. GetModified reports a change
 * when any one editor has changed.
 */
using Commander.Core.Schema.Helper.Parameter.RadarAux;
using Commander.Core.Schema.Helper.Parameter.RadarCommon;
using Commander.Core.Schema.Helper.Parameter.RadarOutput;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
  public class SetupAssistantStepRadarCommonItem : SetupAssistantStepBaseItem
  {
    // parameter
    #region Parameter

    private RadarCommonObject _radarcommon = null;
    private RadarVelocityObject _radarvelocity = null;
    private RadarAuxObject _radaraux = null;
    private RadarOutputObject _radaroutput = null;

    public RadarCommonObject RadarCommon => _radarcommon;
    public RadarVelocityObject RadarVelocity => _radarvelocity;
    public RadarAuxObject RadarAux => _radaraux;
    public RadarOutputObject RadarOutput => _radaroutput;

    #endregion

    // modified
    #region Modified

    public override bool GetModified()
    {
      // All four editors must exist, that is UpdateParameter must have run with create true,
      // before this method or UpdateSchema is called.
      return (_radarcommon.Modified || _radarvelocity.Modified || _radaraux.Modified || _radaroutput.Modified);
    }

    #endregion

    // init
    #region Init

    public SetupAssistantStepRadarCommonItem(SchemaObject schema, SchemaObject baseschema) : base(schema, baseschema) { }

    #endregion

    // update parameter
    #region UpdateParameter

    public override void UpdateParameter(SchemaObject schema, bool create)
    {
      // All editors are handled in the same order; with create false the existing editors are only
      // refilled.
      if (create) _radarcommon = new RadarCommonObject(schema);
      _radarcommon.CopyParameterToEditor(schema.Parameter.RadarCommon);

      if (create) _radarvelocity = new RadarVelocityObject(schema);
      _radarvelocity.CopyParameterToEditor(schema.Parameter.RadarVelocity);

      if (create) _radaraux = new RadarAuxObject(schema);
      _radaraux.CopyParameterToEditor(schema.Parameter.RadarAux);

      if (create) _radaroutput = new RadarOutputObject(schema);
      _radaroutput.CopyParameterToEditor(schema.Parameter.RadarOutput);
    }
    #endregion

    // update schema
    #region UpdateSchema

    public override void UpdateSchema(SchemaObject schema)
    {
      // If only velocity changed, only RadarVelocity is copied and updated, and base.UpdateSchema
      // still runs once. If no editor changed, nothing happens.
      if (_radarcommon.Modified || _radarvelocity.Modified || _radaraux.Modified || _radaroutput.Modified)
      {
        if (_radarcommon.Modified)
        {
          schema.Parameter.RadarCommon.CopyParameterFromEditor(_radarcommon);
          schema.Parameter.RadarCommon.UpdateSchema(schema);
        }

        if (_radarvelocity.Modified)
        {
          schema.Parameter.RadarVelocity.CopyParameterFromEditor(_radarvelocity);
          schema.Parameter.RadarVelocity.UpdateSchema(schema);
        }

        if (_radaraux.Modified)
        {
          schema.Parameter.RadarAux.CopyParameterFromEditor(_radaraux);
          schema.Parameter.RadarAux.UpdateSchema(schema);
        }

        if (_radaroutput.Modified)
        {
          schema.Parameter.RadarOutput.CopyParameterFromEditor(_radaroutput);
          schema.Parameter.RadarOutput.UpdateSchema(schema);
        }

        base.UpdateSchema(schema);
      }
    }

    #endregion
  }
}
