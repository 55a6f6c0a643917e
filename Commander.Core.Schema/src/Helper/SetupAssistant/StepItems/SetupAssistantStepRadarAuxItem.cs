/*
 * Edits the radar aux parameters of a schema through a RadarAuxObject editor: UpdateParameter
 * creates or refills it, and UpdateSchema writes it back only when it was modified. The step is
 * shown only when the aux status is Server or Client.
 */
using Commander.Core.Schema.Helper.Parameter.RadarAux;
using Commander.Core.Schema.Helper.Parameter.RadarAux.Constants;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
  public class SetupAssistantStepRadarAuxItem : SetupAssistantStepBaseItem
  {
    // parameter
    #region Parameter

    private RadarAuxObject _radaraux = null;

    public RadarAuxObject RadarAux => _radaraux;

    #endregion

    // visible
    #region Visible

    public override bool GetIsVisible()
    {
      switch (Schema.Parameter.RadarAux.Status)
      {
        case RadarAuxParameterStatus.Server:
        case RadarAuxParameterStatus.Client:
          return true;
      }
      return false;
    }

    #endregion

    // modified
    #region Modified

    public override bool GetModified()
    {
      // Reads the editor, so UpdateParameter must have run with create true first; before that
      // _radaraux is null.
      return (_radaraux.Modified);
    }

    #endregion

    // init
    #region Init

    public SetupAssistantStepRadarAuxItem(SchemaObject schema, SchemaObject baseschema) : base(schema, baseschema) { }

    #endregion

    // update parameter
    #region UpdateParameter

    public override void UpdateParameter(SchemaObject schema, bool create)
    {
      // With create true the editor is replaced by a new one; with create false the existing
      // editor is only refilled from the schema.
      if (create) _radaraux = new RadarAuxObject(schema);
      _radaraux.CopyParameterToEditor(schema.Parameter.RadarAux);
    }
    #endregion

    // update schema
    #region UpdateSchema

    public override void UpdateSchema(SchemaObject schema)
    {
      // When the editor is unchanged, nothing is copied and the base UpdateSchema is skipped as
      // well.
      if (_radaraux.Modified)
      {
        schema.Parameter.RadarAux.CopyParameterFromEditor(_radaraux);
        schema.Parameter.RadarAux.UpdateSchema(schema);
        base.UpdateSchema(schema);
      }
    }

    #endregion
  }
}
