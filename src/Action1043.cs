/*
 * Request 1043 sends the integer "PUserId" and decodes an eleven-field reply into the
 * ActionResult.
 */
using EvlaVia;

public class Action1043 : GameAction
{
    private ActionResult actionResult;

    public Action1043()
        : base(1043)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数

        //------------------------------------

        writer.writeInt32("PUserId", actionParam.Get<int>("PUserId"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
        // Strings and integers are interleaved: "MenpaiName" is the second field and "ZhujueName"
        // the sixth, so each read call must match the type at its position.
        actionResult["MenpaiName"] = reader.readString();
        actionResult["MenpaiEXP"] = reader.getInt();
        actionResult["Zhuanshi"] = reader.getInt();
        actionResult["MenpaiShane"] = reader.getInt();
        actionResult["ZhujueName"] = reader.readString();
        actionResult["MainXishu"] = reader.getInt();
        actionResult["ZiZhi"] = reader.getInt();
        actionResult["ZhujueEXP"] = reader.getInt();
        actionResult["DWFen"] = reader.getInt();
        // "Pinzhi" is the last of the nine integers and the final field read.
        actionResult["Pinzhi"] = reader.getInt();
    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {

        return actionResult;
    }
}
