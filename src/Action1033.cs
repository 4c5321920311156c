/*
 * Request 1033 sends "RenZKey", "Menpai" and the integer "SongliI", and decodes four integers from
 * the reply.
 */
using EvlaVia;

public class Action1033 : GameAction
{
    private ActionResult actionResult;

    public Action1033()
        : base(1033)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数

        //------------------------------------

        writer.writeString("RenZKey", actionParam.Get<string>("RenZKey"));
        writer.writeString("Menpai", actionParam.Get<string>("Menpai"));
        writer.writeInt32("SongliI", actionParam.Get<int>("SongliI"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
        // After "SFanhui" come "GetHaoganI", "ZYType" and "Ziyuan". They are read strictly in this
        // order, since each getInt takes the next value.
        actionResult["GetHaoganI"] = reader.getInt(); 
        actionResult["ZYType"] = reader.getInt();
        actionResult["Ziyuan"] = reader.getInt();

    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
