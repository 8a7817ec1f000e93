/*
 * On Start, finds which screen quadrant the object sits in relative to the 2D camera and passes
 * the camera position, the object, a point one view width toward the opposite side and the
 * camera's up and down directions to GkGameController.PointToLineDistance. On success, an object
 * closer than guiheight to the returned point is moved along the line from it.
 */
using UnityEngine;

public enum DevAlignment
{
	None,
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight,
}

public class iOSDeviceAlignment : MonoBehaviour {

	public Camera cam2D;
	
	private Transform thisTransform;
	private DevAlignment alignment;
	
	// Use this for initialization
	void Start () {
        thisTransform = transform;
		
		if (null == cam2D)
		{
			Camera[] cams = FindObjectsOfType(typeof(Camera)) as Camera[];
			foreach (Camera cam in cams)
			{
				if (cam.isOrthoGraphic)
				{
					cam2D = cam;
					break;
				}
			}
		}
		
		float orthoSizeX = cam2D.orthographicSize * Screen.width * 1.0f / Screen.height;
		// guiheight is 1.6 times orthographicSize, 8 for a size of 5.
		float guiheight = 16.0f * cam2D.orthographicSize / 10.0f;
		
		Transform camTr = cam2D.transform;
		Vector3 itemPos = thisTransform.position;
		
		Vector3 dirItemDevieceScreen = itemPos - camTr.position;
		dirItemDevieceScreen.z = 0;
		bool isAbove = false;
		bool isCenterOfTheObjRight = false;
		
		// A dot product of 0 counts as above or right, so an object on an axis goes to Top or
		// Right.
		if(Vector3.Dot(dirItemDevieceScreen, camTr.up) >= 0)
		{
			isAbove = true;
		}
		
		if(Vector3.Dot(dirItemDevieceScreen, camTr.right) >= 0)
		{
			isCenterOfTheObjRight = true;
		}
		
		if(isAbove && isCenterOfTheObjRight)
		{
			alignment = DevAlignment.TopRight;
		}
		else if(isAbove && !isCenterOfTheObjRight)
		{
			alignment = DevAlignment.TopLeft;									
		}
		else if(!isAbove && isCenterOfTheObjRight)
		{
			alignment = DevAlignment.BottomRight;			
		}
		else if(!isAbove && !isCenterOfTheObjRight)
		{
			alignment = DevAlignment.BottomLeft;			
		}
		
		Vector3 boundarlyDir = Vector3.zero;
		
		switch (alignment)
		{
			case DevAlignment.TopLeft:
			case DevAlignment.BottomLeft:
				boundarlyDir = camTr.right.normalized;
				break;
			case DevAlignment.TopRight:
			case DevAlignment.BottomRight:
				boundarlyDir = -camTr.right.normalized;
				break;
		}




		Vector2 camPosition = new Vector2(camTr.position.x, camTr.position.y);
		Vector2 posItem = new Vector2(thisTransform.position.x, thisTransform.position.y);
		Vector2 posScreenBndRight = posItem + (orthoSizeX * 2) * new Vector2(boundarlyDir.x, boundarlyDir.y);
		
		Vector2 dirScreenUp = camTr.up.normalized;
		Vector2 dirScreenDown = -dirScreenUp;

		Vector2 pointOnLine;
		bool success;

		//item 과 그 그래픽's 수평 축에 가까이에 왼쪽 또는 오른쪽 아래 점과 수직 벡터, 장치 그래픽 상단 또는 상단 모퉁이의 오른쪽 점과 장치 그래픽 화면 수직 벡터 사이의 점에서 교차점을 찾습니다.	
		GkGameController.PointToLineDistance(camPosition, posItem, posScreenBndRight, dirScreenUp, dirScreenDown, out pointOnLine, out success);
		
		if(success)
		{
		    Vector2 diffVec = posItem - pointOnLine;
		    float dist = diffVec.magnitude;
		    // The margin is how far the object falls short of guiheight: with guiheight 8 and dist
		    // 3 it is 5; at 8 or more it is 0 and nothing moves.
		    float addedNotchMarginY = Mathf.Max(guiheight - dist, 0.0f);
		    
		    diffVec.Normalize();
		    if(addedNotchMarginY != 0)
		    {
		        // The new spot is pointOnLine plus the unit direction to the object times
		        // orthoSizeX minus the margin: 6.67 - 5 puts it 1.67 from pointOnLine.
		        Vector2 adjustedPoint = diffVec * (orthoSizeX - addedNotchMarginY) + pointOnLine;
		        thisTransform.position = new Vector3(adjustedPoint.x, adjustedPoint.y, itemPos.z);
		    }
		}
	}
}
