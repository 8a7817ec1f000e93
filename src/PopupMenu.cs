/*
 * While enabled, blocks every tk2dUIItem outside its own hierarchy by disabling that item's
 * BoxCollider. A static per-collider count lets popups stack, so a collider comes back only when
 * the last popup that blocked it closes. On enable it also takes the next z slot from
 * MessageBox.listPopupZs, plays its sound, and moves to the first orthographic camera's y while
 * keeping its own x and z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupMenu : MonoBehaviour {
	static Dictionary<BoxCollider, int> listAllButtons = new Dictionary<BoxCollider, int>();
	List<BoxCollider> listButtons = new List<BoxCollider>();
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnEnable(){
		tk2dUIItem[] allButtons = FindObjectsOfType(typeof(tk2dUIItem)) as tk2dUIItem[];
		Transform thisTransform = transform;
		listButtons.Clear();
		foreach(tk2dUIItem button in allButtons){
			Transform bTran = button.transform;
			if (!bTran.IsChildOf(thisTransform)){
				BoxCollider bc = button.GetComponent<BoxCollider>();
				listButtons.Add(bc);
				bc.enabled = false;
				if (listAllButtons.ContainsKey(bc)){
					listAllButtons[bc]++;
				}else{
					listAllButtons.Add(bc, 1);
				}
			}
		}

		// The first popup sits at z −5 and each further one 1 nearer (−5, −6, −7), so newer popups
		// sit in front.
		int z = (MessageBox.listPopupZs.Count == 0?-5:(MessageBox.listPopupZs[MessageBox.listPopupZs.Count-1] - 1));
		MessageBox.listPopupZs.Add(z);
		Vector3 pos = transform.position;
		pos.z = z;
		transform.position = pos;
		if (GkGameController.soundEnabled && null != audio){audio.Play();}
		Camera cam2D = Camera.main;
		Camera[] allCameras = FindObjectsOfType(typeof(Camera)) as Camera[];
		foreach (Camera cam in allCameras){
			if (cam.isOrthoGraphic){
				cam2D = cam;
				break;
			}
		}
		Vector3 camPos = cam2D.transform.position;
		camPos.x =thisTransform.position.x;
		camPos.z =thisTransform.position.z;
		thisTransform.position = camPos;
		thisTransform.eulerAngles = cam2D.transform.eulerAngles;
	}

	void OnDisable(){
		foreach (BoxCollider bc in listButtons){
			if (null != bc){
				if (listAllButtons.ContainsKey(bc)){
					listAllButtons[bc]--;
					// A collider blocked by two popups stays off until both have been disabled.
					if (listAllButtons[bc] == 0){
						bc.enabled = true;
					}
				}else{
					// Colliders missing from the shared count are re-enabled directly.
					bc.enabled = true;
				}
			}
		}
		listButtons.Clear();
		Vector3 pos = transform.position;
		// Removes one entry equal to this popup's z, then resets z to −5 for the next enable.
		MessageBox.listPopupZs.Remove((int)pos.z);
		pos.z = -5;
		transform.position = pos;
		// Disable starts DisableAfterSec by name, so this stops it.
		StopCoroutine ("DisableAfterSec");
	}

	IEnumerator DisableAfterSec(float sec){
		yield return new WaitForSeconds(sec);

		gameObject.SetActive(false);
	}

	public void Disable(float sec){
		StartCoroutine("DisableAfterSec", sec);
	}
	

}
