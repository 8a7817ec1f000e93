using UnityEngine;

public class GkGameLoader : MonoBehaviour
{
    /// <summary>
    /// Scene to open next, cast to a build index, so enum values must match the build order.
    /// </summary>
    public static eMenuId menuToLoad = eMenuId.GamePlay;
	// Use this for initialization
	void Start ()
	{
        Application.LoadLevel((int)menuToLoad);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
