/*
 * Shows Database.newScore in scoreText, first after a two-second delay and then whenever it
 * changes to a non-zero value, replaying this object's DOTween animations on each change.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {

    public Text scoreText;
    int oldScore;


    // Use this for initialization
    IEnumerator Start () {
        oldScore = Database.newScore;
        yield return new WaitForSeconds(2);
        scoreText.text = "Score: " + Database.newScore;
    }

    void Update()
    {
        if (oldScore != Database.newScore && Database.newScore != 0) {

            scoreText.text = "Score: " + Database.newScore;
            oldScore = Database.newScore;
            DOTween.Restart(this.gameObject,true);
        }
    }
		
}
