/*
 * Request 1020 sends the "RenZKey", "CanwuSkillZKey" and "XishuS" strings with a "Rongliang"
 * integer, then reads "SFanhui" and "Yanjiudian" from the reply.
 */
using EvlaVia;

public class Action1020 : GameAction
{
    private ActionResult actionResult;

    public Action1020()
        : base(1020)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数

        //------------------------------------

        writer.writeString("RenZKey", actionParam.Get<string>("RenZKey"));
        writer.writeString("CanwuSkillZKey", actionParam.Get<string>("CanwuSkillZKey"));
        // "XishuS" is sent as a string, while "Rongliang" next to it is an int; each must be set
        // in actionParam with the matching type.
        writer.writeString("XishuS", actionParam.Get<string>("XishuS"));
        writer.writeInt32("Rongliang", actionParam.Get<int>("Rongliang"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
        actionResult["Yanjiudian"] = reader.getInt();

    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
