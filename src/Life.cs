using UnityEngine;
using UnityEngine.UI;

public class Life : MonoBehaviour
{
    public Text LifeText;

    // Use this for initialization
    void Start()
    {
        // Read once at scene load; the scene reloads after each death.
        LifeText.text = "x " + Database.lifeNum;
    }
}
