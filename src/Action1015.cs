/*
 * Request 1015 sends "ZKey", a "Count" integer and a "Type" string, and reads back two integers
 * stored as "SFanhui" and "Count".
 */
using EvlaVia;

public class Action1015 : GameAction
{
    private ActionResult actionResult;

    public Action1015()
        : base(1015)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数

        //------------------------------------

        writer.writeString("ZKey", actionParam.Get<string>("ZKey"));
        writer.writeInt32("Count", actionParam.Get<int>("Count"));
        writer.writeString("Type", actionParam.Get<string>("Type"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
        // This "Count" comes from the reply, not from the value that was sent, and nothing in
        // actionParam is changed.
        actionResult["Count"] = reader.getInt();
       
    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
