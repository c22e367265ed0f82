/*
 * Spawns a stage's balls once the player starts it. Start begins the main BGM only the first time
 * in the session, then waits until StartFlgOn sets startFlg. After that it sets
 * Database.destroyBallNum and creates Database.ballNum balls under the panel. Each ball gets a
 * random position, colour and sideways push, which are also recorded on its Ball component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartInstantiate : MonoBehaviour {

    public GameObject ballObject;
    public GameObject panel;

    public Text stageText;

    bool startFlg;

    // Use this for initialization
    IEnumerator Start () {

        if (!Database.bgmStartFlg)
        {
            BGM.Instance.MainBgmStart();
            Database.bgmStartFlg = true;
        }


        // WaitUntil checks every frame; nothing spawns until StartFlgOn is called.
        yield return new WaitUntil(() => startFlg == true);

        // Four per ball, doubled in hard mode: 3 balls give 12, or 24 in hard mode.
        Database.destroyBallNum = Database.ballNum * 4;

        if (Database.hardModeFlg)
        {
            Database.destroyBallNum *= 2;
        }


        for (int i = 0; i < Database.ballNum; i++)
            {
                GameObject ballInstantiate = Instantiate(ballObject);
                // Integer Random.Range excludes its maximum, so x is -200..199 and y is 400..449.
                // SetParent with false keeps these values as the local position under the panel.
                ballInstantiate.transform.position = new Vector2(Random.Range(-200, 200), Random.Range(400, 450));

                ballInstantiate.transform.SetParent(panel.transform, false);

                // Every channel is at least 0.2, so no ball is close to black.
                Color ballColor = new Color(Random.Range(0.2f, 1.0f), Random.Range(0.2f, 1.0f), Random.Range(0.2f, 1.0f), 1.0f);

                ballInstantiate.GetComponent<SpriteRenderer>().color = ballColor;

                ballInstantiate.GetComponent<Ball>().ThisBallColor = ballColor;


            int randomInt;

                // Random.Range(0, 2) yields 0 or 1, choosing right or left. The push is 30..69,
                // and Ball stores it unsigned in either case.
                if (Random.Range(0, 2) == 0)
                {
                    randomInt = Random.Range(30, 70);
                    ballInstantiate.GetComponent<Rigidbody2D>().AddForce(new Vector2(randomInt, 0));
                    ballInstantiate.GetComponent<Ball>().addforcePower = randomInt;
                }
                else
                {
                    randomInt = Random.Range(30, 70);

                    ballInstantiate.GetComponent<Rigidbody2D>().AddForce(new Vector2(-randomInt, 0));
                    ballInstantiate.GetComponent<Ball>().addforcePower = randomInt;
                }
            }
        


    }


    //タップステージ
    public void StageTextChange()
    {
        // Uses the ball count as the stage number; for example, 5 balls reads "Stage 5".
        stageText.text = "Stage " + Database.ballNum;

    }

    public void StartFlgOn()
    {
        startFlg = true;
    }
}
