/*
 * Destroys the bullet 0.6 seconds after it spawns and, unless threewayFlg is set, re-enables
 * firing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bullet : MonoBehaviour
{
    public bool threewayFlg;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.6f);

        if (!threewayFlg)
        {
            Database.bulletFlg = true;
        }

        Destroy(this.gameObject);
    }
}
