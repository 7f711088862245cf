/*
 * Drives one fish: Start pushes it left or right once, and collisions do the rest. Edge hits flip
 * its facing, while a hook hit turns it into a catch that hangs by a hinge joint from the hook
 * found in Awake. setGolden swaps the visible child model, and getValue returns the score held in
 * value.
 */
using UnityEngine;

public class FishManager : MonoBehaviour
{
    private bool first = true;
    public GameObject hook;
    public RuntimeAnimatorController runtimeAC;
    public int value;
    public Vector2 depth;
    public Vector2 rateDepth;
    public bool canRate;
    public bool isRate;
    public bool isGolden;
    public float gravity;
    public Sprite sp;

    void Awake()
    {
        hook = GameObject.FindGameObjectWithTag("Hook");
    }

    void Start()
    {
        // The integer overload excludes the maximum, so this is 0 or 1 with even odds.
        if (Random.Range(0, 2) == 0)
        {
            GetComponent<Rigidbody2D>().AddForce(Vector2.left * 100);
        }
        else
        {
            GetComponent<Rigidbody2D>().AddForce(Vector2.right * 100);
            // The fish faces one way by default, so it turns 180 degrees about y when it heads
            // right.
            transform.Rotate(new Vector3(0f, 180f, 0f));
        }
    }

    void Update()
    {
    }

    public void showGolden()
    {
        foreach (Transform child in transform)
        {
            // Only direct children with these exact names are switched.
            if (child.name.Equals("normal"))
                child.gameObject.SetActive(false);
            if (child.name.Equals("golden"))
                child.gameObject.SetActive(true);
        }
    }

    public int getValue()
    {
        return value;
    }

    public void setValue(int v)
    {
        value = v;
    }

    public void setRate(bool b)
    {
        isRate = b;
    }

    public void setGolden(bool b)
    {
        isGolden = b;
        if (isGolden)
            showGolden();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Edge"))
        {
            // Only the facing flips here; the velocity is not touched.
            transform.Rotate(new Vector3(0f, 180f, 0f));
        }

        if (collision.gameObject.CompareTag("Hook"))
        {
            // This includes nested children, so a "light" object at any depth goes out.
            foreach (Transform t in GetComponentsInChildren<Transform>())
            {
                if (t.gameObject.name.Equals("light"))
                    t.gameObject.SetActive(false);
            }

            // With the collider off, this catch code cannot run a second time.
            GetComponent<Collider2D>().enabled = false;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<HingeJoint2D>().connectedBody
                = hook.GetComponent<Rigidbody2D>();
            GetComponent<HingeJoint2D>().enabled = true;
            GetComponent<Rigidbody2D>().gravityScale = gravity;
            GetComponent<Rigidbody2D>().freezeRotation = false;
            // Rotating by its own y angle undoes an earlier flip: 180 becomes 360, and 0 stays 0.
            transform.Rotate(new Vector3(0f, transform.rotation.eulerAngles.y, 0f));
        }
    }
}
