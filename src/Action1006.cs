/*
 * Request 1006 sends the value from SignaVerify.GetKeyMd5 under "HashV" and decodes an integer and
 * then a string from the reply into the ActionResult that GetResponseData returns.
 */
using EvlaVia;

public class Action1006 : GameAction
{
    private ActionResult actionResult;

    public Action1006()
        : base(1006)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数
        var HashV = SignaVerify.GetKeyMd5();

        //------------------------------------
        writer.writeString("HashV", HashV);
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();

        // The string follows the integer in the reply, so these two reads must stay in this order.
        actionResult["ResultS"] = reader.readString();

    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
