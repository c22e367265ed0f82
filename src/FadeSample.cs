/*
 * Button handler asking FadeManager.Instance to load "Scene1", passing 2.0f.
 */
using UnityEngine;

public class FadeSample : MonoBehaviour {

	public void FadeScene() 
	{
		FadeManager.Instance.LoadLevel("Scene1", 2.0f); 
	}
}
