/*
 * Request 1012 sends "HashV" and the caller's "ZhaomuType" string, then decodes a mixed reply of
 * integers, a string and a byte.
 */
using EvlaVia;

public class Action1012 : GameAction
{
    private ActionResult actionResult;

    public Action1012()
        : base(1012)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数
        var HashV = SignaVerify.GetKeyMd5();

        //------------------------------------
        writer.writeString("HashV", HashV);
        writer.writeString("ZhaomuType", actionParam.Get<string>("ZhaomuType"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
        // The reply carries a string between the first and second integers, so this readString
        // must sit exactly here.
        actionResult["DiziZKey"] = reader.readString();
        actionResult["IsHave"] = reader.getInt();
        actionResult["Count"] = reader.getInt();
        actionResult["Yuanbao"] = reader.getInt();
        // The byte is turned into a bool: 0 gives false, and any other value, such as 1 or 255,
        // gives true.
        actionResult["IsOK"] = reader.getByte() != 0;
    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
