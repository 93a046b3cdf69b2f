/*
 * Lets a touch grab an object hit by a ray on a configured layer and move it with the finger while
 * keeping the grab offset, and snaps it back to v3_releaseObjectPosition whenever no drag is
 * active. CustomUpdate has to be called from outside every frame. It tracks one finger by id,
 * serves that finger first and scans all touches only when the tracked finger produced no result.
 * When not dragging it also raycasts against a second layer and stores in v3_outHit the touch
 * point relative to the object hit.
 */
using UnityEngine;

public class DragAndDropObject : MonoBehaviour {
	
	/// <summary>
	/// Vector from the hit object's position to the touch's world point; it keeps the last hit
	/// until all touches end, then becomes Vector3.zero.
	/// </summary>
	public Vector3 v3_outHit;
	
	private bool b_dragging;
	private Vector3 v3_offset;
	public Transform trans_toDrag;
	
	public string str_analogicLayer;
	public string str_analogicOutLayer;
	
	public tk2dCamera cam_camera;
	
	/// <summary>
	/// Local position that the dragged transform is reset to on every update while no drag is
	/// active.
	/// </summary>
	public Vector3 v3_releaseObjectPosition;
	
	private Vector2 v2_oldFirstTouchPosition;
	private Vector2 v2_oldSecondTouchPosition;
	
	private Vector3 v3_lastTouchPosition;
	private Vector3 v3_lastObjectPosition;
	
	private float f_camZ;
	private float f_objZ;
	
	/// <summary>
	/// -1 means no finger is tracked; otherwise it holds the fingerId that last grabbed an object
	/// or hit the outer layer.
	/// </summary>
	private int i_lastFingerID;
	
	/// <summary>
	/// Only clears the flag; the next CustomUpdate then snaps trans_toDrag back to the release
	/// position.
	/// </summary>
	public void CancelDrag()
	{
		b_dragging = false;
	}
	
	void Start() 
	{
		i_lastFingerID = -1;
		
		if(cam_camera != null) {
			f_camZ = cam_camera.transform.position.z;
		}
	}
	
