/*
 * Sends the string from EvlaVia.SignaVerify.GetKeyMd5 under HashV for action 1054, then decodes
 * the reply into SFanhui, DWListS, TZCount and MXI for GetResponseData.
 */
using UnityEngine;


public class Action1054 : GameAction
{

    ActionResult actionResult;

    public Action1054() : base(Actions.Action1054) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        string Hash = EvlaVia.SignaVerify.GetKeyMd5();
        writer.writeString(Cmd1054.HashV, Hash);
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        // Fields are read one after another, so this order must match the order the reply carries
        // them.
        actionResult[Cmd1054.SFanhui] = reader.getInt();
        actionResult[Cmd1054.DWListS] = reader.readString();
        actionResult[Cmd1054.TZCount] = reader.getInt();
        actionResult[Cmd1054.MXI] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
