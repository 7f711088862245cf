using UnityEngine;

public class lightBoomCreater : MonoBehaviour
{

    public GameObject lightBoom;

    public static lightBoomCreater instance;

    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void creatLightBoom(Vector3 v)
    {
        GameObject.Instantiate(lightBoom, v, Quaternion.identity);
    }
}
