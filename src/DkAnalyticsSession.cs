/*
 * Keeps one persistent component that holds analytics requests in a static queue and drains them
 * when a scene finishes loading.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using WWW = UnityEngine.WWW;
using Boomlagoon.JSON;

public class DkAnalyticsSession : MonoBehaviour
{
    private static Queue _waiting;
    private static DkAnalyticsSession _instance;

    static DkAnalyticsSession()
    {
        _waiting = new Queue();
    }

    public DkAnalyticsSession()
    {
    }

    public static DkAnalyticsSession Instance
    {
        get
        {
            if (_instance != null)
                return _instance;

            var session = FindObjectOfType<DkAnalyticsSession>();

            if (session != null)
                _instance = session;
            else
                _instance = new GameObject("DkAnalytics").AddComponent<DkAnalyticsSession>();

            // _instance is set before this call, so the SessionEvent's own Instance lookup returns
            // it instead of recursing; a session event is sent whenever the instance is resolved
            // anew.
            DkAnalyticsSdk.DkAnalytics.SessionEvent();

            return _instance;
        }
    }

    void Awake()
    {
        // Surviving scene loads keeps OnLevelWasLoaded firing, so the queue gets drained.
        DontDestroyOnLoad(this);
    }

    void OnLevelWasLoaded(int level)
    {
        while (_waiting.Count > 0)
        {
            StartCoroutine(_sendWWW((WWW) _waiting.Dequeue()));
        }
    }

    public void SendWWW(string collection, JSONObject json)
    {
        var www = new WWW(DkAnalyticsSdk.DkAnalytics.Url + "/" + collection, Encoding.UTF8.GetBytes(json.ToString()));
        // Requests only wait here; they are yielded in coroutines on the next level load.
        _waiting.Enqueue(www);
    }

    IEnumerator _sendWWW(WWW request)
    {
        yield return request;
    }
}
