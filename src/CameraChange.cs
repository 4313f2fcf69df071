/*
 * Switches the camera between free following and a view fixed to the player's car. With true, the
 * camera is detached and its follow script is enabled. With false, the camera is made a child of
 * the controller's cam1 with a zero local offset and rotation. The first instance to wake becomes
 * the shared static reference.
 */
using UnityEngine;

/// <summary>
/// 自由视角与车后视角切换
/// </summary>
public class CameraChange : MonoBehaviour
{
    public static CameraChange instance;
    public Transform cam;
    public CarCamera camC;

    void Awake()
    {
        if (instance == null) { 
            instance = this; 
        }
    }

    void OnDestroy()
    {
        if (instance != null)
        {
            instance = null;
        }
    }


    /// <summary>
    /// 切换显示
    /// </summary>
    /// <param name="flag"></param>
    public void ChangePosition(bool flag)
    {
        if (flag)
        {
            cam.parent = null; //脱离

            camC.enabled = true;    //自由视角跟踪脚本

            PlayerCarController.instance.camset();
        }
        else
        {
            PlayerCarController.instance.cam1set();

            camC.enabled = false;  
            // Local position and rotation are reset after parenting, so the camera sits exactly on
            // cam1.
            cam.parent = PlayerCarController.instance.cam1;
            cam.localPosition = Vector3.zero;
            cam.localRotation = Quaternion.identity;
        }
    }
}
