/*
 * Request 1042 sends the "PHType" string and decodes a ranking reply straight into the shared
 * lists LinS.PHExpList or LinS.PHLunjianList, not into the ActionResult. The reply starts with a
 * type string and a record count, followed by that many six-field records, each read between
 * recordBegin and recordEnd. The ActionResult is created but never gets any keys.
 */
using EvlaVia;
using UnityEngine;
/// <summary>
/// 获得排行
/// </summary>
public class Action1042 : GameAction
{
    private ActionResult actionResult;

    public Action1042()
        : base(1042)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数

        //------------------------------------

        writer.writeString("PHType", actionParam.Get<string>("PHType"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        // On a failed reply, the action id, status code and description are logged, and decoding
        // stops before actionResult is assigned. GetResponseData then returns whatever
        // actionResult held before, which is null on a new instance.
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        string type = reader.readString();
        int count = reader.getInt();
        Debug.Log("b1 " + count);
        // The comparison is exact and case-sensitive: "EXP" fills PHExpList, while any other type,
        // including "exp", fills PHLunjianList.
        if (type == "EXP")
        {
            Debug.Log("b2");
            // Clearing first makes the list hold only this reply's records; with a count of 0 the
            // list is simply left empty.
            LinS.PHExpList.Clear();

            for (int i = 0; i < count; i++)
            {
                // Each record's fields are read in this order. For a count of 3, three PaihangD
                // objects are appended in reply order.
                reader.recordBegin();
                PaihangD paihangD = new PaihangD();
                paihangD.UserId = reader.getInt();
                paihangD.MenpaiName = reader.readString();
                paihangD.ZhujueName = reader.readString();
                paihangD.Zhuanshi = reader.getInt();
                paihangD.MenpaiEXP = reader.getInt();
                paihangD.DWFen = reader.getInt();

                reader.recordEnd();

                LinS.PHExpList.Add(paihangD);
            }
        }
        else
        {
            LinS.PHLunjianList.Clear();

            for (int i = 0; i < count; i++)
            {
                reader.recordBegin();
                PaihangD paihangD = new PaihangD();
                paihangD.UserId = reader.getInt();
                paihangD.MenpaiName = reader.readString();
                paihangD.ZhujueName = reader.readString();
                paihangD.Zhuanshi = reader.getInt();
                paihangD.MenpaiEXP = reader.getInt();
                paihangD.DWFen = reader.getInt();

                reader.recordEnd();

                LinS.PHLunjianList.Add(paihangD);
            }
        }



    }

    //向服务器发送请求后，将返回数据提交
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
