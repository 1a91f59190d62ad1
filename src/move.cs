/*
 * Slides the object toward the last point clicked or tapped, converted to world space at its own
 * depth, at speed times a random factor from 1 to 1.5 fixed in Start.
 */
using UnityEngine;

public class move : MonoBehaviour {

	public float speed = 1.5f;
	private float rand;
	Vector3 target;
	// Use this for initialization
	void Start () {
		target = transform.position;
		rand = UnityEngine.Random.Range (1f, 1.5f);
	}
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			target.z = transform.position.z;
		}
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime * rand);
	}



}
