/*
 * Moves the object right by speed every frame and wraps x back to startingPoint after it passes
 * endPoint.
 */
using UnityEngine;

public class cloudMove : MonoBehaviour {

	public float speed;
	public float startingPoint;
	public float endPoint;

	void Update () {
		Vector3 position = transform.position;
		position.x += speed;
		if (position.x > endPoint) {
			position.x = startingPoint;
		}
		transform.position = position;
	}
}
