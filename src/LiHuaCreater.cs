using UnityEngine;

public class LiHuaCreater : MonoBehaviour
{
    public static LiHuaCreater instance;
    public GameObject lihua;
    public Transform parent;
    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void creatLiHua()
    {
        GameObject go = GameObject.Instantiate(lihua, new Vector3(0, 3.4f, 0), Quaternion.identity);
        go.transform.SetParent(this.parent);
    }
}
