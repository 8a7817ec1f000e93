using UnityEngine;

/// <summary>
/// Only holds the objective panel reference. It has no behaviour of its own.
/// </summary>
public class GkMenuInGameObjective : MonoBehaviour
{
	public GameObject goPanel;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
