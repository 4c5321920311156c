/*
 * Request 1044 takes "NewMima" from actionParam, and only when it is all digits sends two fields:
 * the current LinS.Password and the new value, each passed through DESAlgorithmNew.EncodePwd with
 * ZDataHelper.DataMima. The reply yields "SFanhui".
 */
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
       
        // If the check fails, SendParameter returns without writing "OldMima" or "NewMima".
        if (!IsNumeric(NewMima))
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

    /// <summary>
    /// Returns false for null or empty input and for any non-digit character: "1234" passes, while
    /// "12a4" and "" fail. char.IsDigit also accepts non-ASCII decimal digits.
    /// </summary>
    bool IsNumeric(string CoS)
    {
        if (string.IsNullOrEmpty(CoS))
            return false;
        foreach (char c in CoS)
        {
            if (!char.IsDigit(c))
            {
                return false;
            }

        }
        return true;

    }
}
