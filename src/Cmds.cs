/// <summary>
/// 协议 1054 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1054
{
    /// <summary>校验值</summary>
    public const string HashV = "HashV";
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>对手串</summary>
    public const string DWListS = "DWListS";
    /// <summary>挑战次数</summary>
    public const string TZCount = "TZCount";
    /// <summary>对手掌门模型</summary>
    public const string MXI = "MXI";
}

/// <summary>
/// 协议 1055 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1055
{
    /// <summary>人物键</summary>
    public const string RenZKey = "RenZKey";
    /// <summary>装备键</summary>
    public const string ZKey = "ZKey";
    /// <summary>等级</summary>
    public const string Level = "Level";
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>银票</summary>
    public const string Yinpiao = "Yinpiao";
    /// <summary>资源</summary>
    public const string Ziyuan = "Ziyuan";
}

/// <summary>
/// 协议 1056 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1056
{
    /// <summary>校验值</summary>
    public const string HashV = "HashV";
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>压缩的账号数据</summary>
    public const string ResultS = "ResultS";
}

/// <summary>
/// 协议 1057 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1057
{
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>版本号</summary>
    public const string BanbenV = "BanbenV";
    /// <summary>公告</summary>
    public const string Gonggao = "Gonggao";
}

/// <summary>
/// 协议 1058 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1058
{
    /// <summary>新擅长系</summary>
    public const string NewXishu = "NewXishu";
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>转世次数</summary>
    public const string ZhuanshiI = "ZhuanshiI";
    /// <summary>门派经验</summary>
    public const string MenpaiEXP = "MenpaiEXP";
    /// <summary>擅长系</summary>
    public const string MainXishu = "MainXishu";
}

/// <summary>
/// 协议 1081 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1081
{
    /// <summary>人物键</summary>
    public const string RenZKey = "RenZKey";
    /// <summary>请教对象</summary>
    public const string QingjiaoRenZKey = "QingjiaoRenZKey";
    /// <summary>是否获胜</summary>
    public const string IsWin = "IsWin";
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>残页键</summary>
    public const string CanyeZKey = "CanyeZKey";
    /// <summary>残页数</summary>
    public const string CanyeCount = "CanyeCount";
}

/// <summary>
/// 协议 1082 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1082
{
    /// <summary>人物键</summary>
    public const string RenZKey = "RenZKey";
    /// <summary>偷学对象</summary>
    public const string TouxueRenZKey = "TouxueRenZKey";
    /// <summary>小游戏分数</summary>
    public const string XYXFen = "XYXFen";
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>残页键</summary>
    public const string CanyeZKey = "CanyeZKey";
    /// <summary>好感降低</summary>
    public const string HaoganJDI = "HaoganJDI";
}

/// <summary>
/// 协议 1083 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1083
{
    /// <summary>人物键</summary>
    public const string RenZKey = "RenZKey";
    /// <summary>门派</summary>
    public const string Menpai = "Menpai";
    /// <summary>是否获胜</summary>
    public const string IsWin = "IsWin";
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>残页键</summary>
    public const string CanyeZKey = "CanyeZKey";
    /// <summary>好感</summary>
    public const string HaoganI = "HaoganI";
    /// <summary>铜钱</summary>
    public const string Tongqian = "Tongqian";
    /// <summary>研究点</summary>
    public const string Yanjiudian = "Yanjiudian";
    /// <summary>铁矿</summary>
    public const string Tiekuang = "Tiekuang";
    /// <summary>皮革</summary>
    public const string Pige = "Pige";
    /// <summary>经验</summary>
    public const string EXP = "EXP";
}

