using System;
using System.Security.Cryptography;
using System.Text;

namespace EvlaVia
{
    /// <summary>
    /// 请求校验值 HashV：版本键的 MD5，服务器按登录时给的版本键核对。
    /// </summary>
    public static class SignaVerify
    {
        /// <summary>
        /// LinS.VZkey 的 MD5（小写十六进制）
        /// </summary>
        public static string GetKeyMd5()
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(LinS.VZkey));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }
    }
}
