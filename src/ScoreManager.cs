/*
 * Holds the player's points total, writing it to PlayerPrefs "sumMoney" whenever it changes and
 * animating its label toward the new value. showMoney tallies a round's catch into `sum`;
 * addSumMoney or addSumMoney2 then banks it single or doubled and clears it. Offline earnings come
 * from GameManager's minutes away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScoreManager : MonoBehaviour {

	public static ScoreManager instance;

	public ParticleSystem ps;
	public GameObject textSumMoney;
	public GameObject textShowMoney;
	public GameObject textNiceFishing;

	/// <summary>
	/// The current round's tally, set by showMoney and zeroed once banked.
	/// </summary>
	private int sum;
	private int sumMoney;

	void Awake () {
		instance = this;
		// A missing key yields 0.
		sumMoney = PlayerPrefs.GetInt ("sumMoney");
		textSumMoney.GetComponent<TextMesh>().text = "积分:" + sumMoney.ToString();
	}

	// Update is called once per frame
	void Update () {

	}

	public void getMoney(List<Transform> tList)
	{
		StartCoroutine (showMoney (tList));
	}

    public void useMoney(int cost)
    {
      Debug.Log("useMoney: " + sumMoney + " - " + cost + " = " + (sumMoney - cost));
        StartCoroutine(subMoney(sumMoney, sumMoney - cost));
        // The stored total changes at once; only the label counts down over frames.
        sumMoney = sumMoney - cost;
        PlayerPrefs.SetInt("sumMoney", sumMoney);
    }

	public void addSumMoney()
	{
		StartCoroutine(addMoney(sumMoney,sumMoney + sum));
		sumMoney += sum;
		PlayerPrefs.SetInt("sumMoney", sumMoney);
		// Zeroing means a second banking call for the same round adds nothing.
		sum = 0;
	}

	public void addSumMoney2()
	{
		StartCoroutine(addMoney(sumMoney,sumMoney + 2*sum));
		sumMoney += 2*sum;
		PlayerPrefs.SetInt("sumMoney", sumMoney);
		sum = 0;
	}

	public void addOfflineMoney()
	{
		// E.g. offlineGet 5 and 12.6 minutes away round to 13, giving 65.
		int offlineSum = GameManager.instance.offlineGet * Mathf.RoundToInt((float)GameManager.instance.timeOff.TotalMinutes);
		StartCoroutine(addMoney(sumMoney,sumMoney + offlineSum));
		sumMoney += offlineSum;
		PlayerPrefs.SetInt("sumMoney", sumMoney);
	}

	public void addOfflineMoney2()
	{
		int offlineSum = GameManager.instance.offlineGet * 2 * Mathf.RoundToInt((float)GameManager.instance.timeOff.TotalMinutes);
		StartCoroutine(addMoney(sumMoney,sumMoney + offlineSum));
		sumMoney += offlineSum;
		PlayerPrefs.SetInt("sumMoney", sumMoney);
	}

    IEnumerator addMoney(int x, int y)
    {
        // The step is one twentieth of the change, minimum 1; 100 to 250 steps by 7 through 240,
        // then the final line sets 250 exactly.
        int z = (y - x) / 20;
        if (z <= 0)
        {
            z = 1;
        }
        for (int i = x; i <= y - z; i = i + z)
        {
            textSumMoney.GetComponent<TextMesh>().text = "积分:" + i.ToString();
            yield return new WaitForEndOfFrame();
        }
        textSumMoney.GetComponent<TextMesh>().text = "积分:" + y.ToString();
    }

    IEnumerator subMoney(int x, int y)
    {
        int z = (x - y) / 20;
        if (z <= 0)
        {
            z = 1;
        }
        for (int i = x; i >= y + z; i = i - z)
        {
            textSumMoney.GetComponent<TextMesh>().text = "积分:" + i.ToString();
            yield return new WaitForEndOfFrame();
        }
        textSumMoney.GetComponent<TextMesh>().text = "积分:" + y.ToString();
    }

    /// <summary>
    /// Adds one fish every 0.1 s, re-popping the running-total label from scale zero; after the
    /// last fish, the closing banner and the collect button appear.
    /// </summary>
    IEnumerator showMoney(List<Transform> tList)
    {
        int i = 0;
        sum = 0;
        while (i < tList.Count)
        {
            string rarityText = string.Empty;
            sum += tList[i].gameObject.GetComponent<FishManager>().getValue();
            textShowMoney.transform.localScale = Vector3.zero;
            textShowMoney.GetComponent<Text>().text = "+" + sum.ToString() + "分";
            if (tList[i].gameObject.GetComponent<FishManager>().isRate)
            {
                rarityText = "Rare!";
            }
            if (tList[i].gameObject.GetComponent<FishManager>().isGolden)
            {
                rarityText = "Golden!";
            }

            // A per-iteration copy, because OnStart runs after i++ and would otherwise read the
            // next index.
            int index = i;
            textShowMoney.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack).OnStart(() => {
                PriceTextCreater.instance.creatPriceTextGet("+" + tList[index].gameObject.GetComponent<FishManager>().getValue() + " " + rarityText);
                if (tList[index].gameObject.GetComponent<FishManager>().isRate || tList[index].gameObject.GetComponent<FishManager>().isGolden)
                {
                    LiHuaCreater.instance.creatLiHua();
                }
            });

            i++;
            yield return new WaitForSeconds(0.1f);
        }

        textNiceFishing.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
				UIManager.instance.setScoreCollectBtn(true);

		yield return new WaitForSeconds(3f);

    }
}
