/*
 * Spawns floating score text from the `priceText` prefab. creatPriceText pops text at a catch
 * point, scaling 1 to 1.5 and back while hopping in place. creatPriceTextGet shows text at a fixed
 * spot and lifts it to y = 2.
 */
using UnityEngine;
using DG.Tweening;

public class PriceTextCreater : MonoBehaviour
{

    public GameObject priceText;

    public static PriceTextCreater instance;

    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void creatPriceText(Vector3 v, string text)
    {
        // The -1 z offset puts the text in front of the hook.
        GameObject go = GameObject.Instantiate(priceText, v + new Vector3(0, 0, -1), Quaternion.identity);
        go.GetComponent<TextMesh>().color = Color.white;
        go.GetComponent<TextMesh>().text = text;

        go.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.25f);
        go.transform.DOJump(go.transform.position, 0.5f, 1, 0.5f, false);
        // The 0.25 s delay starts the shrink when the grow ends.
        go.transform.DOScale(Vector3.one, 0.25f).SetDelay(0.25f);
    }

    public void creatPriceTextGet(string text)
    {
        GameObject go = GameObject.Instantiate(priceText, new Vector3(-0.6f, 2.72f, -1), Quaternion.identity);
        go.transform.localScale = Vector3.one * 0.8f;
        go.GetComponent<TextMesh>().text = text;
        go.transform.DOMoveY(2f, 1.5f).SetEase(Ease.OutCirc);
        go.transform.DOScale(Vector3.one * 1.5f, 1).SetEase(Ease.OutCirc);
        go.transform.DOScale(Vector3.one, 1).SetEase(Ease.OutCirc);
    }
}
