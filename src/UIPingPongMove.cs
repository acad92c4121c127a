/*
 * Bobs the object vertically from its start position, between startPos.y and startPos.y plus twice
 * delta, following a sine of Time.time.
 */
using UnityEngine;


public class UIPingPongMove : MonoBehaviour {
	public float delta = 0.12f;
	public float speed = 6.0f;
	private Vector3 startPos;
	private Transform _transform;

	void Start() {
		_transform = transform;
		startPos = _transform.localPosition;
	}
	void Update() {
		Vector3 pos = startPos;
		pos.y += delta * (Mathf.Sin(Time.time * speed) + 1);

		_transform.localPosition = pos;
	}
}