/// <summary>
/// 协议 1084 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1084
{
    /// <summary>人物键</summary>
    public const string RenZKey = "RenZKey";
    /// <summary>门派</summary>
    public const string Menpai = "Menpai";
    /// <summary>是否获胜</summary>
    public const string IsWin = "IsWin";
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>残页键</summary>
    public const string CanyeZKey = "CanyeZKey";
    /// <summary>残页数</summary>
    public const string CanyeCount = "CanyeCount";
    /// <summary>好感</summary>
    public const string HaoganI = "HaoganI";
    /// <summary>经验</summary>
    public const string EXP = "EXP";
}

/// <summary>
/// 协议 1085 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1085
{
    /// <summary>人物键</summary>
    public const string RenZKey = "RenZKey";
    /// <summary>势力</summary>
    public const string Shili = "Shili";
    /// <summary>是否获胜</summary>
    public const string IsWin = "IsWin";
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>好感</summary>
    public const string HaoganI = "HaoganI";
    /// <summary>铜钱</summary>
    public const string Tongqian = "Tongqian";
    /// <summary>声望</summary>
    public const string Shengwang = "Shengwang";
    /// <summary>研究点</summary>
    public const string Yanjiudian = "Yanjiudian";
    /// <summary>铁矿</summary>
    public const string Tiekuang = "Tiekuang";
    /// <summary>皮革</summary>
    public const string Pige = "Pige";
}

/// <summary>
/// 协议 1086 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1086
{
    /// <summary>人物键</summary>
    public const string RenZKey = "RenZKey";
    /// <summary>等级</summary>
    public const string Level = "Level";
    /// <summary>是否获胜</summary>
    public const string IsWin = "IsWin";
    /// <summary>是否首领</summary>
    public const string IsBoss = "IsBoss";
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>经验</summary>
    public const string EXP = "EXP";
    /// <summary>精力</summary>
    public const string PilaoDu = "PilaoDu";
    /// <summary>铜钱</summary>
    public const string Tongqian = "Tongqian";
    /// <summary>掉落装备一</summary>
    public const string Equip1 = "Equip1";
    /// <summary>掉落装备二</summary>
    public const string Equip2 = "Equip2";
}

/// <summary>
/// 协议 1087 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1087
{
    /// <summary>人物键</summary>
    public const string RenZKey = "RenZKey";
    /// <summary>主线键</summary>
    public const string ZhuxianZKey = "ZhuxianZKey";
    /// <summary>是否获胜</summary>
    public const string IsWin = "IsWin";
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>弟子键</summary>
    public const string DiziZKey = "DiziZKey";
    /// <summary>弟子碎片数</summary>
    public const string DiziCount = "DiziCount";
    /// <summary>功夫键</summary>
    public const string SkillZKey = "SkillZKey";
    /// <summary>功夫残页数</summary>
    public const string SkillCount = "SkillCount";
}

/// <summary>
/// 协议 1088 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1088
{
    /// <summary>是否获胜</summary>
    public const string IsWin = "IsWin";
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>当前段位分</summary>
    public const string NowDWFen = "NowDWFen";
}

/// <summary>
/// 协议 1089 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1089
{
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
    /// <summary>铜钱</summary>
    public const string Tongqian = "Tongqian";
    /// <summary>阅历</summary>
    public const string Yueli = "Yueli";
    /// <summary>英雄令</summary>
    public const string Yingxiongling = "Yingxiongling";
    /// <summary>江湖路层数</summary>
    public const string JHLInt = "JHLInt";
    /// <summary>研究点</summary>
    public const string Yanjiudian = "Yanjiudian";
}

/// <summary>
/// 协议 1200 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1200
{
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
}

/// <summary>
/// 协议 1202 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1202
{
    /// <summary>经验</summary>
    public const string EXP = "EXP";
    /// <summary>段位分</summary>
    public const string DWFen = "DWFen";
    /// <summary>转世次数</summary>
    public const string ZhuanshiI = "ZhuanshiI";
}

/// <summary>
/// 协议 1203 的键名：每个常量等于它的名字。
/// </summary>
public static class Cmd1203
{
    /// <summary>返回码</summary>
    public const string SFanhui = "SFanhui";
}
