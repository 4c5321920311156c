/*
 * Turns a password into Base64 DES-CBC ciphertext; a null password is encrypted as empty text.
 * EncryptCbc pads with PKCS7, so a 5-byte password gives 8 bytes and 12 Base64 characters. A key
 * shorter than eight UTF-8 bytes makes the Key setter throw.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace EvlaVia
{
    /// <summary>
    /// DES 加密密码，服务器解密核对
    /// </summary>
    public class DESAlgorithmNew
    {
        /// <summary>
        /// DES-CBC 加密，钥匙与初始向量都取 CoKey 的前8个字节，结果为 Base64 文本
        /// </summary>
        public string EncodePwd(string CoMing, string CoKey)
        {
            byte[] _key = Encoding.UTF8.GetBytes(CoKey).Take(8).ToArray();
            using (DES _des = DES.Create())
            {
                _des.Key = _key;
                byte[] _mi = _des.EncryptCbc(Encoding.UTF8.GetBytes(CoMing ?? string.Empty), _key);
                return Convert.ToBase64String(_mi);
            }
        }
    }
}
