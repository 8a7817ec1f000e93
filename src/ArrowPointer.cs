/*
 * Sets this arrow's rotation from its chosen direction, then starts an endless ping-pong tween
 * that moves it half a unit along that axis every half second.
 */
using UnityEngine;

public class ArrowPointer : MonoBehaviour 
{
	public ArrowMoveDirection direction;

	void Start () 
	{
		Vector3 angles = transform.localEulerAngles;

		// Left keeps the existing z angle; each other direction overwrites z with a fixed turn,
		// and any unlisted value gets no tween.
		switch(this.direction)
		{
			case ArrowMoveDirection.Left:
				{
					LeanTween.moveX(gameObject, transform.position.x - 0.5f, 0.5f).setLoopPingPong();
					break;
				}

			case ArrowMoveDirection.Right:
				{
					angles.z = 180f;
					LeanTween.moveX(gameObject, transform.position.x + 0.5f, 0.5f).setLoopPingPong();
					break;
				}

			case ArrowMoveDirection.Up:
				{
					angles.z = 270f;
					LeanTween.moveY(gameObject, transform.position.y + 0.5f, 0.5f).setLoopPingPong();
					break;
				}
			
			case ArrowMoveDirection.Down:
				{
					angles.z = 90f;
					LeanTween.moveY(gameObject, transform.position.y - 0.5f, 0.5f).setLoopPingPong();
					break;
				}
		}

		transform.localEulerAngles = angles;
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
