/*
 * Each frame, places this object 30.8 units left of and 1 below the target, keeping its own z.
 */
using UnityEngine;

public class Follow : MonoBehaviour 
{
	public Transform target;
	Vector3 targetPos;
	
	void Update () 
	{
		targetPos = transform.position;
		targetPos.y = target.position.y - 1;
		targetPos.x = target.position.x - 30.8f;
		transform.position = targetPos;
	}
}
