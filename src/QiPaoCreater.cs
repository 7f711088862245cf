/*
 * Spawns a bubble prefab every 0.02 seconds at a random x in [-3, 3] and a random y between -400
 * and -40, parented under `parent`, for as long as the coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QiPaoCreater : MonoBehaviour
{
    public GameObject qipao;

    public Transform parent;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(creatQiPao());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator creatQiPao()
    {
        while (true)
        {
            float x = Random.Range(-3f, 3f);
            float y = Random.Range(-40f, -400f);
            GameObject go = GameObject.Instantiate(qipao, new Vector3(x, y, 0), Quaternion.identity);
            go.transform.SetParent(parent);
            yield return new WaitForSeconds(0.02f);
        }
    }
}
