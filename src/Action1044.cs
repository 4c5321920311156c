using EvlaVia;

public class Action1044 : GameAction
{
    private ActionResult actionResult;

    public Action1044()
        : base(1044)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数
        string NewMima=actionParam.Get<string>("NewMima");
       
        if (!isNumberic1(NewMima))
        {
            return;
        }
        string OldMima = new DESAlgorithmNew().EncodePwd(LinS.Password, ZDataHelper.DataMima);
        string MimaJM = new DESAlgorithmNew().EncodePwd(NewMima, ZDataHelper.DataMima);

        //------------------------------------
        writer.writeString("OldMima", OldMima);
        writer.writeString("NewMima", MimaJM);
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

        return actionResult;
    }

    bool isNumberic1(string _string)
    {
        if (string.IsNullOrEmpty(_string))
            return false;
        foreach (char c in _string)
        {
            if (!char.IsDigit(c))
            {
                return false;
            }

        }
        return true;

    }
}
