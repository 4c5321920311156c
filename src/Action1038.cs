/*
 * Request 1038 sends two integers, "DiUserId" and "IsUseYuanbao", and decodes the same "SFanhui"
 * and "DWListS" pair as 1037.
 */
using EvlaVia;

public class Action1038 : GameAction
{
    private ActionResult actionResult;

    public Action1038()
        : base(1038)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数

        //------------------------------------

        writer.writeInt32("DiUserId", actionParam.Get<int>("DiUserId"));
        // "IsUseYuanbao" is sent as an Int32, so a flag here is passed as an int rather than a
        // bool.
        writer.writeInt32("IsUseYuanbao", actionParam.Get<int>("IsUseYuanbao"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
        actionResult["DWListS"] = reader.readString();
    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {

        return actionResult;
    }
}
