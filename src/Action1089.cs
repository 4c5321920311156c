/*
 * Action 1089 sends no parameters; its reply is six ints, SFanhui then Tongqian, Yueli,
 * Yingxiongling, JHLInt and Yanjiudian, stored in a fresh ActionResult.
 */
using UnityEngine;

/// 沉睡执行
public class Action1089 : GameAction
{

    ActionResult actionResult;

    public Action1089() : base(Actions.Action1089) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        // Reads must stay in this sequence, since each getInt consumes the next int of the
        // package.
        actionResult[Cmd1089.SFanhui] = reader.getInt();
        actionResult[Cmd1089.Tongqian] = reader.getInt();
        actionResult[Cmd1089.Yueli] = reader.getInt();
        actionResult[Cmd1089.Yingxiongling] = reader.getInt();
        actionResult[Cmd1089.JHLInt] = reader.getInt();
        actionResult[Cmd1089.Yanjiudian] = reader.getInt();

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
