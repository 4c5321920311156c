/*
 * Sends RenZKey plus three ints, Level, IsWin and IsBoss, for action 1086 and decodes SFanhui,
 * EXP, PilaoDu and Tongqian as ints followed by Equip1 and Equip2 as strings.
 */
using UnityEngine;

public class Action1086 : GameAction
{

    ActionResult actionResult;

    public Action1086() : base(Actions.Action1086) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString(Cmd1086.RenZKey, actionParam.Get<string>(Cmd1086.RenZKey));
        writer.writeInt32(Cmd1086.Level, actionParam.Get<int>(Cmd1086.Level));
        writer.writeInt32(Cmd1086.IsWin, actionParam.Get<int>(Cmd1086.IsWin));
        writer.writeInt32(Cmd1086.IsBoss, actionParam.Get<int>(Cmd1086.IsBoss));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult[Cmd1086.SFanhui] = reader.getInt();
        actionResult[Cmd1086.EXP] = reader.getInt();
        actionResult[Cmd1086.PilaoDu] = reader.getInt();
        actionResult[Cmd1086.Tongqian] = reader.getInt();
        // The two strings come after all four ints, so they have to be read last.
        actionResult[Cmd1086.Equip1] = reader.readString();
        actionResult[Cmd1086.Equip2] = reader.readString();

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
