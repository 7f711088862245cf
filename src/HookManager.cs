/*
 * Runs one fishing round. A click on the background casts the hook, which tweens down to depth
 * `length` with the camera tweening alongside. When it arrives, the hook's collider turns on and
 * hook and camera rise at `speed` through their Rigidbody2D velocities, catching fish they touch.
 * Once `maxCount` fish are caught, or the hook rises above y = -10, UpHookGetFishes carries the
 * catch back to the origin and passes the list to ScoreManager. `isDown` must be false for a cast,
 * and `isUpGet` makes collection run once per ascent.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class HookManager : MonoBehaviour
{
    public static HookManager instance;

    public Camera mainCamera;

    private float speed = 5f;
    public float edgeX = 2.7f;
    public int length;
    public int maxCount;
    public int addLength;
    public int addCount;

    public bool isUpGet = true;

    private int currentCount;

    private Vector3 mousePos;

    public bool isDown;
    public bool canMove;

    public GameObject depthText;
    private Collider2D col;

    private List<Transform> fishes = new List<Transform>();

    private Ease styleDown = Ease.InOutCubic;
    private Ease styleUp = Ease.InCubic;


    void Awake()
    {
        instance = this;
        isUpGet = true;
        // PlayerPrefs.GetInt returns 0 for a missing key, so the Inspector value stays unless a
        // larger upgrade was saved; e.g. length 30 with a saved 45 becomes 45.
        if (PlayerPrefs.GetInt("hookLength") > length)
        {
            length = PlayerPrefs.GetInt("hookLength");
        }
        if (PlayerPrefs.GetInt("hookCount") > maxCount)
        {
            maxCount = PlayerPrefs.GetInt("hookCount");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The label stays blank in the top 10 units; at y = -23.6 it reads "24m".
        if (-transform.position.y < 10)
        {
            depthText.GetComponent<TextMesh>().text = string.Empty;
        }
        else
        {
            depthText.GetComponent<TextMesh>().text = (Mathf.RoundToInt(transform.position.y * -1)).ToString() + "m";
        }

        if (Input.GetMouseButtonDown(0))
        {
            // The press point in world space; the drag code uses it as the previous position.
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            col = Physics2D.OverlapPoint(mousePos);
            // A round starts only on a click that lands on the object named "background" while no
            // round is running.
            if (col.gameObject.name.Equals("background") && !this.isDown)
            {

                UIManager.instance.setInGameUI();
                FishCreater.instance.creatFish();
                this.isDown = true;
                // Resetting the catch counter lets the maxCount test in OnCollisionEnter2D start
                // from zero each round.
                this.currentCount = 0;
                shuaiganAction.instance.ShuaiGan();

                HookDown();
                canMove = true;
            }
        }
        if (canMove && Input.GetMouseButton(0))
        {
            // Movement is the pointer's world-space change since the last frame, times 1.6,
            // clamped to ±edgeX; e.g. x 2.5 with delta 0.3 gives 2.98, clamped to 2.7.
            var delta = Camera.main.ScreenToWorldPoint(Input.mousePosition) - mousePos;

            float newX = transform.position.x + delta.x * 1.6f;
            if (newX < -this.edgeX)
            {
                newX = -this.edgeX;
            }
            if (newX > this.edgeX)
            {
                newX = this.edgeX;
            }

            transform.position = new Vector3(newX, transform.position.y, transform.position.z);
            // Storing the new pointer position keeps the next frame's delta incremental.
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        // isUpGet only turns false when the descent ends, so this fires on the way up; setting it
        // true stops a repeat collection on later frames.
        if (transform.position.y > -10f && !this.isUpGet)
        {
            Debug.Log("hook: " + transform.position);
            this.isUpGet = true;
            UpHookGetFishes();
        }
    }

    public void HookDown()
    {
        // Clears the last round's fish, which UpHookGetFishes parented here; Destroy takes effect
        // at frame end, so childCount and indices stay stable through the loop.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.name.Equals("line") || transform.GetChild(i).gameObject.name.Equals("depthText"))
            {
                continue;
            }
            Destroy(transform.GetChild(i).gameObject);
        }

        // A new list, not a cleared one, so the list already handed to ScoreManager's coroutine
        // keeps its contents.
        fishes = new List<Transform>();

        // Hook and camera share duration and ease so they stay aligned; the ascent starts and
        // collection is armed only after the hook reaches the bottom.
        transform.DOMoveY(-length, 3f).SetEase(styleDown).OnComplete(() =>
        {
        			HookUp();
        			isUpGet = false;
        });
        mainCamera.transform.DOMoveY(-length, 3f).SetEase(styleDown);
    }

    public void HookUp()
    {
        // The collider is on only while rising, so fish are caught only on the way up.
        GetComponent<Collider2D>().enabled = true;
        GetComponent<Rigidbody2D>().velocity = Vector2.up * speed;
        mainCamera.GetComponent<Rigidbody2D>().velocity = Vector2.up * speed;
    }

    // The menu's upgrade buttons, each with its cost; nothing happens when the total is short.
    public void buyLength(int cost)
    {
        if (pay(cost))
        {
            // E.g. length 30 with addLength 10 becomes 40 and is saved.
            length += addLength;
            PlayerPrefs.SetInt("hookLength", length);
        }
    }

    public void buyCount(int cost)
    {
        if (pay(cost))
        {
            maxCount += addCount;
            PlayerPrefs.SetInt("hookCount", maxCount);
            InGameManager.instance.resetDisplay = true;
        }
    }

    /// <summary>
    /// Reads the saved total, which ScoreManager writes on each change; if it is short, nothing is
    /// deducted.
    /// </summary>
    private bool pay(int cost)
    {
        if (PlayerPrefs.GetInt("sumMoney") < cost)
        {
            return false;
        }
        ScoreManager.instance.useMoney(cost);
        return true;
    }

    public void getFishes(List<Transform> tList)
    {
        ScoreManager.instance.getMoney(tList);
    }

    /// <summary>
    /// Each Fish-tagged contact counts once toward maxCount; Golden overrides Rare because it is
    /// checked second.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        string rarityText = string.Empty;
        if (collision.gameObject.CompareTag("Fish"))
        {
            currentCount++;
            InGameManager.instance.changeScore(currentCount, maxCount);
            fishes.Add(collision.gameObject.transform);

            if (collision.gameObject.GetComponent<FishManager>().isRate)
            {
                rarityText = "Rare!";
            }
            if (collision.gameObject.GetComponent<FishManager>().isGolden)
            {
                rarityText = "Golden!";
                lightBoomCreater.instance.creatLightBoom(this.transform.position);
            }
            PriceTextCreater.instance.creatPriceText(this.transform.position, "+" + collision.gameObject.GetComponent<FishManager>().getValue() + " " + rarityText);

            if (currentCount == maxCount)
            {
                // Setting isUpGet first stops Update's depth check from running collection a
                // second time.
                this.isUpGet = true;
                UpHookGetFishes();
            }
        }
    }

    public void UpHookGetFishes()
    {
        // Stops the physics ascent and parents the fish so they ride with the hook during the
        // 3-second tween back to the origin.
        canMove = false;
        GetComponent<Collider2D>().enabled = false;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        mainCamera.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        foreach (Transform trans in fishes)
        {
            trans.SetParent(transform);
        }

        transform.DOMove(Vector3.zero, 3f).SetEase(styleUp).OnComplete(() =>
        {
        			shuaiganAction.instance.ShuaiGan();
        			InGameManager.instance.resetDisplay = true;
        			UIManager.instance.setScoreUI();
        			foreach (Transform t in fishes)
        			{
        				t.gameObject.GetComponent<HingeJoint2D>().enabled = false;
        				t.gameObject.GetComponent<Rigidbody2D>().gravityScale = 1f;
        				// The launch velocity has x in [-1.5, 1.5] and y = 10, with gravity on,
        				// while each fish shrinks to zero over 1.7 s.
        				t.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-0.15f, 0.15f), 1) * 10;
        				t.DOScale(Vector3.zero, 1.7f).SetEase(Ease.InExpo).OnComplete(() =>
        				   {
        				   });
        			}
        			FishCreater.instance.destroyFish();
        			getFishes(fishes);
        });
        mainCamera.transform.DOMoveY(0, 3f).SetEase(styleUp).OnComplete(() =>
        {
        });
    }



}
