/*
 * Sends RenZKey, ZhuxianZKey and the int IsWin for action 1087; after the leading SFanhui the
 * reply pairs a string key with an int count, DiziZKey with DiziCount and SkillZKey with
 * SkillCount.
 */
using UnityEngine;

// 拜师收徒，后输赢苏醒
public class Action1087 : GameAction
{  

    ActionResult actionResult;

    public Action1087() : base(Actions.Action1087) { }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString(Cmd1087.RenZKey, actionParam.Get<string>(Cmd1087.RenZKey));
        writer.writeString(Cmd1087.ZhuxianZKey, actionParam.Get<string>(Cmd1087.ZhuxianZKey));
        writer.writeInt32(Cmd1087.IsWin, actionParam.Get<int>(Cmd1087.IsWin));        
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult[Cmd1087.SFanhui] = reader.getInt();
        // Each string is immediately followed by its count, so the pairs have to be read in this
        // interleaved order.
        actionResult[Cmd1087.DiziZKey] = reader.readString();
        actionResult[Cmd1087.DiziCount] = reader.getInt();
        actionResult[Cmd1087.SkillZKey] = reader.readString();
        actionResult[Cmd1087.SkillCount] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
