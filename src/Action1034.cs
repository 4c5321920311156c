/*
 * Request 1034 sends "RenZKey" and the integer "MenpaiiI", and reads back "SFanhui" and the string
 * "BaowuZKey".
 */
using EvlaVia;

public class Action1034 : GameAction
{
    private ActionResult actionResult;

    public Action1034()
        : base(1034)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数

        //------------------------------------

        writer.writeString("RenZKey", actionParam.Get<string>("RenZKey"));
        writer.writeInt32("MenpaiiI", actionParam.Get<int>("MenpaiiI"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
        // The string follows the integer in the reply, so it is read with readString after getInt.
        actionResult["BaowuZKey"] = reader.readString();
       
    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {

        return actionResult;
    }
}
