/*
 * Sends RenZKey with the ints Shili and IsWin for action 1085; the reply is seven ints, SFanhui
 * followed by HaoganI, Tongqian, Shengwang, Yanjiudian, Tiekuang and Pige.
 */
using UnityEngine;

public class Action1085 : GameAction
{

    ActionResult actionResult;

    public Action1085() : base(Actions.Action1085) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString(Cmd1085.RenZKey, actionParam.Get<string>(Cmd1085.RenZKey));
        writer.writeInt32(Cmd1085.Shili, actionParam.Get<int>(Cmd1085.Shili));
        writer.writeInt32(Cmd1085.IsWin, actionParam.Get<int>(Cmd1085.IsWin));
    }

    protected override void DecodePackage(NetReader reader)
    {
        // Unlike 1083, this reply holds no string, so every field is taken with getInt.
        actionResult = new ActionResult();
        actionResult[Cmd1085.SFanhui] = reader.getInt();
        actionResult[Cmd1085.HaoganI] = reader.getInt();
        actionResult[Cmd1085.Tongqian] = reader.getInt();
        actionResult[Cmd1085.Shengwang] = reader.getInt();
        actionResult[Cmd1085.Yanjiudian] = reader.getInt();
        actionResult[Cmd1085.Tiekuang] = reader.getInt();
        actionResult[Cmd1085.Pige] = reader.getInt();

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
