/*
 * Represents one office floor: it caches its transform and links itself to the GkPortal among its
 * children, so the portal can find its floor.
 */
using UnityEngine;

public class GkOfficeFloor : MonoBehaviour 
{
	[HideInInspector]public Transform thisTransform;
	
	public tk2dSprite spriteFloor;

	[HideInInspector]public GkPortal portal;

	public int floorIndex = -1;
	public static int[] exitPoint = new int[]{ 0, 1, 1, 1, 1, 1 }; 
	void Awake()
	{
		thisTransform = transform;

		portal = GetComponentInChildren<GkPortal>();
		if(null != portal)
		{
			portal.officeFloor = this;
		}
	}

	void Start()
	{}

	void Update()
	{
		if(null == GkGameController.instance)
			return;
		
		if(GkGameController.instance.gameState != eGameState.Running)
			return;
	}
}
