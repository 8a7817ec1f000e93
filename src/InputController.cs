/*
 * Turns input into a single shared touch state, which other code reads through the static fields.
 * On iPhone it reads Input.touches. Elsewhere it rebuilds emulated touches every frame: mouse
 * button 0 becomes finger 0 and the Horizontal/Vertical axes become finger 1, with each phase
 * derived from whether that finger was active the frame before. Only the first touch is examined.
 * If it lands on the main camera's GUILayer, hitPos is set, and bGuiHit is set when a press begins
 * there. Otherwise its position goes to mouseX/mouseY and its index to freeTouchIndex.
 */
using UnityEngine;
using System.Collections.Generic;

class PcTouch{
	public int fingerId;
	public Vector2 position;
	public TouchPhase phase;
}


public class InputController : MonoBehaviour {
	public static int mouseX;
	public static int mouseY;
	public static bool bGuiHit;
	public static Vector2 hitPos;
	/// <summary>
	/// Is -1 when there is no touch or the first touch hit the GUI; otherwise it is 0, since only
	/// index 0 is ever examined.
	/// </summary>
	public static int freeTouchIndex = -1;

	bool bRunningOnDevice;
	List<PcTouch> pcTouches;

	public static TouchPhase touchPhase;
	
	GUILayer guiLayer;

	/// <summary>
	/// Static fields survive scene loads, so they are reset for each new controller.
	/// </summary>
	void Awake(){
		mouseX = 0;
		mouseY = 0;
		bGuiHit = false;
		hitPos = Vector2.zero;
		freeTouchIndex = -1;
		touchPhase = TouchPhase.Canceled;
	}

	// Use this for initialization
	void Start () {
		pcTouches = new List<PcTouch>();
		bRunningOnDevice = Application.platform == RuntimePlatform.IPhonePlayer;
		guiLayer = Camera.main.gameObject.GetComponent <GUILayer>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!bRunningOnDevice){
			//mouse inputs
			int saveFingerId = -1;
			int preMoveFingerId = -1;
			Vector2 preMovePos = Vector2.zero;
			for (int count = 0; count < pcTouches.Count; count++){
				PcTouch pcTouch = pcTouches[count]; 
				if (pcTouch.phase == TouchPhase.Began ||
					pcTouch.phase == TouchPhase.Moved ||
					pcTouch.phase == TouchPhase.Stationary){
					if (pcTouch.fingerId == 0){
						saveFingerId = count;
						preMovePos = pcTouch.position;
					}else if (pcTouch.fingerId == 1){
						preMoveFingerId = count;
					}
				}
			}
			// The list is cleared only after scanning, so an Ended touch lives exactly one frame,
			// and the next frame finds no active finger and emits nothing.
			pcTouches.Clear();
			if (Input.GetMouseButton(0)){
				PcTouch _touch = new PcTouch();
				
				_touch.position = Input.mousePosition;
				
				_touch.fingerId = 0;
				if (saveFingerId == -1){
					_touch.phase = TouchPhase.Began;
				}else{
					Vector2 pp = preMovePos - _touch.position;
					// Uses exact equality, so any change of even one pixel since last frame counts
					// as Moved.
					if (pp.sqrMagnitude == 0){
						_touch.phase = TouchPhase.Stationary;
					}else{
						_touch.phase = TouchPhase.Moved;
					}
				}
				pcTouches.Add(_touch);
			}else{
				// When the button is released after being held, a single Ended touch is emitted at
				// the current mouse position.
				if (saveFingerId != -1){
					PcTouch _touch = new PcTouch();
					_touch.position = Input.mousePosition;
					_touch.fingerId = 0;
					_touch.phase = TouchPhase.Ended;
					pcTouches.Add(_touch);
				}
			}
			
			//keyboard
			float vertical = Input.GetAxis("Vertical");
			float horizontal = Input.GetAxis("Horizontal");
			if (horizontal != 0 || vertical != 0){
				PcTouch _touch = new PcTouch();
				_touch.fingerId = 1;
				
				Vector2 toPos = Vector2.zero;
				// A held key continues last frame's keyboard touch; either way it stands at a fixed
				// point, a tenth of the screen in from the corner.
				if (preMoveFingerId == -1){
					_touch.phase = TouchPhase.Began;
					toPos = new Vector2(0.1f*Screen.width, 0.1f*Screen.height);
				}else{
					_touch.phase = TouchPhase.Moved;
					toPos = new Vector2(0.1f*Screen.width, 0.1f*Screen.height);
				}
				_touch.position = toPos;
				
				
				pcTouches.Add(_touch);
			}else{
				if (preMoveFingerId != -1){
					PcTouch _touch = new PcTouch();
					_touch.position = Vector2.zero;
					_touch.fingerId = 1;
					_touch.phase = TouchPhase.Ended;
					pcTouches.Add(_touch);
				}
			}
			
			PcTouch[] touches = pcTouches.ToArray();
			freeTouchIndex = -1;
			bGuiHit = false;
			// The mouse touch is added first, so touches[0] is the mouse whenever it is held, and
			// the keyboard touch is used only when the mouse is idle.
			for (int i=0; i<Mathf.Min(1, touches.Length); i++){
				if (null != guiLayer && guiLayer.HitTest(touches[i].position)){
					if (touches[i].phase == TouchPhase.Began){
						bGuiHit = true;
					}
					hitPos = touches[i].position;
					touchPhase = touches[i].phase;
				}else{
					freeTouchIndex = i;
				}
			}
			// With no touch at all, touchPhase keeps whatever value it had last frame.
			if (freeTouchIndex>-1){
				mouseX = (int)touches[freeTouchIndex].position.x;
				mouseY = (int)touches[freeTouchIndex].position.y;
				touchPhase = touches[freeTouchIndex].phase;
			}
		}else{
			Touch[] touches = Input.touches;
			freeTouchIndex = -1;
			bGuiHit = false;
			for (int i=0; i<Mathf.Min(1, touches.Length); i++){
				if (null != guiLayer && guiLayer.HitTest(touches[i].position)){
					if (touches[i].phase == TouchPhase.Began){
						bGuiHit = true;
					}
					hitPos = touches[i].position;
					touchPhase = touches[i].phase;
				}else{
					freeTouchIndex = i;
				}
			}
			if (freeTouchIndex>-1){
				mouseX = (int)touches[freeTouchIndex].position.x;
				mouseY = (int)touches[freeTouchIndex].position.y;
				touchPhase = touches[freeTouchIndex].phase;
			}
		}
	}
}
