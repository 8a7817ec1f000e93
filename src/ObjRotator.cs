/*
 * Spins the object about its local z axis at speed degrees per second.
 */
using UnityEngine;


public class ObjRotator : MonoBehaviour {
	
	private Transform thisTransform;
	public float speed = 1.0f;
	
	private void Start() {
		thisTransform = transform;
	}
	
	private void Update() {
		// The angles are a copied struct, so the edit is assigned back below.
		Vector3 eulerAngles = thisTransform.localEulerAngles;			
		eulerAngles.z += Time.deltaTime * speed;
		thisTransform.localEulerAngles = eulerAngles;
	}
}
