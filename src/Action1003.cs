/*
 * Builds and reads protocol 1003. SendParameter writes three strings: IPFZhanghao, IPFMima and
 * VZkey. DecodePackage reads two ints, SFanhui and then GuideID, into a new ActionResult, and
 * GetResponseData returns it. Read order must match the reply's field order, or the two values
 * land under the wrong keys.
 */
using EvlaVia;

/// <summary>
/// 登录，GuideID 为下一步要调的协议（1005 建角色，1006 取全部数据）
/// </summary>
public class Action1003 : GameAction
{
    private ActionResult actionResult;

    /// <summary>
    /// 协议 1003
    /// </summary>
    public Action1003()
        : base(1003)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        //添加请求参数
        writer.writeString("IPFZhanghao", actionParam.Get<string>("IPFZhanghao"));
        writer.writeString("IPFMima", actionParam.Get<string>("IPFMima"));
        writer.writeString("VZkey", actionParam.Get<string>("VZkey"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        //创建返回值对象
        actionResult = new ActionResult();

        //读取服务器返回值
        actionResult["SFanhui"] = reader.getInt();
        actionResult["GuideID"] = reader.getInt();
    }

    /// <summary>
    /// 向服务器发送请求后，将返回数据提交
    /// </summary>
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
