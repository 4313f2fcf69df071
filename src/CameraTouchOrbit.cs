/*
 * Turns this object around the vertical axis with one-finger swipes, easing toward a clamped yaw.
 * Touches are read only while istrue is set. Setting isfirst makes the next Update reset the
 * rotation to identity, reseed x and y, and switch input on. Each moved touch adds half its pixel
 * delta to x, and the rotation lerps toward negative x.
 */
using UnityEngine;

/// <summary>
/// 自由视角跟踪
/// 手机屏幕滑动，镜头绕主角静态360°，静止时镜头镜头滑动效果
/// </summary>
public class CameraTouchOrbit : MonoBehaviour
{
    public static CameraTouchOrbit instance;
    public float xMinLimit;
    public float xMaxLimit;

    private float x;
    private float y;
    Vector2 touchDeltaPosition;
    private float ratio = 0.5f;
    public bool istrue = false;
    public bool isfirst = false;
    void Awake()
    {
        if (instance == null) { 
            instance = this; 
        }
    }

    void Start()
    {
        reset();
    }


    void Update()
    {
        if (isfirst)
        {
            reset();
            istrue = true;
            isfirst = false;
        }
    }

    void LateUpdate()
    {
		if( istrue && Input.touchCount == 1 ){
			if( Input.GetTouch(0).phase == TouchPhase.Moved ){

                touchDeltaPosition = Input.GetTouch(0).deltaPosition;

				// Example: a 20-pixel horizontal swipe with ratio 0.5 moves x by 10 degrees.
				x += touchDeltaPosition.x * ratio;
				y -= touchDeltaPosition.y * ratio;
			
				x = ClampAngle (x, xMinLimit, xMaxLimit);
            
				Quaternion rotation = Quaternion.Euler(0, -x, 0); 

				transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime*3);
			}
		}
    }

    /// <summary>
    /// Wraps at most one turn before clamping, so 370 becomes 10 and is then clamped to the limits.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

    public void reset()
    {
        transform.rotation = Quaternion.Euler(0, 0, 0);
        // After the identity rotation, both angles read zero here.
        x = transform.eulerAngles.y;
        y = transform.eulerAngles.x;
    }
}
