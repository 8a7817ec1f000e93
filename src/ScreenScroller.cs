/*
 * Scrolls registered transforms vertically while the pointer drags over this object's trigger box,
 * when that box is the nearest scroller under the pointer. Each drag frame places every item at
 * its stored unscrolled y minus yOffset, which stays between minY and 0. lastY is refreshed every
 * frame so each move uses only that frame's pointer change, and a fast release stores a clamped
 * fling value in touchSpeed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenScroller : MonoBehaviour
{
    public float yOffset;
    public float minY;
    public Rect scrollArea;
    private Camera orthoCam;

    private int lastY;
    private int touchStartY;
    private float touchStartTime;
    private float touchSpeed;

    private BoxCollider boxColl;

    /// <summary>
    /// listItems and listInitPos are parallel: listInitPos[i] is the unscrolled y of listItems[i],
    /// so every add and remove must touch both at the same index.
    /// </summary>
    private List<Transform> listItems = new List<Transform>();
    private List<float> listInitPos = new List<float>();


    void Awake()
    {
            boxColl = collider as BoxCollider;
        if (null == boxColl)
        {
            // With no collider, the area spans the main camera's view: at 1024x768 and
            // orthographicSize 5, x runs about ±6.67 and y ±5.
            float screenWidthBias = Screen.width * Camera.main.orthographicSize / Screen.height;
            scrollArea = new Rect(-screenWidthBias, -Camera.main.orthographicSize, screenWidthBias * 2, Camera.main.orthographicSize * 2);


            boxColl = gameObject.AddComponent<BoxCollider>();
            boxColl.center = new Vector3(scrollArea.center.x, scrollArea.center.y, 50 + transform.position.z);
            boxColl.size = new Vector3(scrollArea.width, scrollArea.height, 0.00001f);
        }
        else {
            boxColl = collider as BoxCollider;
            scrollArea = new Rect(boxColl.center.x - boxColl.size.x / 2, boxColl.center.y - boxColl.size.y / 2, boxColl.size.x, boxColl.size.y);
        }

        boxColl.isTrigger = true;
    }

    // Use this for initialization
    void Start()
    {
        orthoCam = Camera.main;
        Camera[] cams = FindObjectsOfType(typeof(Camera)) as Camera[];
        foreach (Camera cam in cams)
        {
            if (cam.isOrthoGraphic)
            {
                orthoCam = cam;
                break;
            }
        }

    }

    void OnEnable()
    {
        yOffset = 0;
        // Syncing lastY stops the first drag after enabling from jumping by movement made while
        // disabled.
        lastY = InputController.mouseY;
    }

    public void AddScrollingItem(Transform trItem) {
        listItems.Add(trItem);
        listInitPos.Add(trItem.position.y);
    }

    /// <summary>
    /// Shifts a registered item's stored base y; the item only moves on the next drag frame, and an
    /// unregistered item is ignored.
    /// </summary>
    public void ChangeScrollingItemPosY(Transform trItem, float yChange) {
        int i = 0;
        foreach (Transform tr in listItems) { 
            if(tr == trItem){
                listInitPos[i] += yChange;
                break;
            }
            ++i;
        }
    }

    public void ClearItem(Transform trItem) {
        for (int i = 0; i < listItems.Count; ++i) { 
            if(listItems[i] == trItem){
                listItems.RemoveAt(i);
                listInitPos.RemoveAt(i);
                break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount < 2)
        {
            Vector3 boxPosition = Camera.main.ScreenToWorldPoint(new Vector3(InputController.mouseX, InputController.mouseY, Camera.main.nearClipPlane));
            // Among hits carrying a ScreenScroller, the smallest transform z wins, and z of 100 or
            // more never does; only the winner scrolls, so overlapping scrollers do not move
            // together.
            RaycastHit[] listHits = Physics.RaycastAll(boxPosition, Camera.main.transform.forward, 100);
            float nearestDistance = 100;
            BoxCollider nearestColl = null;
            for (int i = 0; i < listHits.Length; ++i)
            {
                ScreenScroller scr = listHits[i].collider.GetComponent<ScreenScroller>();
                if (null != scr)
                {
                    if (scr.transform.position.z < nearestDistance)
                    {
                        nearestDistance = scr.transform.position.z;
                        nearestColl = listHits[i].collider as BoxCollider;
                    }
                }
            }


            if (nearestColl == boxColl)
            {

                if (InputController.touchPhase == TouchPhase.Moved)
                {
                    // Pixels become units with the screen height as 10: on an 800 px screen an 80
                    // px drag up gives 1, yOffset drops by 1, and items, at base minus yOffset,
                    // rise by 1.
                    float deltaOffset = (InputController.mouseY - lastY) * 10f / Screen.height;
                    yOffset = Mathf.Clamp(yOffset - deltaOffset, minY, 0);

                    for (int i = 0; i < listItems.Count; ++i)
                    {
                        Transform tr = listItems[i];
                        if (null != tr)
                        {
                            Vector3 pos = tr.position;
                            pos.y = listInitPos[i] - yOffset;
                            tr.position = pos;
                        }
                    }

                }
                else if (InputController.touchPhase == TouchPhase.Began)
                {
                    touchStartY = InputController.mouseY;
                    touchStartTime = Time.time;
                }
                else if (InputController.touchPhase == TouchPhase.Ended && touchStartTime > 0)
                {
                    float speed = (InputController.mouseY - touchStartY) / (Time.time - touchStartTime);
                    if (Mathf.Abs(speed) > 500)
                    {
                        // Speed is pixels per second; the part beyond 500 keeps its sign, is
                        // divided by 2000 and clamped: -1500 gives -0.5, 3000 gives 1.
                        touchSpeed = Mathf.Clamp((Mathf.Abs(speed) - 500) * (speed < 0 ? -1 : 1) / 2000, -1, 1);
                    }
                    touchStartTime = 0;
                }
            }
        }

        lastY = InputController.mouseY;

    }

}
