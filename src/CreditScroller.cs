/*
 * Scrolls the object upward, starting at minus the main camera's orthographic size and wrapping
 * back there past maxScrollValue, while a tap with fewer than two touches toggles triple speed.
 */
using UnityEngine;

public class CreditScroller : MonoBehaviour 
{
	[HideInInspector]
	public float currentScrollValue;

	public float maxScrollValue = 30f;
	public float scrollSpeed 	= 1f;

	private bool bDoubleSpeed;
	
	// use modifiable private property for caching purposes
	private Transform thisTransform;
	
	void Awake() 
	{	
		this.thisTransform = transform;
	}
	
	// Use this for initialization
	void Start ()
	{
		currentScrollValue = -Camera.main.orthographicSize;
	}
	
	void OnEnable()
	{
		// Resets on every re-enable, so the credits restart at normal speed.
		this.currentScrollValue = -Camera.main.orthographicSize;
		this.bDoubleSpeed = false;
	}

	// Update is called once per frame
	void Update () 
	{
		if(Input.touchCount < 2 && InputController.touchPhase == TouchPhase.Began)
		{
			bDoubleSpeed = !bDoubleSpeed;
		}

		// With a speed of 1 at 60 fps, each frame adds about 0.0167, or 0.05 when toggled.
		currentScrollValue += Time.deltaTime * scrollSpeed * ( (bDoubleSpeed) ? 3 : 1 );

		if(currentScrollValue > maxScrollValue)
		{
			currentScrollValue = -Camera.main.orthographicSize;
		}

		Vector3 position = this.thisTransform.position;
		position.y = this.currentScrollValue;
		this.thisTransform.position = position;
	}
}
