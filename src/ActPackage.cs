/*
 * Wraps a UniWebView as a promotional page: Load builds an access URL from the server base address
 * and a decrypted stored id, then loads it, and the view's load-complete and message callbacks are
 * forwarded through this component's own events. Show and Hide toggle the web view together with
 * an optional close image, which Awake hides at start. Messages with the url scheme are turned
 * into an API address and opened outside the app. IGetHtml can instead fetch page HTML with a
 * timed wait and load it as a string.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UI;
using UnityEngine.Networking;

[RequireComponent(typeof(UniWebView))]
public class ActPackage : MonoBehaviour
{
    [SerializeField] UniWebView u_webview;

    [SerializeField] Image close;


	// Uniwebview delegate.
    public event UniWebView.LoadCompleteDelegate OnLoadComplete;
    public event UniWebView.ReceivedMessageDelegate OnReceivedMessage;
    public event UniWebView.WebViewShouldCloseDelegate OnClose;
    public event UniWebView.EvalJavaScriptFinishDelegate OnJavaScriptFinish;

	public bool IsPackage
	{
		get
		{
			var act_ad = Act.ActData.GetString("adenable") == "adon";
			// Random.Range with ints excludes the upper bound, so the roll is 1 to 9; with
			// actadrate 5, only rolls 1 to 4 pass, a 4 in 9 chance.
			var ad_rate = Act.ActData.GetInt("actadrate") > UnityEngine.Random.Range(1, 10);
			return act_ad && ad_rate;
		}
	}

    void Awake()
    {
        if (close != null)
            close.gameObject.SetActive(false);
    }

    public void Load()
    {
        // Handlers are attached before Init so that the first load and any early messages already
        // reach them.
        u_webview.OnLoadCompleted += LoadCompleted;
        u_webview.OnReceiveMessage += ReceivedMessage;
        u_webview.url = GetAccessURL();
        u_webview.Init("url");
    }

    void LoadCompleted(UniWebView webview, bool issuccess, string errmsg)
    {
        if (OnLoadComplete != null)
            OnLoadComplete(webview, issuccess, errmsg);
    }

    void ReceivedMessage(UniWebView webview, UniWebViewMessage message)
    {
        if (OnReceivedMessage != null)
            OnReceivedMessage(webview, message);

        if (message.scheme == "url")
        {
            var sb = new StringBuilder();
            sb.Append("https://game-api.example/api/escape/").Append(message.rawMessage.Replace("url://", String.Empty));
            Debug.Log("url-------------------->" + sb);
            if (!string.IsNullOrEmpty(message.rawMessage))
            {
                Application.OpenURL(sb.ToString());
            }
        }
        else if (message.scheme == "uniwebview" && string.Equals(message.path, "button") && message.args["close"] == "true")
        {

        }
    }

    /// <summary>
    ///     URLをリロードする
    /// </summary>
    public void Reload()
    {
        Reload(GetAccessURL());
    }

    /// <summary>
    ///     URLをリロードする
    /// </summary>
    /// <param name="reloadurl">リロードURL</param>
    public void Reload(string reloadurl)
    {
        u_webview.Reload(reloadurl);
    }

    /// <summary>
    /// 表示する。
    /// </summary>
    public void Show()
    {
        u_webview.Show();

        if (close != null)
            close.gameObject.SetActive(true);
    }

    /// <summary>
    /// 非表示にする。
    /// </summary>
    public void Hide()
    {
        if (close != null)
            close.gameObject.SetActive(false);

        u_webview.Hide();
    }

    string GetAccessURL()
    {
        var deviceId = "10211";

        var os = "android";
        // Any trailing slash is trimmed and "festival" removed from the base URL before the
        // endpoint and query parameters are joined.
        var url = PublicMethod.StringBuild(ServerExamination.BaseURL.TrimEnd('/').Replace("festival", String.Empty), "api/escape/actpackage.php", "?fid=", deviceId, "&os=", os, "&version=", "100", "&webviewtype=uniwebview", "&unique_id=", Crypt.Decrypt(PlayerPrefs.GetString("クッキー")));
        Debug.Log("ActWebViewURL------>URL：" + url);

        return url;
    }

    /// <summary>
    ///	HTMLの読み込み
    /// </summary>
    IEnumerator IGetHtml(string url)
    {
        var form = new WWWForm();
        using var www = new WWW(url, form);
        yield return StartCoroutine(IResponseConnect(www, 10f));

        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }

        if (string.IsNullOrEmpty(www.text))
        {
            yield break;
        }
        u_webview.LoadHTMLString(www.text, String.Empty);
    }

    /// <summary>
    /// サーバーへの通信方法
    /// </summary>
    /// <param name="www">サーバへのレスポンス結果</param>
    /// <param name="timeout">タイムアウト値</param>
    /// <returns></returns>
    IEnumerator IResponseConnect(WWW www, float timeout)
    {
        // Polls once per frame; once the timeout has passed, it stops waiting whether or not the
        // request is done, and the caller's error and text checks then decide the outcome.
        float requestTime = Time.time;

        while (!www.isDone)
        {
            if (Time.time - requestTime < timeout)
            {
                yield return null;
            }
            else
            {
                yield break;
            }
        }

        yield return www;
    }
}
