/*
 * Decodes a pushed chat package for action 1202, keeps its seven fields in an ActionResult, copies
 * them into a MessageD and hands that to the scene's chat through SceneManagerFun.
 */
using UnityEngine;
using EvlaVia;

public class Action1202 : GameAction
{
    ActionResult actionResult;
    SceneManagerFun SMF; // 保持一个防止频繁查找

    public Action1202() : base(Actions.Action1202) 
    {
        // Looked up once per action; if no object named SceneManagerFun is in the scene,
        // GetComponent is called on null and throws.
        SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {        
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        // The first four fields use literal string keys and the last three Cmd1202 keys; the int
        // casts below rely on getInt having stored ints.
        actionResult["MPName"] = reader.readString();
        actionResult["ZJName"] = reader.readString();
        actionResult["Message"] = reader.readString();
        actionResult["UserId"] = reader.getInt();
        actionResult[Cmd1202.EXP] = reader.getInt();
        actionResult[Cmd1202.DWFen] = reader.getInt();
        actionResult[Cmd1202.ZhuanshiI] = reader.getInt();

        MessageD MD = new MessageD();
        MD.MPName = actionResult["MPName"].ToString();
        MD.ZJName = actionResult["ZJName"].ToString();
        MD.Message = actionResult["Message"].ToString();
        MD.UserId = (int)actionResult["UserId"];
        MD.EXP = (int)actionResult[Cmd1202.EXP];
        MD.DWFen = (int)actionResult[Cmd1202.DWFen];
        MD.ZhuanshiI = (int)actionResult[Cmd1202.ZhuanshiI];

        // Delivery happens inside decoding, once per received package, even if nothing calls
        // GetResponseData.
        SMF.Chat.JieshouMessage(MD);  // 收到消息执行
        
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
