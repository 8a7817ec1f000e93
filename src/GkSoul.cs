/*
 * Moves a soul sprite sideways toward a target x while the game state is Running, and tracks its
 * score and target floor. Walk and Stop set the movement flags, and Wait holds the soul still for
 * a number of seconds. EnteredRoom and EnteredPortal stop walking and record where the soul is;
 * EnteredRoom also removes the soul from its previous room. Once the soul passes the right edge of
 * the view, Update reports it to the game controller and does nothing else that frame.
 */
using UnityEngine;
using Parse;

public class GkSoul : MonoBehaviour {
	
	float waitingTime = 0;
	
	GkRoom roomHolding;

	GkPortal portalEntered;
	
	bool bCanWalk = false;
	bool bPorting = false;
	
	float destX;
	[HideInInspector]
	int targetFloorIndex;
	
	[HideInInspector]
	public Transform thisTransform;
	[HideInInspector]
	public Vector3 sizeSprite;
	
	int pointAttribute;
	
	public tk2dTextMesh textPoint;
	
	/// <summary>
	/// Shared by all souls; it names each soul in creation order: "Soul 0", "Soul 1", and so on.
	/// </summary>
	static int soulIndex = 0;
	float orthoSizeX;
	
	tk2dSpriteAnimator stateAnimator;

	void Awake () {
		thisTransform = transform;
		name = "Soul " + soulIndex;
		soulIndex++;
		// A new soul heads for x 0 unless it is told otherwise.
		Walk( 0 );
		sizeSprite = GetComponentInChildren<tk2dSprite>().GetBounds().size;
		
		pointAttribute = 0;
		
		// Half-width of the view in world units, from the orthographic half-height and the aspect
		// ratio. At 1920 by 1080 with size 5 this is about 8.89, so a soul is reported once its x
		// exceeds about 9.39.
		orthoSizeX = ( Screen.width * Camera.main.orthographicSize ) / Screen.height;
		if ( Application.platform != RuntimePlatform.OSXEditor ) {
			textPoint.gameObject.SetActive(false);
		}
		
		stateAnimator = GetComponentInChildren<tk2dSpriteAnimator>();
	}
	
	void Start () {
	}
	
	public void AddToPointAttr( int p ) {
		pointAttribute += p;
		textPoint.text = pointAttribute.ToString();
		textPoint.Commit();
	}
	
	public void SetTargetFloor( int floorIndex ) {
		targetFloorIndex = floorIndex;
		// Resets the score to the floor's exit value; AddToPointAttr then adds to it.
		pointAttribute = GkOfficeFloor.exitPoint[floorIndex];
		textPoint.text = pointAttribute.ToString();
		textPoint.Commit();
	}
	
	public int GetPoint() {
		return pointAttribute;
	}
	
	public int GetTargetFloorIndex() {
		return targetFloorIndex;
	}
	
	public void Wait( float sec ) {
		waitingTime = sec;
	}
	
	public bool Walking() {
		return bCanWalk;
	}
	
	public void Walk( float targetX ) {
		bCanWalk = true;
		bPorting = false;
		destX = targetX;
	}
	
	public void Stop( bool porting ) {
		bCanWalk = false;
		bPorting = porting;
	}
	
	public void EnteredRoom( GkRoom room ) {
		if ( null != roomHolding ) {
			roomHolding.RemoveSoul( this );
		}
		roomHolding = room;
		bCanWalk    = false;
	}

	public void EnteredPortal( GkPortal portal ) {
		portalEntered = portal;
		bCanWalk    = false;
	}
	
	void Update () {
		if ( null == GkGameController.instance ) return;
		// The animator is paused outside Running and resumed on return, so the animation stops and
		// starts with the game.
		if ( GkGameController.instance.gameState != eGameState.Running ) {
			stateAnimator.Pause();
			return;
		}
		else {
			if ( stateAnimator.Paused ) stateAnimator.Resume();
		}
		Vector3 cPos = thisTransform.position;
		if ( cPos.x > orthoSizeX + 0.5f ) {
			GkGameController.instance.SoulReachedDestination(this);
			return;
		}
		
		if ( waitingTime > 0 ) {
			waitingTime -= Time.deltaTime;
			return;
		}
		if ( bCanWalk ) {
			float speedX = Time.deltaTime * 1.25f;
			float dif = destX - cPos.x;
			int   xdir = destX > cPos.x ? 1 : -1;
			// Snaps to destX when the remaining gap is smaller than this frame's step (1.25 units
			// per second, about 0.021 at 60 fps), so the soul never overshoots.
			if ( Mathf.Abs( dif ) < speedX ) {
				cPos.x = destX;
				Stop(false);
			}
			else {
				cPos.x += speedX * xdir;
			}
			thisTransform.position = cPos;
		}
	}
}
