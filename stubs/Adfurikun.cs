// Stand-in for the Adfurikun video-ad plug-in: the reward video only says that it played.
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
    public void playMovieReward()
    {
        Debug.Log("ad: reward video played");
    }
}
