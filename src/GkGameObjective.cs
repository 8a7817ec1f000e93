using UnityEngine;

/// <summary>
/// One objective line in the task list, with a toggle that shows whether it has been met.
/// </summary>
public class GkGameObjective : MonoBehaviour
{
	
	public tk2dTextMesh textObjective;
	
	public tk2dUIToggleButton completenessToggle;
	
	eTargetType targetType;
	
	// Use this for initialization
	void Start ()
	{
		// Every objective starts unchecked, and only MarkCompleted turns it on.
		completenessToggle.IsOn = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void SetObjective(string text, eTargetType tType)
	{
		textObjective.text = text;
		textObjective.Commit();
		
		this.targetType = tType;
	}
	
	void MarkCompleted()
	{
		completenessToggle.IsOn = true;
	}
}
