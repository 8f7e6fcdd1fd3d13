using UnityEngine;

/// <summary>
/// A letter of the karma release effect. It starts transparent, shows and hops when the sweep
/// touches it, and drifts up once the sweep reaches FinishCollider.
/// </summary>
public class KarmaReleaseStringController : MonoBehaviour {
	[SerializeField] private SpriteRenderer stringSprite;
	[SerializeField] private float jumpSpeed = 0.15f;
	[SerializeField] private float gravity = 0.015f;
	[SerializeField] private float moveSpeed = 0.05f;
	[SerializeField] private float velocity;
	[SerializeField] private bool isJumping;
	[SerializeField] private bool isMove;
	[SerializeField] private Vector3 rootPosition;

	void Start () {
		stringSprite = GetComponent<SpriteRenderer> ();
		stringSprite.color = new Color (1f, 1f, 1f, 0f);
		rootPosition = transform.position;
	}

	void FixedUpdate () {
		if (isJumping) {
			transform.position += new Vector3 (0, velocity, 0);
			velocity -= gravity;
			if (transform.position.y <= rootPosition.y) {
				transform.position = new Vector3 (transform.position.x, rootPosition.y, transform.position.z);
				isJumping = false;
			}
		}
		if (isMove) {
			transform.position += new Vector3 (0, moveSpeed, 0);
			rootPosition = transform.position;
		}
	}

	public void ReturnAlpha () {
		stringSprite.color = new Color (1f, 1f, 1f, 1f);
	}

	public void StringJump () {
		velocity = jumpSpeed;
		isJumping = true;
	}

	public void ChangeMoveState () {
		isMove = !isMove;
	}
}
