/*
 * Slides a UI object in from the screen edge named by animDir to its resting position initPos, and
 * out again on Hide, using LeanTween. A reset is flagged in Awake or by Reset and carried out once
 * in the next LateUpdate, which captures the current position as initPos if none was given.
 * ResetUi then jumps the object off-screen and starts DoAnim, which waits 0.5 s before tweening it
 * back along one axis.
 */
using UnityEngine;
using System.Collections;

public enum eUiAnimDir
{
	Top,
	Left,
	Right,
	Bottom}
;

public class UiAnim : MonoBehaviour {
	
	public float animDuration = 1;
	public eUiAnimDir animDir;
	public Vector3 initPos;
	
	/// <summary>
	/// Once true, initPos is fixed: later Reset calls and LateUpdate leave it unchanged.
	/// </summary>
	private bool setInitPos = false;
	
	private Camera orthoCam;
	private float orthoSizeX;
	
	private bool resetPending;
	[HideInInspector] public bool resetCompleted;
	private bool isVisible;
	
	private Renderer[] listRenderers;
	
	// Use this for initialization
	void Awake () {
		orthoCam = Camera.main;
		Camera[] cams = FindObjectsOfType(typeof(Camera)) as Camera[];
		foreach (Camera cam in cams)
		{
			if (cam.isOrthoGraphic)
			{
				orthoCam = cam;
				break;
			}
		}
		// Half the view width: orthographicSize 5 at 1024x768 gives about 6.67.
		orthoSizeX = orthoCam.orthographicSize * Screen.width * 1.0f / Screen.height;
		
		iOSDeviceAlignment devh = GetComponent<iOSDeviceAlignment>();
		if (null != devh)
		{
			resetPending = true;
		}
		else
		{
			resetPending = true;
		}
	}

	void OnDisable()
	{
		StopCoroutine("DoAnim");
	}
	
	void Start () {
		if (setInitPos)
		{
			if (!LeanTween.isTweening(gameObject))
			{
				Vector3 pos = initPos;
				pos.y = orthoCam.orthographicSize + 2;
			}
		}
	}
	
	/// <summary>
	/// Only the first call's position is kept; each call schedules a slide-in for the next
	/// LateUpdate.
	/// </summary>
	public void Reset(Vector3 initialPosition)
	{
		if(!setInitPos){
			initPos = initialPosition;
			setInitPos = true;			
		}
		resetPending = true;
	}
	
	private void ResetUi()
	{
		if(!setInitPos){ return; }
		
		// Only the axis animDir names is moved off-screen; with orthographicSize 5, Top puts y at
		// 11, and with orthoSizeX 6.67, Left puts x at about -16.33.
		Vector3 offPos = initPos;
		
		switch (animDir)
		{
		case eUiAnimDir.Top:
			offPos.y = orthoCam.orthographicSize * 2 + 1;
			break;
		case eUiAnimDir.Bottom:
			offPos.y = -orthoCam.orthographicSize * 2 - 1;
			break;
		case eUiAnimDir.Left:
			offPos.x = -orthoSizeX * 2 - 3;
			break;
		case eUiAnimDir.Right:
			offPos.x = orthoSizeX * 2 + 3;
			break;
		}
		
		// A running tween is cancelled so it does not pull the object away from the off-screen
		// start.
		if (LeanTween.isTweening(gameObject))
		{
			LeanTween.cancel(gameObject);
		}
		
		offPos.z = transform.position.z;
		transform.position = offPos;

		// The slide starts after the delay in DoAnim, so resetCompleted becomes true before the
		// panel arrives. It is started by name, so that OnDisable and Hide can stop it.
		StartCoroutine("DoAnim");

		resetCompleted = true;
		isVisible = true;

		if (null != listRenderers)
		{
			foreach (Renderer rend in listRenderers)
			{
				if (null != rend)
				{
					rend.enabled = true;
				}
			}
		}
	}
	
	IEnumerator DoAnim()
	{	        
	    yield return new WaitForSeconds(0.5f);
	    switch (animDir)
	    {
	        case eUiAnimDir.Top:
	        case eUiAnimDir.Bottom:
	            LeanTween.moveY(gameObject, initPos.y, animDuration);
	            break;
	        case eUiAnimDir.Left:
	        case eUiAnimDir.Right:
	            LeanTween.moveX(gameObject, initPos.x, animDuration);
	            break;
	    }

	}
	
	public void Hide()
	{
		if(!setInitPos){ return; }
		
		// Hide's horizontal margin is 1 unit beyond the doubled half width, against 3 in ResetUi.
		Vector3 offPos = initPos;
		
		switch (animDir)
		{
		case eUiAnimDir.Top:
			offPos.y = orthoCam.orthographicSize * 2 + 1;
			break;
		case eUiAnimDir.Bottom:
			offPos.y = -orthoCam.orthographicSize * 2 - 1;
			break;
		case eUiAnimDir.Left:
			offPos.x = -orthoSizeX * 2 - 1;
			break;
		case eUiAnimDir.Right:
			offPos.x = orthoSizeX * 2 + 1;
			break;
		}
		
		// A slide-in still waiting in DoAnim must not bring the panel back.
		StopCoroutine("DoAnim");
		if (LeanTween.isTweening(gameObject))
		{
			LeanTween.cancel(gameObject);
		}
		
		switch (animDir)
		{
		case eUiAnimDir.Top:
		case eUiAnimDir.Bottom:
			LeanTween.moveY(gameObject, offPos.y, animDuration);
			break;
		case eUiAnimDir.Left:
		case eUiAnimDir.Right:
			LeanTween.moveX(gameObject, offPos.x, animDuration);
			break;
		}
		
		// Visible turns false at once, while the slide out is still running.
		isVisible = false;
        
        // An attached active PopupMenu is disabled, passed animDuration.
        PopupMenu popMenuComp = GetComponent<PopupMenu>();
        if(null != popMenuComp && popMenuComp.gameObject.activeSelf) {
            popMenuComp.Disable(animDuration);
        }
	}
	
	public bool Visible()
	{
		return isVisible;
	}
	
	void Update () {
	
	}

	void LateUpdate()
	{
		if (resetPending)
		{
			resetPending = false;
			if (!setInitPos)
			{
				initPos = transform.position;
				setInitPos = true;
			}
			ResetUi();
		}
	}

}
