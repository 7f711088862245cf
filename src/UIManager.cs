/*
 * Switches the menu, score and in-game panels. On startup, and again whenever focus returns, it
 * compares the current time with the saved "Time" string. If at least a minute has passed, it
 * shows the offline reward and sets HookManager.isDown, which blocks casting. Awake requires
 * GameManager.instance and HookManager.instance to be assigned already.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	public static UIManager instance;

	public GameObject Menu;
	public GameObject Score;
	public GameObject ScoreColletBtn;
	public GameObject InGame;
	public GameObject OfflineGet;

	public GameObject SettingBtn;

	
	void Awake()
	{
		instance = this;
		setMenuUI();

		GameManager.instance.timeSpan = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		// With no saved "Time", the default is the current span, so timeOff is zero and no reward
		// appears.
		GameManager.instance.lasttimeSpan = System.TimeSpan.Parse(PlayerPrefs.GetString("Time", GameManager.instance.timeSpan.ToString()));
		GameManager.instance.timeOff = GameManager.instance.timeSpan - GameManager.instance.lasttimeSpan;
		if (GameManager.instance.timeOff.TotalMinutes >= 1)
		{
			HookManager.instance.isDown = true;
			Debug.Log("timeOff = " + GameManager.instance.timeOff.TotalMinutes);
			setOfflineGetUI(true);
		}
	}

	void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			GameManager.instance.timeSpan = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
			GameManager.instance.lasttimeSpan = System.TimeSpan.Parse(PlayerPrefs.GetString("Time", GameManager.instance.timeSpan.ToString()));
			GameManager.instance.timeOff = GameManager.instance.timeSpan - GameManager.instance.lasttimeSpan;
			if (GameManager.instance.timeOff.TotalMinutes >= 1)
			{
				HookManager.instance.isDown = true;
				Debug.Log("timeOff = " + GameManager.instance.timeOff.TotalMinutes);
				setOfflineGetUI(true);
			}
		}
	}

	// Update is called once per frame
	void Update () {
	}

	public void setMenuUI()
	{
		Menu.SetActive (true);
		Score.SetActive (false);
		InGame.SetActive (false);
	}

	public void setScoreUI()
	{
		Menu.SetActive (false);
		Score.SetActive (true);
		InGame.SetActive (false);
	}

	public void setScoreCollectBtn(bool flag)
	{
		ScoreColletBtn.SetActive (flag);
	}

	public void setInGameUI()
	{
		Menu.SetActive (false);
		Score.SetActive (false);
		InGame.SetActive (true);

		// Any visible child of the settings button is hidden when a round starts.
		foreach (Transform child in SettingBtn.transform)
		{
			if (child.gameObject.activeSelf)
			{
				child.gameObject.SetActive(false);
			}
		}
	}

	public void setOfflineGetUI(bool b)
	{
		OfflineGet.SetActive (b);
		if (b)
		{
			GameObject go = GameObject.Find("Text_offlineMoney");
			// Uses the same minute rounding as addOfflineMoney; e.g. 12.6 minutes shows 13 ×
			// offlineGet.
			go.GetComponent<Text>().text = "+" + Mathf.RoundToInt((float)GameManager.instance.timeOff.TotalMinutes) * GameManager.instance.offlineGet +"分";
		}
	}
}
