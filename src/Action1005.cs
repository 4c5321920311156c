/*
 * Builds and reads protocol 1005. SendParameter writes RoleName, MenpaiName and Sex as strings and
 * MainXishu as an int32, so Sex must be supplied as a string and MainXishu as an int. The reply
 * carries only SFanhui, kept in a new ActionResult that GetResponseData returns (null before any
 * reply).
 */
using EvlaVia;

/// <summary>
/// 创建角色：掌门名、门派名、性别、擅长系
/// </summary>
public class Action1005 : GameAction
{
    private ActionResult actionResult;

    /// <summary>
    /// 协议 1005
    /// </summary>
    public Action1005()
        : base(1005)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数
        writer.writeString("RoleName", actionParam.Get<string>("RoleName"));
        writer.writeString("MenpaiName", actionParam.Get<string>("MenpaiName"));
        writer.writeString("Sex", actionParam.Get<string>("Sex"));
        writer.writeInt32("MainXishu", actionParam.Get<int>("MainXishu"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
    }

    /// <summary>
    /// 向服务器发送请求后，将返回数据提交
    /// </summary>
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
