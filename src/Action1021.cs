/*
 * Request 1021 sends "RenZKey" and the integer "XYXFen", and decodes three integers followed by
 * three strings keyed "SZKey1" to "SZKey3".
 */
using EvlaVia;

public class Action1021 : GameAction
{
    private ActionResult actionResult;

    public Action1021()
        : base(1021)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数

        //------------------------------------

        writer.writeString("RenZKey", actionParam.Get<string>("RenZKey"));
        writer.writeInt32("XYXFen", actionParam.Get<int>("XYXFen"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
        actionResult["AddExp"] = reader.getInt();
        actionResult["Yanjiudian"] = reader.getInt();
        // All the integers come before the strings in the reply. The strings are read in sequence,
        // so the first one read is stored as "SZKey1".
        actionResult["SZKey1"] = reader.readString();
        actionResult["SZKey2"] = reader.readString();
        actionResult["SZKey3"] = reader.readString();

    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
