/*
 * Moves souls between floors. A soul that touches this portal is queued, and once it moves past
 * the portal's x it is placed at its target floor's portal, raised by the ground offset plus 0.1,
 * and sent walking 10 units to the right.
 */
using UnityEngine;
using System.Collections.Generic;

public class GkPortal : MonoBehaviour 
{
	[HideInInspector]public GkOfficeFloor officeFloor;

	public bool isInwardType;
	GkGameController gameController;

	[HideInInspector]public Transform thisTransform;

	List<GkSoul> listPortingSouls = new List<GkSoul>();

	void Awake()
	{
		gameController = FindObjectOfType(typeof(GkGameController)) as GkGameController;

		if(null != transform.parent)
		{
			officeFloor = transform.parent.GetComponent<GkOfficeFloor>();
		}

		thisTransform = transform;

		// Hides the portal's sliced sprite by setting its alpha to 0.
		GetComponentInChildren<tk2dSlicedSprite>().color = new Color(1f, 1f, 1f, 0f);
	}
	
	public void SoulTouched(GkSoul soul)
	{
		listPortingSouls.Add(soul);
	}

	void Start()
	{
	}

	void Update()
	{
		if(null == GkGameController.instance)
			return;
		
		if(GkGameController.instance.gameState != eGameState.Running)
			return;

		// Iterates backwards so that RemoveAt(i) does not skip the next queued soul.
		for(int i=listPortingSouls.Count-1; i>=0; --i)
		{
			GkSoul soul = listPortingSouls[i];

			if(thisTransform.position.x < soul.thisTransform.position.x)
			{
				GkOfficeFloor floor = gameController.GetFloorAt(soul.GetTargetFloorIndex());
				Vector3 pos = soul.transform.position;
				pos.x = floor.portal.transform.position.x;
				pos.y = floor.portal.transform.position.y + GkGameController.groundOffet + 0.1f;
				soul.transform.position = pos;
				listPortingSouls.RemoveAt(i);

				soul.Walk(pos.x + 10);
			}
		}
	}
}
