using UnityEngine;
using UnityEngine.UI;

public class Gem : MonoBehaviour
{
    private int oldGemNum;

    // Use this for initialization
    void Start()
    {
        GetComponent<Text>().text = "x" + Database.gemNum;
        oldGemNum = Database.gemNum;
    }

    // Update is called once per frame
    void Update()
    {
        // Redraws the text only when the count has changed.
        if (oldGemNum != Database.gemNum)
        {
            GetComponent<Text>().text = "x" + Database.gemNum;
            oldGemNum = Database.gemNum;
        }
    }
}
