/*
 * Sends only the int IsWin for action 1088 and reads SFanhui and NowDWFen, both ints, from the
 * reply.
 */
using UnityEngine;

public class Action1088 : GameAction
{

    ActionResult actionResult;

    public Action1088() : base(Actions.Action1088) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32(Cmd1088.IsWin, actionParam.Get<int>(Cmd1088.IsWin));
    }

    protected override void DecodePackage(NetReader reader)
    {
        // Each decode replaces the previous result object rather than updating it.
        actionResult = new ActionResult();
        actionResult[Cmd1088.SFanhui] = reader.getInt();
        actionResult[Cmd1088.NowDWFen] = reader.getInt();

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
