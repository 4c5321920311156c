/*
 * Sends RenZKey, Menpai and IsWin for action 1084, the same request layout as 1083, and reads back
 * SFanhui, CanyeZKey, CanyeCount, HaoganI and EXP.
 */
using UnityEngine;

public class Action1084 : GameAction
{

    ActionResult actionResult;

    public Action1084() : base(Actions.Action1084) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString(Cmd1084.RenZKey, actionParam.Get<string>(Cmd1084.RenZKey));
        writer.writeString(Cmd1084.Menpai, actionParam.Get<string>(Cmd1084.Menpai));
        writer.writeInt32(Cmd1084.IsWin, actionParam.Get<int>(Cmd1084.IsWin));

    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult[Cmd1084.SFanhui] = reader.getInt();
        // Reply order is int, string, then three ints; any change here has to mirror the order the
        // reply is written in.
        actionResult[Cmd1084.CanyeZKey] = reader.readString();
        actionResult[Cmd1084.CanyeCount] = reader.getInt();
        actionResult[Cmd1084.HaoganI] = reader.getInt();
        actionResult[Cmd1084.EXP] = reader.getInt();

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
