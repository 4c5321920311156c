/*
 * Request 1036 sends only "HashV" and decodes a seven-field reply that mixes integers, a string
 * and a float.
 */
using EvlaVia;

public class Action1036 : GameAction
{
    private ActionResult actionResult;

    public Action1036()
        : base(1036)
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
        actionResult["HuiheI"] = reader.getInt();
        actionResult["MeiriHuihe"] = reader.getInt();
        actionResult["ShaneI"] = reader.getInt();
        // "HuiheJilu" is the only string. It sits between the fourth integer, "ShaneI", and
        // "PJLevel", so it must be read with readString at exactly this point.
        actionResult["HuiheJilu"] = reader.readString();
        actionResult["PJLevel"] = reader.getInt();
        // The last field is a float read with getFloat, unlike the integers before it.
        actionResult["Shouyi"] = reader.getFloat();
    }

    //向服务器发送请求后，将返回数据提交

    public override ActionResult GetResponseData()
    {

        return actionResult;
    }
}
