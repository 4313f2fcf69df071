/*
 * Lets a UI touch area steer the follow camera. A drag raises or lowers the camera's height and
 * turns its target around the vertical axis, and holding the press sets the player controller's
 * camera lock flag. Start subscribes to the listener's press and drag events. OnDragCam stores the
 * delta, and Update applies it through rotateFun. LateUpdate then clears isDrag, so turning only
 * happens in frames that got a drag event. While nothing is pressed, every frame puts the height
 * back to 1.5 and clears the lock.
 */
using UnityEngine;

// 控制摄像机旋转
// 使用方式一：将按钮绑定UIEventListener、摄像机中mainobj绑定到按钮父对象上
// 使用方式二：将本代码绑定在按钮上，摄像机中mainobj绑定到按钮对象上
public class CamRotate : MonoBehaviour {

    public CarCamera cam;
    private bool isDrag = false;
    private float height = 0;
    private bool isPress = false;
    private Vector2 dragDeta;
    public UIEventListener rotateAreaBtn;    

    public Transform tempTarget;

	void Start () {
        // Transform is a reference type, so turning tempTarget turns the camera's own target.
        tempTarget = cam.target;

        rotateAreaBtn.onPress += OnPressArea;
        rotateAreaBtn.onDrag += OnDragCam;  // 监听拖拽输入事件
	}
	
	// Update is called once per frame
	void Update () {
         rotateFun();
    }

	/// <summary>
    ///每帧及时置为false，不然拖动结束一直旋转摄像机
	/// </summary>
    void LateUpdate() {
        isDrag = false;
    }

    /// <summary>
    /// 旋转镜头
    /// </summary>
    public void rotateFun() {
        if (isDrag) {
            height = cam.height;
            // Example: with dragDeta.y 10 and deltaTime 0.016, the goal is height minus 2 and the
            // lerp moves about 0.128 toward it. The result is then clamped to between 1 and 4.
            height = Mathf.Lerp(height, dragDeta.y * -0.2f + height, Time.deltaTime*4);
            height = Mathf.Clamp(height, 1, 4);
            cam.height = height;
            

            // Only yaw is kept: the angle eases toward current yaw plus three degrees per unit of
            // horizontal drag, and pitch and roll are set to zero.
            tempTarget.rotation = Quaternion.Euler(
               0, Mathf.Lerp(tempTarget.rotation.eulerAngles.y,
               tempTarget.rotation.eulerAngles.y + dragDeta.x*3, Time.deltaTime * 8), 0);
        }
        if (isPress)
        {
            PlayerCarController.instance.lockCamFlag = true;
        }
        else
        {
            // This runs every frame without a press, so a height change lasts only while the press
            // is held.
            cam.height = 1.5f;
            PlayerCarController.instance.lockCamFlag = false;
        }

        
    
    }


    #region 绑按钮对象
    // drag回调，输入拖拽信息
    // 拖拽时 检测拖拽的obj 和 delta值
    public void OnDragCam(GameObject obj, Vector2 deta)
    {
        dragDeta = deta;
        isDrag = true;
    }

    public void OnPressArea(GameObject obj, bool press) {
        isPress = press;
        if (!press) {
            // Zeroing the delta stops a stale drag from being replayed later.
            dragDeta = Vector2.zero;
        }
    }
    #endregion
}
