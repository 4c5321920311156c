/*
 * Action 1057 sends no parameters and decodes an int SFanhui followed by two strings, BanbenV and
 * Gonggao.
 */
using UnityEngine;

// 版本号检查 - 大版本
public class Action1057 : GameAction
{

    ActionResult actionResult;

    public Action1057() : base(Actions.Action1057) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {

        actionResult = new ActionResult();
        // The int comes first in the reply, so reading the strings before it would misalign every
        // value.
        actionResult[Cmd1057.SFanhui] = reader.getInt();
        actionResult[Cmd1057.BanbenV] = reader.readString();
        actionResult[Cmd1057.Gonggao] = reader.readString();

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
