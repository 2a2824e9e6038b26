/*
 * Wraps a reward-video ad utility as a Unity component. Init creates the utility on a new
 * GameObject, initializes it with the app id, and passes this GameObject and the id to
 * setMovieRewardSrcObject. Play then asks the utility to play for the stored id. Status reports
 * arrive in MovieRewardCallback. Receiver sends each one to a handler that builds a log string and
 * raises the matching event.
 */
using System.Text;
using Ad.Extension;
using UnityEngine;
using Ad.Adfurikun;

namespace Ad.Adfurikun
{
public class AdfurikunMovie : MonoBehaviour {
    public delegate void MoveEvent(string appid, string adnetworkkey, string log);

    /// <summary>
    /// Set true only at the end of the first Init. Play refuses to run and OnDestroy skips dispose
    /// while it is false.
    /// </summary>
    public bool IsInit { get; private set; }
    public event MoveEvent OnNotPrepared;
    public event MoveEvent OnPrepareSuccess;
    public event MoveEvent OnStartPlaying;
    public event MoveEvent OnFinishedPlaying;
    public event MoveEvent OnFailedPlaying;
    public event MoveEvent OnAdClose;

    AdfurikunMovieRewardUtility utility;
    string appid;

    void OnDestroy() {
        // Dropping subscribers here keeps a late status report from reaching listeners after this
        // object is destroyed.
        OnNotPrepared = null;
        OnPrepareSuccess = null;
        OnStartPlaying = null;
        OnFinishedPlaying = null;
        OnFailedPlaying = null;
        OnAdClose = null;

        if (utility != null && IsInit)
        {
            utility.dispose();
        }
    }

    // ==============================
    // 外部メソッド
    // ==============================

    /**
     * 初期化処理
     * @param id アプリID
     */
    public void Init(string id)
    {
        appid = id;
        Debug.Log("adfurikun:ID--------------->" + appid);
        // A later Init still replaces appid, which Play then uses, but skips creating and
        // initializing the utility again.
        if (utility == null){
            Debug.Log("adfurikun--------------->Utilityset");
            utility = new GameObject().AddComponent<AdfurikunMovieRewardUtility>();
            utility.name = "AdfurikunMovieRewardUtility";
            // The utility becomes a sibling rather than a child, so destroying this object does
            // not destroy its GameObject.
            utility.transform.parent = this.transform.parent;
            utility.Init();
            utility.initializeMovieReward(appid);
            utility.setMovieRewardSrcObject(gameObject, appid);
            IsInit = true;
        }
    }

    /**
 * 動画ファイル再生
 */
    public void Play ()
    {
        if (utility == null||!IsInit)
        {
            AdDebug.LogWarning("AdfurikunMovie-------->Init Err!!!");
            return;
        }
        utility.playMovieReward(appid);
    }

    // ==============================
    // 内部メソッド
    // ==============================
    /**
 * 文字列の連結
 */

    string StringBuilder(params object[] values)
    {
        // Appends the values in order. For example, ("a1", ":準備完了") gives "a1:準備完了", and a null
        // value adds nothing.
        var builder = new StringBuilder();
        for (var i = 0; i < values.Length; i++)
        {
            builder.Append(values[i]);
        }
        return builder.ToString();
    }

    /**
     * コールバック
     */
    void MovieRewardCallback(System.Collections.ArrayList values) {
        // Expects index 0 to hold the status, 1 the app id and 2 the network key. A shorter list
        // throws, and a null id or key throws on ToString.
        AdfurikunMovieRewardUtility.ADF_MovieStatus state = (AdfurikunMovieRewardUtility.ADF_MovieStatus)values [0];
        string appid = values [1].ToString ();
        string adnetworkkey = values [2].ToString ();

        Receiver(state, appid, adnetworkkey);
    }

    /// <summary>
    /// A status with no case here is ignored and raises no event.
    /// </summary>
    void Receiver(AdfurikunMovieRewardUtility.ADF_MovieStatus state, string appid, string adnetworkkey) {
        switch (state)
        {
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.NotPrepared:
                NotPrepared(appid);
                break;

            case AdfurikunMovieRewardUtility.ADF_MovieStatus.PrepareSuccess:
                PrepareSuccess(appid);
                break;

            case AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying:
                StartPlaying(appid, adnetworkkey);
                break;

            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying:
                FinishedPlaying(appid);
                break;

            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying:
                FailedPlaying(appid);
                break;
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose:
                AdClose(appid);
                break;
        }
    }


    void NotPrepared(string appid) {
        var log = StringBuilder(appid, ":準備未完了");
        if(OnNotPrepared!=null)OnNotPrepared(appid, null, log);
    }
    void PrepareSuccess(string appid) {
        var log = StringBuilder(appid, ":準備完了");
        if(OnPrepareSuccess!=null)OnPrepareSuccess(appid,null, log);
    }
    /// <summary>
    /// Only this handler forwards the network key; the others pass null. For example, "a1" with key
    /// "n" logs "a1:再生開始(n)".
    /// </summary>
    void StartPlaying(string appid, string adnetworkkey) {
        var log = StringBuilder(appid, ":再生開始(", adnetworkkey, ")");
        if(OnStartPlaying!=null)OnStartPlaying(appid, adnetworkkey, log);
    }
    void FinishedPlaying(string appid) {
        var log = StringBuilder(appid, ":再生完了");
        if(OnFinishedPlaying!=null)OnFinishedPlaying(appid, null, log);
    }
    void FailedPlaying(string appid) {
        var log = StringBuilder(appid, ":再生失敗");
        if(OnFailedPlaying!=null)OnFailedPlaying(appid,null, log);
    }
    void AdClose(string appid) {
        var log = StringBuilder(appid, ":動画を閉じた");
        if(OnAdClose!=null)OnAdClose(appid,null,log);
    }
}
}
