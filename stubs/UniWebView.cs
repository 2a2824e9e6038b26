// Stand-in for the UniWebView plug-in (a web view: nothing is drawn). It keeps the address and
// whether it shows, prints both, and lets the host stand for the page sending a message.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate void EvalJavaScriptFinishDelegate(UniWebView webView, string result);

	public event LoadCompleteDelegate OnLoadCompleted;
	public event ReceivedMessageDelegate OnReceiveMessage;

	public string url;
	public bool shown;

	public void Init(string scheme)
	{
		Reload(url);
	}

	public void Reload(string address)
	{
		url = address;
		Console.WriteLine("[webview] load " + url);
		// The load completes at once and always reports success, inside this call; the real
		// plug-in loads the page asynchronously and can report failure.
		if (OnLoadCompleted != null) OnLoadCompleted(this, true, null);
	}

	public void Show()
	{
		shown = true;
		Console.WriteLine("[webview] shown");
	}

	public void Hide()
	{
		shown = false;
		Console.WriteLine("[webview] hidden");
	}

	public void LoadHTMLString(string html, string baseUrl)
	{
		// Only the length is printed: the HTML is not loaded and baseUrl is ignored.
		Console.WriteLine("[webview] html of " + html.Length + " characters");
	}

	/// <summary>Stands for the page sending "scheme://path?key=value".</summary>
	public void ReceiveMessage(string rawMessage)
	{
		if (OnReceiveMessage != null) OnReceiveMessage(this, new UniWebViewMessage(rawMessage));
	}
}

public class UniWebViewMessage
{
	public string rawMessage;
	public string scheme = "";
	public string path = "";
	public Dictionary<string, string> args = new Dictionary<string, string>();

	public UniWebViewMessage(string raw)
	{
		rawMessage = raw;
		var sep = raw.IndexOf("://", StringComparison.Ordinal);
		if (sep < 0) return;
		scheme = raw.Substring(0, sep);
		var rest = raw.Substring(sep + 3);
		var query = rest.IndexOf('?');
		path = Uri.UnescapeDataString(query < 0 ? rest : rest.Substring(0, query));
		if (query < 0) return;
		foreach (var pair in rest.Substring(query + 1).Split('&'))
		{
			var eq = pair.IndexOf('=');
			if (eq > 0) args[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
		}
	}
}
