/*
 * Request 1011 sends the GetKeyMd5 value as "HashV" plus the caller's "JianzhuInt" integer, and
 * reads four integers back into the result under fixed keys.
 */
using EvlaVia;

public class Action1011 : GameAction
{
    private ActionResult actionResult;

    public Action1011()
        : base(1011)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数
        var HashV = SignaVerify.GetKeyMd5();
     
        //------------------------------------
        writer.writeString("HashV", HashV);
        // The "JianzhuInt" value is taken from actionParam with Get<int> and written unchanged.
        writer.writeInt32("JianzhuInt", actionParam.Get<int>("JianzhuInt"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
        // The reads continue in reply order after "SFanhui": "Tongqian", "Yinpiao", then "Level".
        // Swapping these lines would put values under the wrong keys.
        actionResult["Tongqian"] = reader.getInt();
        actionResult["Yinpiao"] = reader.getInt();
        actionResult["Level"] = reader.getInt();
    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
