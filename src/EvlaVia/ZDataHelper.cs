using LitJson;

namespace EvlaVia
{
    /// <summary>
    /// 服务器数据：JSON 解析与密码加密的钥匙
    /// </summary>
    public static class ZDataHelper
    {
        /// <summary>
        /// 密码加密（DESAlgorithmNew）用的钥匙，8个字符
        /// </summary>
        public static readonly string DataMima = "Dbdzm1Mi";

        /// <summary>
        /// JSON 文本转为 JsonData
        /// </summary>
        public static JsonData ZToObj(string CoS)
        {
            return JsonMapper.ToObject(CoS);
        }
    }
}
