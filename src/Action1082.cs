/*
 * Sends RenZKey, TouxueRenZKey and the int XYXFen for action 1082, then decodes SFanhui, CanyeZKey
 * and HaoganJDI into a new ActionResult.
 */
using UnityEngine;

public class Action1082 : GameAction
{

    ActionResult actionResult;

    public Action1082() : base(Actions.Action1082) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString(Cmd1082.RenZKey, actionParam.Get<string>(Cmd1082.RenZKey));
        writer.writeString(Cmd1082.TouxueRenZKey, actionParam.Get<string>(Cmd1082.TouxueRenZKey));
        writer.writeInt32(Cmd1082.XYXFen, actionParam.Get<int>(Cmd1082.XYXFen));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        // Same leading pattern as the other actions here: int SFanhui first, then this action's
        // own fields in reply order.
        actionResult[Cmd1082.SFanhui] = reader.getInt();
        actionResult[Cmd1082.CanyeZKey] = reader.readString();
        actionResult[Cmd1082.HaoganJDI] = reader.getInt();

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
