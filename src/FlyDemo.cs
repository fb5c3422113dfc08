using UnityEngine;

public class FlyDemo : MonoBehaviour {

	Transform t;
	float time;
	public float Speed =1;
	public float Height=1;
	// Use this for initialization
	void Start () {
		t = transform;
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		// Dividing by Speed means a larger Speed moves slower. One cycle takes 2π·Speed seconds.
		float cosinTime = Mathf.Cos(time/Speed);
		// Local z swings between -Height and +Height, with x and y pinned to 0.
		t.localPosition = new Vector3(0,0,cosinTime*Height);
	}
}
