/*
 * Orbits the camera around target. It spins slowly on its own, takes over from one-finger drags
 * and two-finger pinches when useTouch is set, and places itself distance units behind target
 * along its current rotation. A touch pauses the automatic spin for delay seconds through
 * isManualRotate and the startTime and endTime pair. x and y hold yaw and pitch in degrees, seeded
 * from the starting rotation.
 */
using UnityEngine;

public class MouseOrbitImproved : MonoBehaviour
{
    public bool useTouch;
    public Transform target;
    public float pinchSpeed = 0f;
    float lastDist = 0f;
    float curDist = 0f;
    public int yStart;
    public float distance = 1.5f;
    public int cameraSpeed = 5;
    public float xSpeed = 175.0f;
    public float ySpeed = 75.0f;
    public int yMinLimit = 10;
    public int yMaxLimit = 80;
    public float minDistance = 0.5f;
    public float maxDistance = 1.5f;

    private Touch touch;

    private float x = 0.0f;
    private float y = 0.0f;
    private bool isManualRotate = false;
    private float startTime;
    private float endTime;
    private float delay = 5f;

    void Start()
    {
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
        if (rigidbody)
        {
            rigidbody.freezeRotation = true;
        }        
    }

    void Update()
    {
        if (target && GetComponent<Camera>())
        {
            if (!isManualRotate)
            {
                // Auto-spin adds xSpeed × 0.002 degrees each frame, 0.35 with the default 175, so
                // its pace follows frame rate.
                x += xSpeed * 0.002f;
            }
            else
            {
                // startTime counts up from the touch moment until it passes endTime, about delay
                // seconds later.
                startTime += Time.deltaTime;
                if (startTime > endTime)
                {
                    isManualRotate = false;                    
                }
            }


            if (Input.touchCount == 1)
            {                
                if (Input.GetTouch(0).phase == TouchPhase.Moved && useTouch)
                {
                    touch = Input.GetTouch(0);
                    // A 10-pixel horizontal drag turns 10 × 175 × 0.02 = 35 degrees with the
                    // defaults; vertical drags are inverted into pitch.
                    x += touch.deltaPosition.x * xSpeed * 0.02f;
                    y -= touch.deltaPosition.y * ySpeed * 0.02f;                    
                    ManualRotate(); 
                }
            }


            if (Input.touchCount > 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    if (useTouch)
                    {
                        Touch touchZero = Input.GetTouch(0);
                        Touch touchOne = Input.GetTouch(1);
                        curDist = Vector2.Distance(touchZero.position, touchOne.position);
                        // Spreading the fingers raises distance and pinching lowers it, scaled by
                        // the fingers' relative movement and pinchSpeed / 10. With the default
                        // pinchSpeed of 0, distance never changes.
                        if (curDist > lastDist)
                        {
                            distance += Vector2.Distance(touchZero.deltaPosition, touchOne.deltaPosition) * pinchSpeed / 10f;
                        }
                        else
                        {
                            distance -= Vector2.Distance(touchZero.deltaPosition, touchOne.deltaPosition) * pinchSpeed / 10f;
                        }                        
                        // lastDist starts at 0, so the first two-finger move always counts as
                        // spreading.
                        lastDist = curDist;
                        ManualRotate();
                    }
                }
            }

            // Only pitch is limited, to 10 to 80 with the defaults; yaw grows without bound.
            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(y, x, 0);
            // Rotating a backward offset puts the camera distance units behind target along its
            // view direction, so it always faces target.
            Vector3 offset = new Vector3(0.0f, 0.0f, -distance);
            Vector3 position = (rotation * offset) + target.position;
            transform.rotation = rotation;
            transform.position = position;
        }
    }

    void ManualRotate()
    {
        isManualRotate = true;
        startTime = Time.timeSinceLevelLoad;
        endTime = Time.timeSinceLevelLoad + delay;        
    }

    static float ClampAngle(float angle, float min, float max)
    {
        // Unwraps at most one turn before clamping: -370 becomes -10, then 10 with the default
        // limits.
        if (angle < -360f)
        {
            angle += 360f;
        }
        if (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }
}
