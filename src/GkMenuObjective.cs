/*
 * Fills the objective panel's text with a fixed welcome message when it wakes.
 */
using UnityEngine;

public class GkMenuObjective : MonoBehaviour
{
	public tk2dTextMesh textTask;

	void Awake() 
	{
		textTask.text = @"Ahh, the new recruit. Welcome to Underworld LLC! 
I am your boss, Hades. Pleasure to meet you. 
Now, you have been selected from the millions 
that pass through here every day to become 
one of my brand spanking new Managers. 
Congratulations! 
Now there should be a tutorial here somewhere ...";

		// Commit applies the assigned text to the mesh.
		textTask.Commit();
	}
	
	void Update() {
	}
}
