/*
 * Answers single-value lookups from an in-memory SQLite database that all connections in the
 * process share. The database is built once per process from the .sql scripts under
 * StreamingAssets. The constructor first calls JianKu, which runs each script on a connection kept
 * in a static field so the shared database stays alive, and then opens the instance's own
 * connection. Every typed query goes through Query, which reads one column of the row whose ZKey
 * matches and returns null for a missing row or NULL.
 */
using System;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

namespace EvlaVia
{
    /// <summary>
    /// 数据表查询。第一次使用时由 StreamingAssets 下的 SQL 文本建库（进程内共享的内存库，只建一次）；
    /// 每个实例一条连接，可同时开多个。
    /// </summary>
    public class SQLiteHelper
    {
        // 共享缓存的内存库：只要还有一条连接开着，库就在；不入连接池，关闭即真正关闭
        private const string LianjieS = "Data Source=EvlaViaData;Mode=Memory;Cache=Shared;Pooling=False";
        /// <summary>
        /// Serializes JianKu, so instances constructed at the same time on different threads cannot
        /// both run the scripts; later callers find _kuConn set and return.
        /// </summary>
        private static readonly object _suo = new object();
        // 建库的连接一直开着，保住整个进程的库
        private static SqliteConnection _kuConn;
        private SqliteConnection _conn;

        /// <summary>
        /// 打开数据库（需要时先建库）
        /// </summary>
        public SQLiteHelper()
        {
            // JianKu throws when StreamingAssets has no .sql file or a script fails, so the
            // constructor then fails before it opens a connection or sets LinS.IsSqliteOK.
            JianKu();
            _conn = new SqliteConnection(LianjieS);
            _conn.Open();
            LinS.IsSqliteOK = true;
        }

        /// <summary>
        /// 查文本列，空值或无此行为 "None"
        /// </summary>
        public string QueryString(string CoTable, string CoColumn, string CoZKey)
        {
            object v = Query(CoTable, CoColumn, CoZKey);
            // A missing row, a NULL and an empty text value all end up as an empty string here and
            // are returned as "None".
            string s = v == null ? string.Empty : Convert.ToString(v, CultureInfo.InvariantCulture);
            return s.Length == 0 ? "None" : s;
        }

        /// <summary>
        /// 查整数列，空值或无此行为 0
        /// </summary>
        public int QueryInt(string CoTable, string CoColumn, string CoZKey)
        {
            object v = Query(CoTable, CoColumn, CoZKey);
            return v == null ? 0 : Convert.ToInt32(v, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 查小数列，空值或无此行为 0
        /// </summary>
        public float QueryFloat(string CoTable, string CoColumn, string CoZKey)
        {
            object v = Query(CoTable, CoColumn, CoZKey);
            return v == null ? 0f : Convert.ToSingle(v, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 查 0/1 列，非 0 为 true
        /// </summary>
        public bool QueryBoolInt(string CoTable, string CoColumn, string CoZKey)
        {
            return QueryInt(CoTable, CoColumn, CoZKey) != 0;
        }

        /// <summary>
        /// 关闭本实例的连接
        /// </summary>
        public void SQLiteClose()
        {
            _conn.Close();
        }

        // 表名列名是代码里的标识符，键作为参数
        private object Query(string CoTable, string CoColumn, string CoZKey)
        {
            using (SqliteCommand cmd = _conn.CreateCommand())
            {
                // Table and column names cannot be bound as parameters, so Biaoshi quotes them
                // while the key is bound. Only the first matching row is read.
                cmd.CommandText = "SELECT " + Biaoshi(CoColumn) + " FROM " + Biaoshi(CoTable) + " WHERE ZKey = @key";
                cmd.Parameters.AddWithValue("@key", CoZKey);
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        return reader.GetValue(0);
                    }
                    return null;
                }
            }
        }

        private static string Biaoshi(string CoName)
        {
            // Wraps the name in double quotes and doubles any quote inside it, so a"b becomes
            // "a""b" and is read as one identifier.
            return "\"" + CoName.Replace("\"", "\"\"") + "\"";
        }

        // 按文件名顺序执行 StreamingAssets 下全部 .sql
        private static void JianKu()
        {
            lock (_suo)
            {
                if (_kuConn != null)
                {
                    return;
                }
                string[] files = Directory.GetFiles(Application.streamingAssetsPath, "*.sql");
                if (files.Length == 0)
                {
                    throw new FileNotFoundException("没有数据表：" + Application.streamingAssetsPath + " 下无 .sql 文件");
                }
                // Ordinal sorting compares character codes, so "10.sql" runs before "2.sql".
                // Scripts that depend on each other need names that sort in that order.
                Array.Sort(files, StringComparer.Ordinal);
                SqliteConnection conn = new SqliteConnection(LianjieS);
                conn.Open();
                try
                {
                    foreach (string f in files)
                    {
                        using (SqliteCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = File.ReadAllText(f);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                catch
                {
                    // 建到一半失败：关掉连接，半成品的内存库随之消失，下次重建
                    conn.Dispose();
                    throw;
                }
                // Stored only after every script has succeeded, so a failed build leaves _kuConn
                // null and the next constructor rebuilds from the start.
                _kuConn = conn;
            }
        }
    }
}
