/*
 * Routes each frame's mouse or touch input, chosen by useTouch, to whatever a raycast filtered by
 * mask hits, or to player movement when it hits nothing. A press stores the hit transform in
 * button, and the matching release sends ButtonUp to that same transform, or calls MoveDown if the
 * press hit nothing. While existScreen is set, clicks go to GameManager instead of GUIManager and
 * misses do not move the player. Pressing on ShopSwipe sets doMove, which lets mostly vertical
 * drags scroll the shop using the offset from RecalculatePoz.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
	
	public bool useTouch;

	/// <summary>
	/// -1 sets every bit, so by default the raycast tests all layers.
	/// </summary>
	public LayerMask mask = -1;
		
	private Ray ray;
	private RaycastHit hit;
	/// <summary>
	/// Holds the press target until release; null after a press that hit nothing, which makes the
	/// release call MoveDown.
	/// </summary>
	private Transform button;
	
	private Vector2 touchDeltaPosition;
	/// <summary>
	/// Static because the static RecalculatePoz reads them, so every InputManager instance shares
	/// these values.
	/// </summary>
	private static Vector3 currentPosition;
	private static Vector3 offset;
	private static Vector3 screenPoint;
	
	/// <summary>
	/// Set only by a press on ShopSwipe and cleared by release or by a press elsewhere; it gates
	/// MoveShop.
	/// </summary>
	private bool doMove;

	// Update is called once per frame
	void Update () {
        if (useTouch)
        {
			GetTouches();
		}
		else {
			GetClicks();
		}
	}

    /// <summary>
    /// Must run at press time, after currentPosition holds the press position, so the swipe offset
    /// is taken from where the finger went down.
    /// </summary>
    public static void RecalculatePoz()
    {
        screenPoint = Camera.main.ScreenToWorldPoint(GUIManager.Instance.menuShopBars.transform.localPosition);
		
        offset = GUIManager.Instance.menuShopBars.transform.localPosition - Camera.main.ScreenToWorldPoint(new Vector3(screenPoint.x, currentPosition.y, screenPoint.z));
	}

	private void GetClicks() {
		// The pointer is tracked only while the shop is shown, so while it is hidden
		// currentPosition keeps its last value.
		if(!GUIManager.Instance.shopHidden) {
			currentPosition = Input.mousePosition;
		}
		if(Input.GetMouseButtonDown(0)) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray,out hit,Mathf.Infinity,mask)){
				button = hit.transform;
				if(button.name == "ShopSwipe") {
					RecalculatePoz();
				    doMove = true;                    
				}
				else {
					doMove = false;
				}
				
                if (GameManager.Instance.existScreen)
                {
					GameManager.Instance.ButtonDown(button);
				}
				else {
                    GUIManager.Instance.ButtonDown(button);
				}			
			}
			else{
				button = null;
				if(!GameManager.Instance.existScreen) {
					PlayerManager.Instance.MoveUp();
				}
			}
		}
		else if(Input.GetMouseButtonUp(0)) {
			if(button == null) {
				if(!GameManager.Instance.existScreen) {
					PlayerManager.Instance.MoveDown();
				}
			}
			else{
                if (doMove)
                {				
					doMove = false;                
                }
                if (GameManager.Instance.existScreen)
                {
					GameManager.Instance.ButtonUp(button);
				}
				else {
					GUIManager.Instance.ButtonUp(button);
				}
			}
		}

		// The shop scrolls only while the button is held and this frame's vertical mouse movement
		// exceeds the horizontal.
		if(doMove && Input.GetMouseButton(0) && (Mathf.Abs(Input.GetAxis("Mouse Y")) > Mathf.Abs(Input.GetAxis("Mouse X"))) ) {
			GUIManager.Instance.MoveShop(currentPosition, screenPoint, offset);
		}
	}

	

	private void GetTouches(){
		// All touches share button, doMove and currentPosition, so a later finger's press replaces
		// an earlier one's target.
		foreach (Touch touch in Input.touches) {
			currentPosition = touch.position;		
			if (touch.phase == TouchPhase.Began && touch.phase != TouchPhase.Canceled) {
				ray = Camera.main.ScreenPointToRay(touch.position);
				if(Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
					button = hit.transform;
					if(button.name == "ShopSwipe") {
						RecalculatePoz();
						doMove = true;						
					}
					else {
						doMove = false;
					}
					// Unlike clicks, GameManager gets ButtonDown on every touch hit, and
					// GUIManager also gets it when no screen is open.
					if(!GameManager.Instance.existScreen) {
                        GUIManager.Instance.ButtonDown(button);
                    }
					GameManager.Instance.ButtonDown(button);
			    }
				else {
					button = null;
					if(!GameManager.Instance.existScreen) {
						PlayerManager.Instance.MoveUp();
					}
				}
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				if(button == null) {
					if(!GameManager.Instance.existScreen) {
						PlayerManager.Instance.MoveDown();
					}
				}
				else {					
					doMove = false;
                    if (!GameManager.Instance.existScreen)
                    {
                        GUIManager.Instance.ButtonUp(button);
                    }
					GameManager.Instance.ButtonUp(button);
				}
			}
			if (touch.phase == TouchPhase.Moved && touch.phase != TouchPhase.Canceled) {
				touchDeltaPosition = touch.deltaPosition;
				// A drag counts as a swipe only when the finger moved further vertically than
				// horizontally since the last frame.
				if(doMove && Mathf.Abs(touchDeltaPosition.x) < Mathf.Abs(touchDeltaPosition.y)) {
					GUIManager.Instance.MoveShop(currentPosition, screenPoint, offset);
				}
			}
		}
	}
}
