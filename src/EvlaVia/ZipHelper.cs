/*
 * Turns Base64 text that holds GZip-compressed bytes back into a UTF-8 string, reading the whole
 * decompressed stream in one pass.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace EvlaVia
{
    /// <summary>
    /// 服务器压缩文本的解压
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// 解压：Base64 → GZip → UTF-8 文本
        /// </summary>
        public static string JieyaS(string CoS)
        {
            // A null argument throws ArgumentNullException and invalid Base64 throws
            // FormatException.
            using (MemoryStream _in = new MemoryStream(Convert.FromBase64String(CoS)))
            using (GZipStream _gz = new GZipStream(_in, CompressionMode.Decompress))
            using (StreamReader _sr = new StreamReader(_gz, Encoding.UTF8))
            {
                return _sr.ReadToEnd();
            }
        }
    }
}
