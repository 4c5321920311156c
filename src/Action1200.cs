/*
 * Action 1200 sends no parameters and keeps only the int SFanhui from its reply.
 */
using UnityEngine;

public class Action1200 : GameAction
{

    ActionResult actionResult;

    public Action1200() : base(Actions.Action1200) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {        
    }

    protected override void DecodePackage(NetReader reader)
    {
        // Before the first reply arrives, GetResponseData returns null.
        actionResult = new ActionResult();
        actionResult[Cmd1200.SFanhui] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
