/*
 * Sends RenZKey, Menpai and IsWin for action 1083 and decodes a reply of one string and seven ints
 * into an ActionResult for GetResponseData.
 */
using UnityEngine;

public class Action1083 : GameAction
{

    ActionResult actionResult;

    public Action1083() : base(Actions.Action1083) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString(Cmd1083.RenZKey, actionParam.Get<string>(Cmd1083.RenZKey));
        writer.writeString(Cmd1083.Menpai, actionParam.Get<string>(Cmd1083.Menpai));
        writer.writeInt32(Cmd1083.IsWin, actionParam.Get<int>(Cmd1083.IsWin));

    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult[Cmd1083.SFanhui] = reader.getInt();
        // CanyeZKey is the only string and sits second, after SFanhui; the six ints that follow
        // must be read in exactly this order.
        actionResult[Cmd1083.CanyeZKey] = reader.readString();
        actionResult[Cmd1083.HaoganI] = reader.getInt();
        actionResult[Cmd1083.Tongqian] = reader.getInt();
        actionResult[Cmd1083.Yanjiudian] = reader.getInt();
        actionResult[Cmd1083.Tiekuang] = reader.getInt();
        actionResult[Cmd1083.Pige] = reader.getInt();
        actionResult[Cmd1083.EXP] = reader.getInt();

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
