/*
 * Edits the radar discharge table list of a schema through a RadarDischargeTableListObject editor,
 * which UpdateParameter creates or refills and UpdateSchema writes back when it has changed.
 */
using Commander.Core.Schema.Helper.Parameter.RadarAux;
using Commander.Core.Schema.Helper.Parameter.RadarCommon;
using Commander.Core.Schema.Helper.Parameter.RadarDischargeTable;
using Commander.Core.Schema.Helper.Parameter.RadarOutput;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
  public class SetupAssistantStepRadarDischargeTable : SetupAssistantStepBaseItem
  {
    // parameter
    #region Parameter

    private RadarDischargeTableListObject _dischargetablelist = null;

    public RadarDischargeTableListObject DischargeTableList => _dischargetablelist;

    #endregion

    // modified
    #region Modified

    public override bool GetModified()
    {
      // Needs the editor created by UpdateParameter with create true; before that the field is
      // null.
      return (_dischargetablelist.Modified);
    }

    #endregion

    // init
    #region Init

    public SetupAssistantStepRadarDischargeTable(SchemaObject schema, SchemaObject baseschema) : base(schema, baseschema) { }

    #endregion

    // update parameter
    #region UpdateParameter

    public override void UpdateParameter(SchemaObject schema, bool create)
    {
      if (create) _dischargetablelist = new RadarDischargeTableListObject(schema);
      _dischargetablelist.CopyParameterToEditor(schema.Parameter.RadarDischargeTableList);
    }
    #endregion

    // update schema
    #region UpdateSchema

    public override void UpdateSchema(SchemaObject schema)
    {
      // The outer check uses the base Modified property, while the list is copied back only when
      // its own Modified flag is set. base.UpdateSchema runs whenever Modified is true.
      if (Modified)
      {
        if (_dischargetablelist.Modified)
        {
          schema.Parameter.RadarDischargeTableList.CopyParameterFromEditor(_dischargetablelist);
          schema.Parameter.RadarDischargeTableList.UpdateSchema(schema);
        }

        base.UpdateSchema(schema);
      }
    }

    #endregion
  }
}
