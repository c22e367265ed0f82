/*
 * Sets the background once at scene start: sprite 0 in normal mode and sprite 1 in hard mode, so
 * backgrounds needs at least two entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameBackGround : MonoBehaviour
{
    public Sprite[] backgrounds;

    // Use this for initialization
    void Start()
    {
        //通常モードの背景。
        if (!Database.hardModeFlg)
        {
            GetComponent<Image>().sprite = backgrounds[0];
        }
        else//ハードモードの背景。
        {
            GetComponent<Image>().sprite = backgrounds[1];
        }
    }
}
