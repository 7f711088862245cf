/*
 * Writes the zero-progress text in Start and again on the first Update, then only changeScore
 * rewrites it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameManager : MonoBehaviour
{
    public static InGameManager instance;
    public Text inGameText;
    public bool resetDisplay = true;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        inGameText.text = 0 + " / " + HookManager.instance.maxCount;
    }

    // Update is called once per frame
    void Update()
    {
        // Setting resetDisplay back to true makes the next frame reset the display to zero over maxCount.
        if (resetDisplay) {
            inGameText.text = 0 + " / " + HookManager.instance.maxCount;
            resetDisplay = false;
        }
    }

    public void changeScore (int current, int sum) {
        inGameText.text = current + " / " + sum;
    }
}
