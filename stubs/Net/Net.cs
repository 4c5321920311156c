// Stands in for the client networking framework's Net: sends requests over HTTP on a background task and
// hands the replies to the request classes on the main thread in the next frame, and the server's pushes as they are polled.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// The network layer: a MonoBehaviour on a DontDestroyOnLoad object. It keeps the session that login
/// hands back and sends it with every later request, and polls the server for pushes.
/// </summary>
public class Net : MonoBehaviour
{
    /// <summary>Simulated seconds between two push polls.</summary>
    private const float PushInterval = 0.5f;

    private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
    private static Net _instance;

    private readonly ConcurrentQueue<HttpPackage> _arrived = new ConcurrentQueue<HttpPackage>();
    private readonly ConcurrentQueue<SocketPackage> _pushes = new ConcurrentQueue<SocketPackage>();
    private readonly List<HttpPackage> _waiting = new List<HttpPackage>();
    private readonly List<KeyValuePair<int, Task>> _posts = new List<KeyValuePair<int, Task>>();
    private string _session;
    private int _frame;
    private float _nextPoll;
    private int _polling;

    /// <summary>The network layer, created on first use.</summary>
    public static Net Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("Net");
                _instance = go.AddComponent<Net>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Sends action actionId: creates the class "Action" + id, lets it write its parameters and posts
    /// them. On the next frame the class decodes the reply and callback gets GetResponseData(); a
    /// transport failure or an undecodable reply gives null. showLoading: the caller shows a loading
    /// tip, so failures are logged as errors rather than warnings.
    /// </summary>
    public void Send(int actionId, Action<ActionResult> callback, ActionParam actionParam = null, bool showLoading = false)
    {
        HttpPackage package = new HttpPackage { Callback = callback, ShowLoading = showLoading, Frame = _frame };
        try
        {
            Type type = typeof(Net).Assembly.GetType("Action" + actionId);
            if (type == null)
            {
                throw new InvalidOperationException("no class Action" + actionId);
            }
            package.Action = (GameAction)Activator.CreateInstance(type);
            NetWriter writer = new NetWriter(actionId);
            package.Action.WriteRequest(writer, actionParam);
            if (NetWriter.Url == null)
            {
                throw new InvalidOperationException("no server address (GAME_SERVER)");
            }
            string url = NetWriter.Url;
            string body = writer.ToBody();
            string session = _session;
            _posts.Add(new KeyValuePair<int, Task>(_frame, Task.Run(() => Post(package, url, body, session))));
        }
        catch (Exception e)
        {
            package.Error = "Action" + actionId + ": " + e.Message;
            _arrived.Enqueue(package);
        }
    }

    private async Task Post(HttpPackage package, string url, string body, string session)
    {
        try
        {
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url))
            {
                request.Content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded");
                if (session != null)
                {
                    request.Headers.Add("Session", session);
                }
                using (HttpResponseMessage response = await _http.SendAsync(request))
                {
                    response.EnsureSuccessStatusCode();
                    package.Data = await response.Content.ReadAsByteArrayAsync();
                    IEnumerable<string> values;
                    if (response.Headers.TryGetValues("Session", out values))
                    {
                        package.Session = values.First();
                    }
                }
            }
        }
        catch (Exception e)
        {
            package.Error = "Action" + package.Action.ActionId + ": " + e.Message;
        }
        _arrived.Enqueue(package);
    }

    private async Task Poll(string url, string session)
    {
        try
        {
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url + "push"))
            {
                request.Headers.Add("Session", session);
                using (HttpResponseMessage response = await _http.SendAsync(request))
                {
                    response.EnsureSuccessStatusCode();
                    BinaryReader reader = new BinaryReader(new MemoryStream(await response.Content.ReadAsByteArrayAsync()));
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        _pushes.Enqueue(new SocketPackage(reader.ReadBytes(reader.ReadInt32())));
                    }
                }
            }
        }
        catch (Exception)
        {
            // 下次再取
        }
        Interlocked.Exchange(ref _polling, 0);
    }

    private void Update()
    {
        // 本帧之前发出的请求都在本帧得到回复（或超时的失败），与机器快慢无关
        Task.WaitAll(_posts.Where(p => p.Key < _frame).Select(p => p.Value).ToArray());
        _posts.RemoveAll(p => p.Key < _frame);
        HttpPackage package;
        while (_arrived.TryDequeue(out package))
        {
            _waiting.Add(package);
        }
        // 只处理在本帧之前发出的请求
        List<HttpPackage> ready = _waiting.Where(p => p.Frame < _frame).ToList();
        _waiting.RemoveAll(p => p.Frame < _frame);
        foreach (HttpPackage p in ready)
        {
            Deliver(p);
        }
        SocketPackage push;
        while (_pushes.TryDequeue(out push))
        {
            DecodePush(push);
        }
        if (_session != null && NetWriter.Url != null && Time.time >= _nextPoll && Interlocked.CompareExchange(ref _polling, 1, 0) == 0)
        {
            _nextPoll = Time.time + PushInterval;
            string url = NetWriter.Url;
            string session = _session;
            Task.Run(() => Poll(url, session));
        }
        _frame++;
    }

    private void Deliver(HttpPackage package)
    {
        ActionResult result = null;
        if (package.Data != null)
        {
            if (package.Session != null)
            {
                _session = package.Session;
            }
            try
            {
                NetReader reader = new NetReader(package.Data);
                package.Action.ReadReply(reader);
                result = package.Action.GetResponseData();
            }
            catch (Exception e)
            {
                package.Error = "Action" + package.Action.ActionId + " reply: " + e.Message;
            }
        }
        if (package.Error != null)
        {
            if (package.ShowLoading)
            {
                Debug.LogError(package.Error);
            }
            else
            {
                Debug.LogWarning(package.Error);
            }
        }
        if (package.Callback != null)
        {
            package.Callback(result);
        }
    }

    private void DecodePush(SocketPackage push)
    {
        try
        {
            NetReader reader = new NetReader(push.Data);
            Type type = typeof(Net).Assembly.GetType("Action" + reader.ActionId);
            if (type == null)
            {
                Debug.LogWarning("push " + reader.ActionId + ": no class Action" + reader.ActionId);
                return;
            }
            GameAction action = (GameAction)Activator.CreateInstance(type);
            action.ReadReply(reader);
        }
        catch (Exception e)
        {
            Debug.LogError("push: " + (e.InnerException ?? e).Message);
        }
    }
}