	public void CustomUpdate () 
	{
		// Falls back to the main camera's tk2dCamera; without one the whole update is skipped.
		if(cam_camera == null) {
			tk2dCamera cam = Camera.main.GetComponent<tk2dCamera>();
			
			if(cam != null) {
				cam_camera = cam;
				f_camZ = cam_camera.transform.position.z;
			} else {
				return;
			}
		}
		
	    // Runs before input is handled, so an object released during this frame is reset on the
	    // following call.
	    if(!b_dragging && trans_toDrag != null) {
			trans_toDrag.localPosition = v3_releaseObjectPosition;
		}
		
		if(Input.touchCount > 0) {
			Touch touch = Input.touches[0];
			
			bool touchSucceded = false;
        	// Prefer the tracked finger; if it is no longer down, tracking resets to -1 and the
        	// tracked branch below is skipped.
        	for(int i = 0; i < Input.touches.Length; i++) {
				if(Input.touches[i].fingerId == i_lastFingerID) {
					touch = Input.touches[i];
					
					touchSucceded = true;
					break;
				}
			}
			
			if(!touchSucceded) {
				i_lastFingerID = -1;
			}
			
			// Reused to mean "the tracked finger handled this frame"; if it stays false, the full
			// scan further down runs.
			touchSucceded = false;
			if(i_lastFingerID != -1) {
					Vector3 v3_touchPosition = touch.position;
					
					if(!b_dragging) {
						RaycastHit hit;
						Ray rayCast = cam_camera.camera.ScreenPointToRay(v3_touchPosition);
			            // The mask covers layer index 2 plus the named layer; the raycast reaches
			            // 1000 units.
			            int layerMask = 1 << 2;
						
						layerMask |= 1 << LayerMask.NameToLayer(str_analogicLayer);
						
			            if (Physics.Raycast(rayCast, out hit, 1000, layerMask)) {
							trans_toDrag = hit.transform;
							
							// A z of 1 converts the screen point at one unit in front of the
							// camera, so the offset is measured at that depth.
							Vector3 touchPoint = new Vector3(v3_touchPosition.x, v3_touchPosition.y, 1);
							touchPoint = cam_camera.camera.ScreenToWorldPoint(touchPoint);
							
							// Keeping this offset holds the grab point fixed relative to the
							// object instead of snapping the object's centre to the finger.
							v3_offset = trans_toDrag.position - touchPoint;
							
							b_dragging = true;
							
							touchSucceded = true;
						}
					}
					else
					{	
						if(touch.phase == TouchPhase.Moved) {
							// Deltas under 2 screen units leave the object where it is.
							if(touch.deltaPosition.magnitude >= 2) {
								Vector3 touchPoint = new Vector3(touch.position.x, touch.position.y, 1);
								touchPoint = cam_camera.camera.ScreenToWorldPoint(touchPoint);
								
								Vector3 newPosition = (touchPoint + v3_offset);
								
								bool movingUp = false;
								bool movingDown = false;
								bool movingRight = false;
								bool movingLeft = false;
								
								if(newPosition.x > v3_lastObjectPosition.x) {
									movingRight = true;
								}
								
								if(newPosition.x < v3_lastObjectPosition.x) {
									movingLeft = true;
								}
								
								if(newPosition.y > v3_lastObjectPosition.y) {
									movingUp = true;
								}
								
								if(newPosition.y < v3_lastObjectPosition.y) {
									movingDown = true;
								}
								
								trans_toDrag.position = newPosition;	
							}
						}
								
						// Lifting or cancelling the finger ends the drag; the snap back to the
						// release position happens on a later update.
						if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
							b_dragging = false;
						}
						
						v3_lastObjectPosition = trans_toDrag.position;
						
						touchSucceded = true;
					}
					
					// Also runs right after a drag ends in this same frame, so a released finger
					// can still register an outer-layer hit.
					if(!b_dragging) {
						RaycastHit hit;
						Ray rayCast = cam_camera.camera.ScreenPointToRay(v3_touchPosition);
			            int layerMask = 1 << 2;
						
						layerMask |= 1 << LayerMask.NameToLayer(str_analogicOutLayer);
						
			            if (Physics.Raycast(rayCast, out hit, 1000, layerMask)) {							
							// The touch position has z 0 here, so the world point is taken at the
							// camera's own depth.
							v3_outHit = cam_camera.camera.ScreenToWorldPoint(v3_touchPosition) - hit.transform.position;
							
							touchSucceded = true;
						}
					}
			}
			
			// Scans every touch; the first one that grabs an object or hits the outer layer
			// becomes the tracked finger and ends the scan.
			if(!touchSucceded) {
	        	for(int i = 0; i < Input.touches.Length; i++) {
					touch = Input.touches[i];
					
					Vector3 v3_touchPosition = touch.position;
					
					if(!b_dragging) {
						RaycastHit hit;
						Ray rayCast = cam_camera.camera.ScreenPointToRay(v3_touchPosition);
			            int layerMask = 1 << 2;
						
						layerMask |= 1 << LayerMask.NameToLayer(str_analogicLayer);
						
			            if (Physics.Raycast(rayCast, out hit, 1000, layerMask)) {
							trans_toDrag = hit.transform;
							
							Vector3 touchPoint = new Vector3(v3_touchPosition.x, v3_touchPosition.y, 1);
							touchPoint = cam_camera.camera.ScreenToWorldPoint(touchPoint);
							
							v3_offset = trans_toDrag.position - touchPoint;
							
							b_dragging = true;
							
							i_lastFingerID = touch.fingerId;
							break;
						}
					}
					else
					{	
						if(touch.phase == TouchPhase.Moved) {
							if(touch.deltaPosition.magnitude >= 2) {
								Vector3 touchPoint = new Vector3(touch.position.x, touch.position.y, 1);
								touchPoint = cam_camera.camera.ScreenToWorldPoint(touchPoint);
								
								Vector3 newPosition = (touchPoint + v3_offset);
								
								bool movingUp = false;
								bool movingDown = false;
								bool movingRight = false;
								bool movingLeft = false;
								
								if(newPosition.x > v3_lastObjectPosition.x) {
									movingRight = true;
								}
								
								if(newPosition.x < v3_lastObjectPosition.x) {
									movingLeft = true;
								}
								
								if(newPosition.y > v3_lastObjectPosition.y) {
									movingUp = true;
								}
								
								if(newPosition.y < v3_lastObjectPosition.y) {
									movingDown = true;
								}
								
								trans_toDrag.position = newPosition;	
							}
						}
								
						if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
							b_dragging = false;
						}
						
						v3_lastObjectPosition = trans_toDrag.position;
					}
					
					if(!b_dragging) {
						RaycastHit hit;
						Ray rayCast = cam_camera.camera.ScreenPointToRay(v3_touchPosition);
			            int layerMask = 1 << 2;
						
						layerMask |= 1 << LayerMask.NameToLayer(str_analogicOutLayer);
						
			            if (Physics.Raycast(rayCast, out hit, 1000, layerMask)) {							
							v3_outHit = cam_camera.camera.ScreenToWorldPoint(v3_touchPosition) - hit.transform.position;
							
							i_lastFingerID = touch.fingerId;
							break;
						}
					}
				}
			}
			
		} else {
			// With no touches at all, any drag ends and the outer-hit vector is cleared.
			b_dragging = false;
			
			v3_outHit = Vector3.zero;
		}
	}
}
