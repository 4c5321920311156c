/*
 * Request 1051 sends only "HashV" and decodes seven integers, from "SFanhui" through "PJLevel".
 */
using EvlaVia;

public class Action1051 : GameAction
{
    private ActionResult actionResult;

    public Action1051()
        : base(1051)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {  
        // The value from SignaVerify.GetKeyMd5 is written unchanged as the only parameter.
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
        actionResult["MubiaoI"] = reader.getInt();
        actionResult["Wanchengdu"] = reader.getInt();
        actionResult["HuiheI"] = reader.getInt();
        actionResult["MeiriHuihe"] = reader.getInt();

        // "ShaneI" and "PJLevel" are read after "MeiriHuihe". The keys are bound by position, so
        // this order must match the reply.
        actionResult["ShaneI"] = reader.getInt();
        actionResult["PJLevel"] = reader.getInt();
     


    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
