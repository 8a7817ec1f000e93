/*
 * Passes trigger events from this child collider to the GkRoom or GkPortal on its parent. A soul
 * that enters goes to the portal, or to a placed room when the room lies to the soul's right.
 * While a room is unplaced, touching another trigger or a destination marks it as colliding.
 */
using UnityEngine;

public class GkTrigger : MonoBehaviour {
	
	GkRoom room;
	GkPortal portal;
	
	void Start () {
		// The room is looked up first and a portal only when there is none, so at most one of the
		// two is set.
		room = transform.parent.GetComponent<GkRoom>();
		if ( null != room ) {
		}
		else {
			portal = transform.parent.GetComponent<GkPortal>();
		}
	}
	
	void Update () {
	}
	
	void OnTriggerEnter(Collider otherCollider) {
		GkSoul soul = otherCollider.GetComponent<GkSoul>();
		if ( null != soul ) {
			if ( null != portal ) {
				portal.SoulTouched( soul );
			}
			else if ( null != room && room.roomPlaced &&
				room.transform.position.x > soul.thisTransform.position.x )
				room.AddSoul(soul);
		}
		else if ( null != room && !room.roomPlaced ) {
			if ( null != otherCollider.GetComponent<GkTrigger>() ) {
				room.CoillisionChanged(true);
			}
			if ( null != otherCollider.GetComponent<GkDestination>() ) {
				room.CoillisionChanged(true);
			}
		}
	}
	
	/// <summary>
	/// Each exit reports false on its own; no count of overlaps is kept.
	/// </summary>
	void OnTriggerExit(Collider otherCollider) {
		if ( null != room && !room.roomPlaced ) {
			if ( null != otherCollider.GetComponent<GkTrigger>() ) {
				room.CoillisionChanged(false);
			}
			if ( null != otherCollider.GetComponent<GkDestination>() ) {
				room.CoillisionChanged(false);
			}
		}
	}
}
