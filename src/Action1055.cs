/*
 * Sends RenZKey, ZKey and Level for action 1055 and returns the reply's three ints, SFanhui,
 * Yinpiao and Ziyuan, through GetResponseData.
 */
using UnityEngine;

// 砍弟子使用
public class Action1055 : GameAction
{

    ActionResult actionResult;

    public Action1055() : base(Actions.Action1055) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Each value is looked up in actionParam under the same Cmd1055 key it is written with, so
        // callers fill the parameter with those keys.
        writer.writeString(Cmd1055.RenZKey, actionParam.Get<string>(Cmd1055.RenZKey));
        writer.writeString(Cmd1055.ZKey, actionParam.Get<string>(Cmd1055.ZKey));
        writer.writeInt32(Cmd1055.Level, actionParam.Get<int>(Cmd1055.Level));

    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult[Cmd1055.SFanhui] = reader.getInt();
        actionResult[Cmd1055.Yinpiao] = reader.getInt();
        actionResult[Cmd1055.Ziyuan] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
