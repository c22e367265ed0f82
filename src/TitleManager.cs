/*
 * Drives the title screen. Start restores the three sliders from Database, localizes the bullet
 * button labels, marks the current weapon and disables bullets the player cannot afford. The
 * slider and color handlers write each change to both Database and PlayerPrefs so it persists.
 * BulletButtonPush either spends gems to unlock bullet 1 or 2, or selects a bullet and moves the
 * "Selected" marker within _selectedText. Every GameObject.Find call needs an object with that
 * exact name in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour {
	public GameObject _seObject;
	public GameObject _hardModeObject;
	/// <summary>
	/// Indexed by weapon number, so Database.weaponFlg and any balletFlg passed in must be valid
	/// indexes or the lookup throws.
	/// </summary>
	public Text[] _selectedText;

	// Use this for initialization
	void Start () 
	{
		BGM.Instance.TitleBgmStart();

		//BGMスライダーの値をリセットしておく
		GameObject.Find ("BGMSlider").GetComponent<Slider> ().value = Database.bgmValue;

		//SEスライダーの値をリセットしておく
		GameObject.Find ("SESlider").GetComponent<Slider> ().value = Database.seValue;

		//速度スライダーの値をリセットしておく
		GameObject.Find ("SpeedSlider").GetComponent<Slider> ().value = Database.playerSpeedValue;

		// English labels are first set to "Select", then overwritten below with the gem cost for
		// bullets still locked.
		if(Application.systemLanguage != SystemLanguage.Japanese){
			//弾選択ボタンテキストを設定
			GameObject.Find("NomalButtonText").GetComponent<Text>().text = "Select";
			GameObject.Find("KantuuButtonText").GetComponent<Text>().text = "Select";
			GameObject.Find("3wayButtonText").GetComponent<Text>().text = "Select";
		}

		//弾広範囲無料じゃなかったら
		if(Database.kantuuFlg == 0){
			if(Application.systemLanguage == SystemLanguage.Japanese){
				GameObject.Find("KantuuButtonText").GetComponent<Text>().text = "宝石x10";
			}else{
				GameObject.Find("KantuuButtonText").GetComponent<Text>().text = "Gem x10";
			}
		}
		//弾３WAY無料じゃなかったら
		if(Database.threewayFlg == 0){
			if(Application.systemLanguage == SystemLanguage.Japanese){
				GameObject.Find("3wayButtonText").GetComponent<Text>().text = "宝石x30";
			}else{
				GameObject.Find("3wayButtonText").GetComponent<Text>().text = "Gem x30";
			}
		}

		//選択テキスト表示
		if(Application.systemLanguage == SystemLanguage.Japanese){
			_selectedText[Database.weaponFlg].text = "選択中";
		}else{
			_selectedText[Database.weaponFlg].text = "Selected";
		}

		//最大到達面が8以上ならハードモード表示
		if(PlayerPrefs.GetInt("bestStage",0)>=8){
			_hardModeObject.SetActive(true);
		}

		//弾広範囲無料じゃなくて宝石10こ持ってなかったら選択不可能にする
		if(Database.kantuuFlg == 0 && Database.gemNum < 10){
			GameObject.Find("KantuuSelectButton").GetComponent<Button>().interactable = false;
		}
		//弾３WAY無料じゃなくて宝石30こ持ってなかったら選択不可能にする
		if(Database.threewayFlg == 0 && Database.gemNum < 30){
			GameObject.Find("3waySelectButton").GetComponent<Button>().interactable = false;
		}
	}//start

	//BGM音量変更
	public void BGMValueChange(Slider slider)
	{
		Database.bgmValue = (int)slider.value;
		PlayerPrefs.SetInt("bgmValue",(int)slider.value);
		// Volume is the stored integer divided by 10, so a slider value of 7 gives 0.7; the int
		// cast drops any fractional slider value.
		GameObject.Find ("BGM").GetComponent<AudioSource> ().volume = Database.bgmValue / 10.0f;
	}//BGMValueChange

	//SE音量変更
	public void SEValueChange(Slider slider)
	{
		Database.seValue = (int)slider.value;
		PlayerPrefs.SetInt("seValue",(int)slider.value);
		SE.Instance.GetComponent<AudioSource> ().volume = Database.seValue / 10.0f;
	}//SEValueChange

	//移動速度変更
	public void SpeedValueChange(Slider slider)
	{
		Database.playerSpeedValue = (int)slider.value;
		PlayerPrefs.SetInt("playerSpeedValue",(int)slider.value);
	}//SpeedValueChange

	//プレイヤー色変更
	public void ColorChange(string colorName)
	{
		Database.playerColor = colorName;
		PlayerPrefs.SetString("playerColor",colorName);
	}//ColorChange

	//自社アプリを紹介
	public void JishaApplyPush()
	{
		string url = string.Empty;
		//自社アプリのURL
		url = "https://play.google.com/store/apps/developer?id=Sample+Studio";
		//外部ブラウザを開いて指定されたURLのページに移動
		Application.OpenURL(url);
	}//JishaApplyPush

	//弾選択ボタンを押したら
	public void BulletButtonPush(int balletFlg)
	{
		// Pressing a locked bullet only unlocks it and does not select it; a second press falls
		// through to the else branch. With too few gems nothing happens, not even a sound.
		if(balletFlg == 1 && Database.kantuuFlg == 0){ //宝石で広範囲開放するとき
			if(Database.gemNum >= 10){
				// For example, 25 gems become 15, saved at once.
				Database.gemNum -= 10;
				PlayerPrefs.SetInt("gemNum",Database.gemNum);
				Database.kantuuFlg = 1;
				PlayerPrefs.SetInt("kantuuFlg",1);
				//ボタンを選択可能にする
				if(Application.systemLanguage == SystemLanguage.Japanese){
					GameObject.Find("KantuuButtonText").GetComponent<Text>().text = "選択";
				}else{
					GameObject.Find("KantuuButtonText").GetComponent<Text>().text = "Select";
				}
			}//if
		}else if(balletFlg == 2 && Database.threewayFlg == 0){ //宝石で3way開放するとき
			if(Database.gemNum >= 30){
				Database.gemNum -= 30;
				PlayerPrefs.SetInt("gemNum",Database.gemNum);
				Database.threewayFlg = 1;
				PlayerPrefs.SetInt("threewayFlg",1);
				//ボタンを選択可能にする
				if(Application.systemLanguage == SystemLanguage.Japanese){
					GameObject.Find("3wayButtonText").GetComponent<Text>().text = "選択";
				}else{
					GameObject.Find("3wayButtonText").GetComponent<Text>().text = "Select";
				}
			}//if
		}else{
			// Reached for bullet 0, or for 1 and 2 once unlocked; the old marker is cleared first
			// so only one label shows the selection.
			ButtonSe();
			//選択テキスト初期化
			_selectedText[Database.weaponFlg].text = string.Empty;

			//選択テキスト表示
			if(Application.systemLanguage == SystemLanguage.Japanese){
				_selectedText[balletFlg].text = "選択中";
			}else{
				_selectedText[balletFlg].text = "Selected";
			}
			Database.weaponFlg = balletFlg;
			PlayerPrefs.SetInt("weaponFlg",balletFlg);
		}//else
	}//BulletButtonPush

	//ボタン音
	public void ButtonSe()
	{
		SE.Instance.ButtonClickSeStart();
	}

}
