using UnityEngine;

public class WaveManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.position += Vector3.left * 0.1f * Time.deltaTime;
		if (this.transform.position.x < -9.42f)
		{
			this.transform.position = new Vector3(9.42f, this.transform.position.y, this.transform.position.z);
		}
	}
}
