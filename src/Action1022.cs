/*
 * Request 1022 sends only "RenZKey" and stores the reply's two integers as "SFanhui" and "Ziyuan".
 */
using EvlaVia;

public class Action1022 : GameAction
{
    private ActionResult actionResult;

    public Action1022()
        : base(1022)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数

        //------------------------------------

        writer.writeString("RenZKey", actionParam.Get<string>("RenZKey"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
        // DecodePackage builds a new ActionResult each time, so nothing from an earlier reply
        // carries over into this one.
        actionResult["Ziyuan"] = reader.getInt();

    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
