using UnityEngine;

/// <summary>
/// Rises while MoveUp holds, falls after MoveDown, never below the ground at y = 0.
/// </summary>
public class PlayerManager : MonoBehaviour {

	public static PlayerManager Instance;

	public float speed;

	private bool movingUp;

	void Awake () {
		Instance = this;
	}

	void Update () {
		Vector3 position = transform.position;
		position.y += (movingUp ? speed : -speed) * Time.deltaTime;
		if(position.y < 0) {
			position.y = 0;
		}
		transform.position = position;
	}

	public void MoveUp() {
		movingUp = true;
	}

	public void MoveDown() {
		movingUp = false;
	}
}
