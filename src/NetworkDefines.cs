/// <summary>
/// Networking definitions: error codes (0 success, negative failures), HTTP and socket push
/// callbacks, and transport and response format choices.
/// </summary>
internal enum ErrorCode
{
    Success = 0,
    ConnectError = -1,
    TimeOutError = -2
}

public interface IHttpCallback
{
    void OnHttpRespond(HttpPackage package);
}

internal enum MatchState
{
    HasSymbol = 1,
    HasMatch = 2,
    /// <summary>
    /// 3 is HasSymbol (1) plus HasMatch (2).
    /// </summary>
    HasSymbolAndMatch = 3
}

public delegate void NetPushCallback(SocketPackage package);

public enum NetworkType
{
    Http = 0,
    Socket = 1
}

public enum ResponseContentType
{
    Stream = 0,
    Json = 1
}
