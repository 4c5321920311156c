/*
 * Action 1203 sends no parameters and stores the reply's single int under Cmd1203.SFanhui.
 */
using UnityEngine;

// 竞技场退出
public class Action1203 : GameAction
{

    ActionResult actionResult;

    public Action1203() : base(Actions.Action1203) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        // A fresh ActionResult per reply means values from an earlier reply never carry over.
        actionResult = new ActionResult();
        actionResult[Cmd1203.SFanhui] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
