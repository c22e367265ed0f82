/*
 * Moves a dropped gem along a relative curve, 1 right and then 10 down, over five seconds with
 * easing, fades its sprite out over 2.5 seconds, and destroys it once the path ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GemDrop : MonoBehaviour
{
    // Use this for initialization
    IEnumerator Start()
    {
        transform.DOPath(new Vector3[]
        { 
            new Vector3(1,0),
            new Vector3(2,-10)
        },5f,PathType.CatmullRom,PathMode.Full3D,10).SetRelative().SetEase(Ease.OutQuad);

        GetComponent<SpriteRenderer>().DOFade(0f, 2.5f);

        yield return new WaitForSeconds(5);

        Destroy(gameObject);
    }
}
