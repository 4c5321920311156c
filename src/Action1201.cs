/*
 * Sends the caller's "Message" string for action 1201 and keeps the reply's int under the
 * Cmd1200.SFanhui key.
 */
using UnityEngine;

public class Action1201 : GameAction
{

    ActionResult actionResult;

    public Action1201() : base(Actions.Action1201) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // The key is the literal "Message" rather than a Cmd constant, so callers must set it in
        // actionParam with that exact spelling.
        writer.writeString("Message", actionParam.Get<string>("Message"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult[Cmd1200.SFanhui] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
