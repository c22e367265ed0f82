/*
 * On Start, swaps the attached Text to englishText on any non-Japanese system, leaving Japanese
 * text as authored.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalizer : MonoBehaviour
{
	[Multiline]
	public string englishText;
	public int englishFontSize;

	void Start()
	{
		Text myText = GetComponent<Text>();

		if(Application.systemLanguage != SystemLanguage.Japanese){
			myText.text = englishText;
			// Zero means keep the authored font size.
			if(englishFontSize!=0){
				myText.fontSize = englishFontSize;
			}
		}
	}
}
