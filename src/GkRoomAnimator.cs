/*
 * Maps each room type to a prefab assigned in the inspector; GkRoom.SetType asks GetAnimator for
 * the prefab of its type and instantiates it as the room's visual.
 */
using UnityEngine;

public class GkRoomAnimator : MonoBehaviour {

	public Object objWaitingRoom;
	public Object objReception;
	public Object objBrimStone;
	public Object objStyx;
	public Object objDevilPoke;
	public Object objSalesmanSpruiker;
	public Object objSoulGrind;
	public Object objAbyssView;
	public Object objPlanarDrop;
	public Object objLifeViewer;
	public Object objGuestbookSigning;
	public Object objSecurityCheckpoint;
	public Object objCharonsToll;
	public Object objHeavenlyChoir;
	public Object objSpaTreatment;
	public Object objStairwayToHeaven;
	public Object objLovedOnes;
	public Object objPuppyRoom;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Returns null for a type with no case or an empty field; SetType then builds no visual for
	/// that room and leaves its animator fields as they were.
	/// </summary>
	public Object GetAnimator(RoomType rtype) {
		Object animator = null;
		switch(rtype) {
		case RoomType.WaitingRoom:		animator = objWaitingRoom;	break;
		case RoomType.Reception:			animator = objReception;	break;
		case RoomType.BrimStone:		animator = objBrimStone;	break;
		case RoomType.Styx:		animator = objStyx;	break;
		case RoomType.DevilPoke:		animator = objDevilPoke;	break;
		case RoomType.SalesmanSpruiker:		animator = objSalesmanSpruiker;	break;
		case RoomType.SoulGrind:		animator = objSoulGrind;	break;
		case RoomType.AbyssView:		animator = objAbyssView;	break;
		case RoomType.PlanarDrop:		animator = objPlanarDrop;	break;
		case RoomType.LifeViewer:		animator = objLifeViewer;	break;
		case RoomType.GuestbookSigning:		animator = objGuestbookSigning;	break;
		case RoomType.SecurityCheckpoint:		animator = objSecurityCheckpoint;	break;
		case RoomType.CharonsToll:		animator = objCharonsToll;	break;
		case RoomType.HeavenlyChoir:		animator = objHeavenlyChoir;	break;
		case RoomType.SpaTreatment:		animator = objSpaTreatment;	break;
		case RoomType.StairwayToHeaven:		animator = objStairwayToHeaven;	break;
		case RoomType.LovedOnes:		animator = objLovedOnes;	break;
		case RoomType.PuppyRoom:		animator = objPuppyRoom;	break;
		}
		return animator;
	}
}
