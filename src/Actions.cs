/// <summary>
/// 协议号：每个常量等于它的编号。
/// </summary>
public static class Actions
{
    /// <summary>协议 1054</summary>
    public const int Action1054 = 1054;
    /// <summary>协议 1055</summary>
    public const int Action1055 = 1055;
    /// <summary>协议 1056</summary>
    public const int Action1056 = 1056;
    /// <summary>协议 1057</summary>
    public const int Action1057 = 1057;
    /// <summary>协议 1058</summary>
    public const int Action1058 = 1058;
    /// <summary>协议 1081</summary>
    public const int Action1081 = 1081;
    /// <summary>协议 1082</summary>
    public const int Action1082 = 1082;
    /// <summary>协议 1083</summary>
    public const int Action1083 = 1083;
    /// <summary>协议 1084</summary>
    public const int Action1084 = 1084;
    /// <summary>协议 1085</summary>
    public const int Action1085 = 1085;
    /// <summary>协议 1086</summary>
    public const int Action1086 = 1086;
    /// <summary>协议 1087</summary>
    public const int Action1087 = 1087;
    /// <summary>协议 1088</summary>
    public const int Action1088 = 1088;
    /// <summary>协议 1089</summary>
    public const int Action1089 = 1089;
    /// <summary>协议 1200</summary>
    public const int Action1200 = 1200;
    /// <summary>协议 1201</summary>
    public const int Action1201 = 1201;
    /// <summary>协议 1202</summary>
    public const int Action1202 = 1202;
    /// <summary>协议 1203</summary>
    public const int Action1203 = 1203;
    /// <summary>协议 1204</summary>
    public const int Action1204 = 1204;
}
