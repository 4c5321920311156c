/*
 * Request 1041 writes no parameters and decodes six integers followed by the "RenZKey" string.
 */
using EvlaVia;

public class Action1041 : GameAction
{
    private ActionResult actionResult;

    public Action1041()
        : base(1041)
    {
    }

    /// <summary>
    /// Nothing is written here, so no values from actionParam go into the request.
    /// </summary>
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
        actionResult["Tongqian"] = reader.getInt();
        actionResult["Yinpiao"] = reader.getInt();
        actionResult["Lingjing"] = reader.getInt();
        actionResult["QiriInt"] = reader.getInt();
        actionResult["QiriDay"] = reader.getInt();
        // The string is the last field. All six getInt calls must run first so that readString
        // starts at the right place.
        actionResult["RenZKey"] = reader.readString();
    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {

        return actionResult;
    }
}
