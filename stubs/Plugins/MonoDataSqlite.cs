// Stands in for Mono.Data.Sqlite (the engine's SQLite plug-in): the few members SQLiteHelper calls, handed on to Microsoft.Data.Sqlite; connection strings use its keywords.
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    /// <summary>
    /// 数据库连接
    /// </summary>
    public class SqliteConnection : System.IDisposable
    {
        private readonly Ms.SqliteConnection _inner;

        /// <summary>
        /// 按连接串建连接（尚未打开）
        /// </summary>
        public SqliteConnection(string CoConnectionString)
        {
            _inner = new Ms.SqliteConnection(CoConnectionString);
        }

        /// <summary>
        /// 打开连接
        /// </summary>
        public void Open()
        {
            _inner.Open();
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void Close()
        {
            _inner.Close();
        }

        /// <summary>
        /// 新建属于此连接的命令
        /// </summary>
        public SqliteCommand CreateCommand()
        {
            return new SqliteCommand(_inner.CreateCommand());
        }

        /// <summary>
        /// 释放连接
        /// </summary>
        public void Dispose()
        {
            _inner.Dispose();
        }
    }

    /// <summary>
    /// SQL 命令
    /// </summary>
    public class SqliteCommand : System.IDisposable
    {
        private readonly Ms.SqliteCommand _inner;

        internal SqliteCommand(Ms.SqliteCommand CoInner)
        {
            _inner = CoInner;
            Parameters = new SqliteParameterCollection(CoInner.Parameters);
        }

        /// <summary>
        /// SQL 文本
        /// </summary>
        public string CommandText
        {
            get { return _inner.CommandText; }
            set { _inner.CommandText = value; }
        }

        /// <summary>
        /// 命令参数
        /// </summary>
        public SqliteParameterCollection Parameters { get; private set; }

        /// <summary>
        /// 执行不返回行的语句（可含多条），返回受影响行数
        /// </summary>
        public int ExecuteNonQuery()
        {
            return _inner.ExecuteNonQuery();
        }

        /// <summary>
        /// 执行查询，逐行读取
        /// </summary>
        public SqliteDataReader ExecuteReader()
        {
            return new SqliteDataReader(_inner.ExecuteReader());
        }

        /// <summary>
        /// 释放命令
        /// </summary>
        public void Dispose()
        {
            _inner.Dispose();
        }
    }

    /// <summary>
    /// 命令的参数表
    /// </summary>
    public class SqliteParameterCollection
    {
        private readonly Ms.SqliteParameterCollection _inner;

        internal SqliteParameterCollection(Ms.SqliteParameterCollection CoInner)
        {
            _inner = CoInner;
        }

        /// <summary>
        /// 加一个带值的参数，如 "@key"
        /// </summary>
        public void AddWithValue(string CoName, object CoValue)
        {
            _inner.AddWithValue(CoName, CoValue ?? System.DBNull.Value);
        }
    }

    /// <summary>
    /// 查询结果读取器
    /// </summary>
    public class SqliteDataReader : System.IDisposable
    {
        private readonly Ms.SqliteDataReader _inner;

        internal SqliteDataReader(Ms.SqliteDataReader CoInner)
        {
            _inner = CoInner;
        }

        /// <summary>
        /// 前进到下一行，没有行时为 false
        /// </summary>
        public bool Read()
        {
            return _inner.Read();
        }

        /// <summary>
        /// 该列是否为空值
        /// </summary>
        public bool IsDBNull(int CoI)
        {
            return _inner.IsDBNull(CoI);
        }

        /// <summary>
        /// 该列的值
        /// </summary>
        public object GetValue(int CoI)
        {
            return _inner.GetValue(CoI);
        }

        /// <summary>
        /// 释放读取器
        /// </summary>
        public void Dispose()
        {
            _inner.Dispose();
        }
    }
}
