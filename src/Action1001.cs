/*
 * Builds and reads protocol 1001. SendParameter writes DeviceID and VZkey as strings.
 * DecodePackage then reads an int SFanhui followed by the PassportId and Password strings, in the
 * order the reply carries them, into a new ActionResult. GetResponseData returns that result, or
 * null if no reply has been decoded yet.
 */
using EvlaVia;

/// <summary>
/// 注册游客账号
/// </summary>
public class Action1001 : GameAction
{
    private ActionResult actionResult;

    /// <summary>
    /// 协议 1001
    /// </summary>
    public Action1001()
        : base(1001)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数
        writer.writeString("DeviceID", actionParam.Get<string>("DeviceID"));
        writer.writeString("VZkey", actionParam.Get<string>("VZkey"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
        actionResult["PassportId"] = reader.readString();
        actionResult["Password"] = reader.readString();
    }

    /// <summary>
    /// 向服务器发送请求后，将返回数据提交
    /// </summary>
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
