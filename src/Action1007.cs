/*
 * Request 1007 sends no parameters. Decoding stores the returned integer as "UserId" and then
 * calls JieshouTiren on the scene's SceneManagerFun component.
 */
using UnityEngine;
using EvlaVia;

public class Action1007: GameAction
{
    private ActionResult actionResult;
    private SceneManagerFun SMF;
    public Action1007()
        : base(1007)
    {
        
        // A GameObject named "SceneManagerFun" must be in the scene when this action is built; if
        // there is none, Find returns null and GetComponent throws.
        SMF = UnityEngine.GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值

        actionResult["UserId"] = reader.getInt();
        SMF.JieshouTiren();
    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
