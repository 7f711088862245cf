/*
 * ShuaiGan restarts the "ShuaiGan" animation on layer 0 at time zero, enabling the Animator. A
 * coroutine disables it again after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class shuaiganAction : MonoBehaviour {

	public static shuaiganAction instance;
	private Animator am;

	// Use this for initialization
	void Start () {
		instance = this;
		am = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ShuaiGan()
	{
		am.enabled = true;
        // A normalized time of 0 restarts the clip even when it is already playing.
        am.Play("ShuaiGan",0,0);
		StartCoroutine(DelayToInvokeDo( 1f, () => {
			am.enabled = false;
		}));
    }

	private IEnumerator DelayToInvokeDo(float t, System.Action action)
    {
        yield return new WaitForSeconds(t);
        action();
    }
}
