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
        float x = 0;
        float y = 3.4f;
        GameObject go = GameObject.Instantiate(lihua, new Vector3(x, y, 0), Quaternion.identity);
        go.transform.SetParent(this.parent);
    }
}
