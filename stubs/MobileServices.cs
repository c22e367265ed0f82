// Stand-in for Stan's Assets Ultimate Mobile (game services, sharing) and Mobile Native Popups (the
// phone's dialogs). The game service keeps the best score of each leaderboard in memory; sharing
// prints what would be shared; a dialog prints itself when shown and waits for the player's answer,
// which the host gives with Answer.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SA_Singleton<T> where T : SA_Singleton<T>, new()
{
    static T _instance;

    public static T instance { get { return _instance ?? (_instance = new T()); } }
}

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED }

public enum UM_TimeSpan { ALL_TIME }

public enum UM_CollectionType { GLOBAL }

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected;
    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

    readonly SortedDictionary<string, long> best = new SortedDictionary<string, long>();

    public UM_ConnectionState ConnectionSate { get; private set; }

    public void Connect()
    {
        if (ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            return;
        }
        // Connects at once, without passing through CONNECTING, and raises OnPlayerConnected
        // before Connect returns; the real service connects asynchronously.
        ConnectionSate = UM_ConnectionState.CONNECTED;
        Debug.Log("game service: player connected");
        OnPlayerConnected?.Invoke();
    }

    /// <summary>Keeps the best score per leaderboard.</summary>
    public void SubmitScore(string leaderboardId, long score)
    {
        long kept;
        best[leaderboardId] = best.TryGetValue(leaderboardId, out kept) ? Math.Max(kept, score) : score;
        Debug.Log("game service: " + score + " submitted to " + leaderboardId);
        ActionScoreSubmitted?.Invoke(new UM_LeaderboardResult(new UM_Leaderboard(best[leaderboardId])));
    }

    public void ShowLeaderBoardsUI()
    {
        Debug.Log("leaderboards:");
        foreach (KeyValuePair<string, long> board in best)
        {
            Debug.Log("  " + board.Key + ": " + board.Value);
        }
    }
}

public class UM_Score
{
    public long LongScore { get; }

    public UM_Score(long score) { LongScore = score; }
}

public class UM_Leaderboard
{
    readonly long playerBest;

    public UM_Leaderboard(long playerBest) { this.playerBest = playerBest; }

    public UM_Score GetCurrentPlayerScore(UM_TimeSpan timeSpan, UM_CollectionType collection) { return new UM_Score(playerBest); }
}

public class UM_Error
{
    public int Code { get; }
    public string Description { get; }
}

public class UM_LeaderboardResult
{
    /// <summary>
    /// Error is never set in this stub, so every result reports success.
    /// </summary>
    public bool IsSucceeded { get { return Error == null; } }
    public UM_Leaderboard Leaderboard { get; }
    public UM_Error Error { get; }

    public UM_LeaderboardResult(UM_Leaderboard leaderboard) { Leaderboard = leaderboard; }
}

public static class UM_ShareUtility
{
    public static void TwitterShare(string status, Texture2D texture)
    {
        Debug.Log("share to Twitter: " + status + " [picture " + texture.width + "x" + texture.height + "]");
    }

    public static void ShareMedia(string caption, string message, Texture2D texture)
    {
        Debug.Log("share: " + caption + " / " + message + " [picture " + texture.width + "x" + texture.height + "]");
    }
}

public enum MNDialogResult { YES, NO, RATED, REMIND, DECLINED }

/// <summary>A native dialog on screen; the player's answer raises OnComplete.</summary>
public abstract class MNPopup
{
    static MNPopup open;

    public Action<MNDialogResult> OnComplete = delegate { };

    protected void Show(string title, string message, params string[] buttons)
    {
        Debug.Log("dialog: " + title + " / " + message + " [" + string.Join("] [", buttons) + "]");
        open = this;
    }

    /// <summary>The player's button on the open dialog; false when none is open.</summary>
    public static bool Answer(MNDialogResult result)
    {
        MNPopup popup = open;
        open = null;
        popup?.OnComplete(result);
        return popup != null;
    }
}

public class MobileNativeDialog : MNPopup
{
    public MobileNativeDialog(string title, string message) : this(title, message, "OK", null)
    {
    }

    public MobileNativeDialog(string title, string message, string yes, string no)
    {
        Show(title, message, no == null ? new[] { yes } : new[] { yes, no });
    }
}

public class MobileNativeRateUs : MNPopup
{
    readonly string title, message, yes, later, no;

    public MobileNativeRateUs(string title, string message) : this(title, message, "Rate", "Later", "No, thanks")
    {
    }

    public MobileNativeRateUs(string title, string message, string yes, string later, string no)
    {
        this.title = title;
        this.message = message;
        this.yes = yes;
        this.later = later;
        this.no = no;
    }

    /// <summary>
    /// This method and SetAndroidAppUrl do nothing here; the real dialog uses them to open the
    /// store page when the player rates.
    /// </summary>
    public void SetAppleId(string appleId) { }

    public void SetAndroidAppUrl(string url) { }

    public void Start()
    {
        Show(title, message, yes, later, no);
    }
}
