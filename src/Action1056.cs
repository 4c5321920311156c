/*
 * Sends the GetKeyMd5 string under HashV for action 1056 and keeps the reply's int SFanhui and
 * string ResultS.
 */
using UnityEngine;

public class Action1056 : GameAction
{

    ActionResult actionResult;

    public Action1056() : base(Actions.Action1056) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        string Hash = EvlaVia.SignaVerify.GetKeyMd5();
        writer.writeString(Cmd1056.HashV, Hash);
    }

    protected override void DecodePackage(NetReader reader)
    {
        // Rebuilt on each reply; GetResponseData returns null until the first package is decoded.
        actionResult = new ActionResult();
        actionResult[Cmd1056.SFanhui] = reader.getInt();
        actionResult[Cmd1056.ResultS] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
