/*
 * A popup box built from the "MessageBox" resource. ShowMessageBox instantiates it, wires its
 * buttons through SetMessageBox, plays a sound for the event when sound is enabled, and can reveal
 * a character sprite. Cancelling disables the box's colliders and tweens it upward; Update then
 * tweens it below the view and either destroys it or, with bDisableAfterCancelled, re-centres and
 * deactivates it, and OnEnable restores the colliders on reuse. listPopupZs is a shared stack of z
 * depths used by PopupMenu.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageBox : MonoBehaviour {
	public static List<int> listPopupZs = new List<int>();
	public tk2dTextMesh textMessage;
	public tk2dUIItem buttonAccept;
	public tk2dUIItem buttonCancel;
	public AudioClip acSuccess;
	public AudioClip acFail;
	public AudioClip acGameOver;
	[HideInInspector]
	public Transform thisTransform;
	bool isDestroying;
	public tk2dSprite spriteCharacter;

	[HideInInspector]
	public bool bDisableAfterCancelled;
	BoxCollider[] allColliders;

	void Awake(){
		thisTransform = transform;
		// Scales by orthographicSize / 5, so a size of 5 keeps the prefab scale and a size of 10
		// doubles it.
		float size = Camera.main.orthographicSize/5f;
		Vector3 mbsize = thisTransform.localScale;
		mbsize *=size;
		thisTransform.localScale = mbsize;

		if (null != spriteCharacter){
			spriteCharacter.gameObject.SetActive(false);
		}
	}

	public static MessageBox ShowMessageBox(MessageBoxEvent mbEvent, string msg, string acceptButtonText = "", GameObject target = null, string acceptMethod = "", string cancelMethod = "",bool showCharacter = false){
		MessageBox mb = ((GameObject)Instantiate(Resources.Load("MessageBox"))).GetComponent<MessageBox>();

		mb.SetMessageBox(msg, acceptButtonText, target, acceptMethod, cancelMethod);
		switch (mbEvent){
		case MessageBoxEvent.Success:
			if (null != mb.audio && null != mb.acSuccess && GkGameController.soundEnabled){ 
				mb.audio.PlayOneShot(mb.acSuccess);
			}
			break;
		case MessageBoxEvent.Failed:
			if (null != mb.audio && null != mb.acFail&& GkGameController.soundEnabled){ 
				mb.audio.PlayOneShot(mb.acFail); 
			}
			break;
		case MessageBoxEvent.GameOver:
			if (null != mb.audio && null != mb.acGameOver  && GkGameController.soundEnabled){ 
				mb.audio.PlayOneShot(mb.acGameOver); 
			}
			break;
		}
		if (showCharacter && null != mb.spriteCharacter){
			mb.spriteCharacter.gameObject.SetActive(true);
		}
		return mb;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Each stage waits until no tween is running, so the upward move started by Cancelled
		// finishes before the drop begins.
		if (isDestroying){
			if (!LeanTween.isTweening(gameObject)){
				Vector3 pos = thisTransform.position;
				// Above y = 0 the box drops to 1.5 orthographic sizes below the origin; the next
				// idle frame then finishes it.
				if (pos.y>0){
					LeanTween.moveY(gameObject, -Camera.main.orthographicSize*3f/2f, 0.2f);
				}else{
					if (bDisableAfterCancelled){
						isDestroying = false;
						pos.y = 0f;
						thisTransform.position = pos;
						gameObject.SetActive(false);
					}else{
						Destroy(gameObject);
					}
				}
			}
		}
	}
	void OnEnable(){
		// The array is filled only by Cancelled, so this does nothing until a box has been
		// cancelled once and re-enabled.
		if (null != allColliders){
			foreach (BoxCollider bc in allColliders){
				if (null != bc){
					bc.enabled = true;
				}
			}
		}
	}
	public void SetMessageBox(string msg, string acceptButtonText = "", GameObject target = null, string acceptMethod = "", string cancelMethod = ""){
		textMessage.text = msg;
		textMessage.Commit();
		tk2dTextMesh _buttonText = buttonAccept.GetComponentInChildren<tk2dTextMesh>();
		// The accept button is shown only when the label, target and method name are all non-empty
		// and the button has a text mesh child.
		if (null != _buttonText && null != acceptButtonText && 0 < acceptButtonText.Length && null != target && null != acceptMethod && 0 < acceptMethod.Length){
			_buttonText.text = acceptButtonText;
			_buttonText.Commit();
			buttonAccept.sendMessageTarget = target;
			buttonAccept.SendMessageOnClickMethodName = acceptMethod;
			buttonAccept.gameObject.SetActive(true);
		}else{
			buttonAccept.gameObject.SetActive(false);
		}
		// Without both a target and a cancel method name, cancel calls this box's own Cancelled.
		if (null == cancelMethod || cancelMethod.Length == 0 || null == target){ 
			buttonCancel.sendMessageTarget = gameObject;
			buttonCancel.SendMessageOnClickMethodName = "Cancelled";
		}else{
			buttonCancel.sendMessageTarget = target;
			buttonCancel.SendMessageOnClickMethodName = cancelMethod;
		}
	}
	public void Cancelled(){
		// The colliders are kept so that OnEnable can turn them back on if the box is reused.
		allColliders = gameObject.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider bc in allColliders){
			bc.enabled = false;
		}
		isDestroying = true;
		// Raises the box 2 units over 0.2 s before Update drops it away.
		LeanTween.moveY(gameObject, thisTransform.position.y + 2f, 0.2f);
	}
}
