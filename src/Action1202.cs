using UnityEngine;
using EvlaVia;

public class Action1202 : GameAction
{
    ActionResult actionResult;
    SceneManagerFun SMF; // 保持一个防止频繁查找

    public Action1202() : base(Actions.Action1202) 
    {
        SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {        
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["MPName"] = reader.readString();
        actionResult["ZJName"] = reader.readString();
        actionResult["Message"] = reader.readString();
        actionResult["UserId"] = reader.getInt();
        actionResult[Cmd1202.EXP] = reader.getInt();
        actionResult[Cmd1202.DWFen] = reader.getInt();
        actionResult[Cmd1202.ZhuanshiI] = reader.getInt();

        MessageD MD1 = new MessageD();
        MD1.MPName = actionResult["MPName"].ToString();
        MD1.ZJName = actionResult["ZJName"].ToString();
        MD1.Message = actionResult["Message"].ToString();
        MD1.UserId = (int)actionResult["UserId"];
        MD1.EXP = (int)actionResult[Cmd1202.EXP];
        MD1.DWFen = (int)actionResult[Cmd1202.DWFen];
        MD1.ZhuanshiI = (int)actionResult[Cmd1202.ZhuanshiI];

        SMF.Chat.JieshouMessage(MD1);  // 收到消息执行
        
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
