/*
 * Captures the current screen and shares it, with a score message and both store links, through
 * UM_ShareUtility: to Twitter or through ShareMedia. Each button starts a coroutine. The coroutine
 * waits for the end of the frame and copies the screen into a temporary texture. It then picks
 * Japanese or English text from the system language, shares, and destroys the texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Share : MonoBehaviour {

    string iosUrl = "https://app.example/ios";
    string androidUrl = "https://app.example/android";
    

    public void TwitterButtonPush()
    {
        
        StartCoroutine(PostTwitterScreenshot());

    }
    
	public void LineButtonPush()
    {
        StartCoroutine(PostScreenshot());
    }

    IEnumerator PostTwitterScreenshot()
    {

        // ReadPixels reads the frame that has been rendered, which is complete only after
        // WaitForEndOfFrame.
        yield return new WaitForEndOfFrame();

        // Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        int height = Screen.height;
        // RGB24 without mipmaps uses 3 bytes per pixel; a 1080×1920 screen needs about 6.2 MB.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

       
        if (Application.systemLanguage == SystemLanguage.Japanese) {
            
            UM_ShareUtility.TwitterShare("スコア" + Database.newScore  + "点まで行ったよ！ #SplitCircle \n[iPhone] " + iosUrl + " \n[Android] " + androidUrl, tex);
        }
        else {
           

            UM_ShareUtility.TwitterShare("It went up to " + Database.newScore + " point score #SplitCircle \n[iPhone] " + iosUrl + " \n[Android] " + androidUrl, tex);

        }

        // Textures are native resources that garbage collection does not free, so this one is
        // destroyed right after the share call returns.
        Destroy(tex);
    }

    IEnumerator PostScreenshot()
    {

        yield return new WaitForEndOfFrame();

        // Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        if (Application.systemLanguage == SystemLanguage.Japanese) {
            UM_ShareUtility.ShareMedia("SplitCircleってアプリ！", "スコア" + Database.newScore + "点まで行った…！ \n[iPhone] " + iosUrl + " \n[Android] " + androidUrl, tex);
        }
        else {
            UM_ShareUtility.ShareMedia("App SplitCircle", "It went up to " + Database.newScore + " point score \n[iPhone] " + iosUrl + " \n[Android] " + androidUrl, tex);
        }
        
        Destroy(tex);
    }



}
