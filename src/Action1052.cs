/*
 * Request 1052 sends the integer "MubiaoI" without "HashV" and reads only the "SFanhui" integer.
 */
using EvlaVia;

public class Action1052 : GameAction
{
    private ActionResult actionResult;

    public Action1052()
        : base(1052)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
     
        writer.writeInt32("MubiaoI", actionParam.Get<int>("MubiaoI"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {
        // Returns null until DecodePackage has run.
        return actionResult;
    }
}
