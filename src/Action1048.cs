/*
 * Request 1048 sends the integer "CoI" and decodes five integers: "SFanhui", then "Yinpiao",
 * "MenpaiEXP", "Yanjiudian" and "Yueli".
 */
using EvlaVia;

public class Action1048 : GameAction
{
    private ActionResult actionResult;

    public Action1048()
        : base(1048)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数

        //------------------------------------

        writer.writeInt32("CoI", actionParam.Get<int>("CoI"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值

        actionResult["SFanhui"] = reader.getInt();
        actionResult["Yinpiao"] = reader.getInt();
        actionResult["MenpaiEXP"] = reader.getInt();
        actionResult["Yanjiudian"] = reader.getInt();
        // "Yueli" is the fifth integer read. The keys follow the reply's order, so inserting a
        // read earlier would shift every later value.
        actionResult["Yueli"] = reader.getInt();

    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
