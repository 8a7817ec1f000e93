/*
 * Floating score or text labels, spawned from the "PointDisplayer" resource at z −5 and parented
 * to and rotated like the given 2D camera. SetupPoint or SetupText sets the text, colour and
 * lifetime. Each frame Update shortens the remaining life, grows the label and fades its alpha,
 * then destroys it when the life runs out.
 */
using UnityEngine;

public class PointShow : MonoBehaviour {
	public tk2dTextMesh textPoint;
	Transform thisTransform;
	public float lifeTime = 1f;
	float currentLife;
	
	void Awake(){
		thisTransform = transform;
		currentLife = lifeTime;
	}

	public void SetupPoint(int point, float life){
		// Positive points get a "+ " prefix and a blue colour and negative ones red, while zero
		// keeps the prefab colour with no sign.
		textPoint.text = (point>0?"+ ":string.Empty) + point;
		textPoint.Commit();
		lifeTime = life;
		currentLife = lifeTime;
		if (point > 0){
			textPoint.color = new Color(0f,0.6f,1f);
		}
		if (point < 0){
			textPoint.color = Color.red;
		}
	}

	public void SetupText(string txt, float life){
		textPoint.text = txt;
		textPoint.Commit();
		lifeTime = life;
		currentLife = lifeTime;
		textPoint.color = Color.white;
	}

	public static void ShowText(float x, float y, Camera cam2D, string text, float life = 1){
		PointShow txt = ((GameObject)Instantiate(Resources.Load("PointDisplayer"), new Vector3(x, y, -5), Quaternion.identity)).GetComponent<PointShow>();
		txt.transform.eulerAngles = cam2D.transform.eulerAngles;
		txt.transform.parent = cam2D.transform; 
		txt.SetupText(text, life);
	}

	public static void ShowPoint(float x, float y, Camera cam2D, int point, float life = 1){
		PointShow point2D = ((GameObject)Instantiate(Resources.Load("PointDisplayer"), new Vector3(x, y, -5), Quaternion.identity)).GetComponent<PointShow>();
		point2D.transform.eulerAngles = cam2D.transform.eulerAngles;
		point2D.transform.parent = cam2D.transform; 
		point2D.SetupPoint(point, life);
	}
	
	// Update is called once per frame
	void Update () {
		// currentLife counts from lifeTime down to 0 in seconds.
		currentLife -= Time.deltaTime;
		if (currentLife <= 0){
			Destroy(gameObject);
			return;
		}
		float size = thisTransform.localScale.x;
		// Growth is added each frame, starting near 1/6 and falling toward 0, so the final size
		// depends on the frame rate.
		size += currentLife/lifeTime/6f;
		thisTransform.localScale = new Vector3(size, size, size);
		Color col = textPoint.color;
		// Alpha is sin(π/2 · remaining fraction): 1 at spawn, about 0.71 halfway, and 0 at the
		// end.
		col.a = Mathf.Sin(Mathf.PI/2f*(currentLife/lifeTime));
		textPoint.color = col;
	}
}
