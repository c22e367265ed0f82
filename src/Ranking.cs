/*
 * Submits the player's stored best scores and stages, for normal and hard mode, to leaderboards
 * through UM_GameServiceManager, then opens the native leaderboard view. RankingButtonPush starts
 * the RankingCheck coroutine. That coroutine connects, hooks the connect and disconnect events and
 * waits while the state is CONNECTING. If the state ends up CONNECTED, it submits all four values
 * and shows the UI. OnPlayerConnected submits the same four values whenever the service raises its
 * connected event, and OnDestroy removes every handler this component adds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ranking : MonoBehaviour {

    /// <summary>
    /// Leaderboard identifiers passed to SubmitScore. They don't all match the PlayerPrefs keys
    /// they are paired with: bestStageNumber is sent with the value stored under bestStage, and
    /// hardBestStageNumber with hardBestStage.
    /// </summary>
    string bestStageNumber = "bestStageNumber";
    string bestScore = "bestScore";

    string hardBestStageNumber = "hardBestStageNumber";
    string hardBestScore = "hardBestScore";

    void Awake()
    {

    }

    /// <summary>
    /// Runs on the service's connected event and is also called directly from RankingCheck. A key
    /// missing from PlayerPrefs is submitted as 0.
    /// </summary>
    void OnPlayerConnected()
    {
        SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(bestScore,PlayerPrefs.GetInt("bestScore",0));
        SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(bestStageNumber, PlayerPrefs.GetInt("bestStage",0));

        SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(hardBestStageNumber, PlayerPrefs.GetInt("hardBestStage",0));
        SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(hardBestScore, PlayerPrefs.GetInt("hardBestScore", 0));
        
    }

    void OnPlayerDisconnected()
    {
        
    }

    void OnDestroy()
    {
        // The events are static, so without these removals the service would keep calling handlers
        // on a destroyed component.
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
        UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
    }


    public void RankingButtonPush()
    {
        StartCoroutine(RankingCheck());
    }

    IEnumerator RankingCheck()
    {
                // Connect To Game Center
                SA_Singleton<UM_GameServiceManager>.instance.Connect();

                //Adding Listners for connect / disconnect (once, however often the button is pushed)
                UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
                UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
                UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
                UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;


                // If user is already connected, then we need to directly call OnPlayer connected metod
                if (SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
                {
                    OnPlayerConnected();
                }

                //Wait For message result
                while(SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTING)
                {
                    // Polls every 0.1 s; if the state never leaves CONNECTING, the coroutine keeps
                    // waiting for as long as the object lives.
                    yield return new WaitForSeconds(.1f);
                }


                // Any other final state ends the coroutine without submitting or showing anything.
                // When the player was already connected, the four values are submitted twice, once
                // by OnPlayerConnected above and once here.
                if (SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
                {

                    //Adding new leader board submit listener.
                    UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
                    UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;

                    //Submit new Score
                    SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(bestScore, PlayerPrefs.GetInt("bestScore", 0));
                    SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(bestStageNumber,PlayerPrefs.GetInt("bestStage",0));
                    SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(hardBestStageNumber, PlayerPrefs.GetInt("hardBestStage", 0));
                    SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(hardBestScore, PlayerPrefs.GetInt("hardBestScore", 0));
                    

                    //Show LeaderBorard native UI
                    SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardsUI();

          
                 }


    }

    void HandleActionScoreSubmitted(UM_LeaderboardResult res)
    {
        if (res.IsSucceeded)
        {
            // On success, reads the all-time global score for the current player from the returned
            // leaderboard and logs it.
            UM_Score score = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
            Debug.Log("Score submitted, new player high score: " + score.LongScore);
        }
        else
        {
            // On failure, only the error code and description are logged; nothing is retried.
            Debug.Log("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
        }
    }

}
