using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QiPaoManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        StartCoroutine(lifeTime());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator lifeTime()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(this.gameObject);
    }
}
