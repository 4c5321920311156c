/*
 * Sends the int NewXishu for action 1058 and reads four ints back: SFanhui, ZhuanshiI, MenpaiEXP
 * and MainXishu.
 */
using UnityEngine;

public class Action1058 : GameAction
{

    ActionResult actionResult;

    public Action1058() : base(Actions.Action1058) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // NewXishu is taken from actionParam as an int and written as a 32-bit integer under the
        // same key.
        writer.writeInt32(Cmd1058.NewXishu, actionParam.Get<int>(Cmd1058.NewXishu));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult[Cmd1058.SFanhui] = reader.getInt();
        actionResult[Cmd1058.ZhuanshiI] = reader.getInt();
        actionResult[Cmd1058.MenpaiEXP] = reader.getInt();
        actionResult[Cmd1058.MainXishu] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
