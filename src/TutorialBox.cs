using UnityEngine;

/// <summary>
/// Holds two arrow sprites for other code; it has no behaviour of its own.
/// </summary>
public class TutorialBox : MonoBehaviour {
	public tk2dSprite arrow1;
	public tk2dSprite arrow2;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
