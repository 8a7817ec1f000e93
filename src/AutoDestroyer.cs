/*
 * Destroys its GameObject once summed frame time since its first update passes timeoutSec seconds.
 */
using UnityEngine;

public class AutoDestroyer : MonoBehaviour 
{
	private float timePassed;

	public float timeoutSec = 2f;

	// Use this for initialization
	void Start () 
	{
	}

	void Update () 
	{
		this.timePassed += Time.deltaTime;

		if (this.timePassed > this.timeoutSec)
		{
			Destroy(this.gameObject);
		}
	}
}
