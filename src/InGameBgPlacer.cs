/*
 * Scales the background sprite once on wake so it covers the whole orthographic view. It then
 * places the sprite so its left edge lines up with the view's left edge, at height yOffset.
 */
using UnityEngine;

public class InGameBgPlacer : MonoBehaviour {
	public float yOffset;
	tk2dSprite spriteBG;

	void Awake () {
		spriteBG = GetComponent<tk2dSprite> ();
		Vector3 bgSize = spriteBG.GetBounds ().size;
		// Takes the larger of the height-fit and width-fit scales so the sprite covers both
		// dimensions. Scale divided by the current bounds is the inverse of the unscaled size.
		float scaleRatio = Mathf.Max (Camera.main.orthographicSize * 2f * spriteBG.scale.y / bgSize.y, Screen.width * Camera.main.orthographicSize / Screen.height * 2f * spriteBG.scale.x / bgSize.x);
		spriteBG.scale = new Vector3 (scaleRatio, scaleRatio, 1);
		bgSize = spriteBG.GetBounds ().size;
		float halfViewWidth = Screen.width * Camera.main.orthographicSize / Screen.height;
		Vector3 tpos = spriteBG.transform.position;
		// Bounds are re-read after rescaling, so the center sits half the new width right of the
		// left edge.
		tpos.x = -halfViewWidth + bgSize.x / 2f;
		tpos.y = yOffset;
		spriteBG.transform.position = tpos;
	}

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
}
