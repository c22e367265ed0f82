/*
 * Advances to the next stage by incrementing Database.ballNum and reloading the main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Clear : MonoBehaviour
{
    public void ClearScene()
    {
        Database.ballNum++;
        SceneManager.LoadScene("main");
    }
}
