/*
 * Sends two character keys, RenZKey and QingjiaoRenZKey, plus an int IsWin for action 1081; the
 * reply holds SFanhui, the string CanyeZKey and the int CanyeCount.
 */
using UnityEngine;

// 挑拣弟子调教
public class Action1081 : GameAction
{

    ActionResult actionResult;

    public Action1081() : base(Actions.Action1081) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString(Cmd1081.RenZKey, actionParam.Get<string>(Cmd1081.RenZKey));
        writer.writeString(Cmd1081.QingjiaoRenZKey, actionParam.Get<string>(Cmd1081.QingjiaoRenZKey));
        // IsWin travels as an int rather than a bool, so callers put an int into actionParam under
        // this key.
        writer.writeInt32(Cmd1081.IsWin, actionParam.Get<int>(Cmd1081.IsWin));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult[Cmd1081.SFanhui] = reader.getInt();
        actionResult[Cmd1081.CanyeZKey] = reader.readString();
        actionResult[Cmd1081.CanyeCount] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
