using UnityEngine;

/// <summary>
/// The player's car, on every PlayerCar/* prefab. GameUIControllerNew feeds it the pressed buttons
/// (or the slider's steering); GameController hands it the car's stats and calls OnEnableCar.
/// currentSpeed is signed, in km/h (negative in reverse); driveDistance counts whole metres.
/// </summary>
public class PlayerCarController : MonoBehaviour
{
    public static PlayerCarController instance;

    public Transform m_transform;
    public Transform camLookTra;        //chase-camera target
    public Transform cam1;              //mount of the fixed camera view
    public Material caroutmaterial;     //body material, tinted through "_Color"

    public float maxSpeed;              //km/h
    public float maxTorque;
    public float maxSteerAngle;         //steering angle at rest
    public float maxSpeedSteerAngle;    //steering angle at top speed
    public float maxBrakeTorque;

    public bool accBtnPressFlag;
    public bool brakeBtnPressFlag;
    public bool leftArrowPressFlag;
    public bool rightArrowPressFlag;

    public float currentSpeed;
    public bool isbrake;
    public int driveDistance;
    public bool lockCamFlag;

    private float accRate;              //km/h gained per second at full throttle
    private float brakeRate;            //km/h lost per second on the brake
    private float coastRate = 5f;       //km/h lost per second with no pedal
    private float maxReverseSpeed;
    private float wheelBase = 2.6f;
    private float maxSideAcc = 8f;      //m/s^2, caps the turn rate at speed
    private float sliderSteer;
    private float driveMeters;
    private bool chaseView = true;

    private Vector3 startPosition;
    private Quaternion startRotation;

    private Skidmarks skidmarks;
    private int lastSkid = -1;

    void Awake()
    {
        // Always taken over: the car is remade on each mode change and the old one only goes at
        // the end of the frame.
        instance = this;
        m_transform = transform;
        startPosition = m_transform.position;
        startRotation = m_transform.rotation;
    }

    void Start()
    {
        // Taken again here, after anything that placed the car in the frame it was made.
        startPosition = m_transform.position;
        startRotation = m_transform.rotation;
    }

    void OnDestroy()
    {
        if (object.ReferenceEquals(instance, this))
        {
            instance = null;
        }
    }

    /// <summary>
    /// Takes up maxSpeed, maxTorque and maxBrakeTorque and starts the engine. CarAcc 300 gains 15
    /// km/h a second; brake torque 6000 sheds 60.
    /// </summary>
    public void OnEnableCar()
    {
        accRate = maxTorque * 0.05f;
        brakeRate = maxBrakeTorque * 0.01f;
        maxReverseSpeed = maxSpeed * 0.25f;
        currentSpeed = 0;
        if (AudioController.instance != null)
        {
            AudioController.instance.play(AudioType.CAR_START);
            AudioController.instance.play(AudioType.CAR_ENGINE);
        }
    }

    public void setskid(Skidmarks skid)
    {
        skidmarks = skid;
    }

    /// <summary>
    /// Steering from the slider: -1 full left, 0 straight, 1 full right.
    /// </summary>
    public void SliderControl(float steer)
    {
        sliderSteer = Mathf.Clamp(steer, -1f, 1f);
    }

    /// <summary>
    /// Stops the car where it is and lets go of the pedals.
    /// </summary>
    public void stoptheCar()
    {
        accBtnPressFlag = false;
        brakeBtnPressFlag = false;
        currentSpeed = 0;
        if (rigidbody != null)
        {
            rigidbody.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Back to where the car started, at rest.
    /// </summary>
    public void resetPos()
    {
        stoptheCar();
        m_transform.position = startPosition;
        m_transform.rotation = startRotation;
        lastSkid = -1;
        AlignCamTarget(1f);
    }

    /// <summary>
    /// A fresh round: back to the start at rest, with the distance count cleared.
    /// </summary>
    public void retrygamecar()
    {
        resetPos();
        leftArrowPressFlag = false;
        rightArrowPressFlag = false;
        sliderSteer = 0;
        driveMeters = 0;
        driveDistance = 0;
    }

    /// <summary>
    /// Chase view: the chase camera follows camLookTra, which turns back behind the car unless the
    /// player holds it.
    /// </summary>
    public void camset()
    {
        chaseView = true;
        AlignCamTarget(1f);
    }

    /// <summary>
    /// Fixed view: the camera rides on cam1.
    /// </summary>
    public void cam1set()
    {
        chaseView = false;
    }

    void Update()
    {
        if (!lockCamFlag)
        {
            AlignCamTarget(chaseView ? Time.deltaTime * 4f : 1f);
        }
        if (AudioController.instance != null && maxSpeed > 0)
        {
            AudioController.instance.setCarEnginePitch(currentSpeed / maxSpeed * 0.4f);
        }
    }

    void FixedUpdate()
    {
        float dt = Time.deltaTime;
        if (dt <= 0)
        {
            return;
        }

        float steer = GetSteer();
        bool hardBrake = false;
        if (isbrake)
        {
            currentSpeed = 0;
        }
        else if (accBtnPressFlag)
        {
            if (currentSpeed < 0)
            {
                currentSpeed = Mathf.Min(currentSpeed + brakeRate * dt, 0);
            }
            else
            {
                currentSpeed = Mathf.Min(currentSpeed + accRate * dt, maxSpeed);
            }
        }
        else if (brakeBtnPressFlag)
        {
            if (currentSpeed > 0)
            {
                hardBrake = currentSpeed > 30;
                currentSpeed = Mathf.Max(currentSpeed - brakeRate * dt, 0);
            }
            else
            {
                // Once stopped, holding the brake backs the car up.
                currentSpeed = Mathf.Max(currentSpeed - accRate * dt, -maxReverseSpeed);
            }
        }
        else
        {
            currentSpeed = Mathf.MoveTowards(currentSpeed, 0, coastRate * dt);
        }

        float speedMs = currentSpeed / 3.6f;
        float speedRate = maxSpeed > 0 ? Mathf.Clamp01(Mathf.Abs(currentSpeed) / maxSpeed) : 0;
        float steerAngle = Mathf.Lerp(maxSteerAngle, maxSpeedSteerAngle, speedRate) * steer;
        float yawRate = speedMs * Mathf.Tan(steerAngle * Mathf.Deg2Rad) / wheelBase;
        if (Mathf.Abs(speedMs) > 0.1f)
        {
            float maxYawRate = maxSideAcc / Mathf.Abs(speedMs);
            yawRate = Mathf.Clamp(yawRate, -maxYawRate, maxYawRate);
        }
        m_transform.rotation = m_transform.rotation * Quaternion.Euler(0, yawRate * Mathf.Rad2Deg * dt, 0);

        Vector3 move = m_transform.forward * speedMs;
        if (rigidbody != null)
        {
            move.y = rigidbody.velocity.y;
            rigidbody.velocity = move;
        }
        else
        {
            m_transform.position += move * dt;
        }

        driveMeters += Mathf.Abs(speedMs) * dt;
        driveDistance = (int)driveMeters;

        bool skidding = hardBrake || (Mathf.Abs(steer) > 0.5f && Mathf.Abs(currentSpeed) > 60);
        if (skidding && skidmarks != null)
        {
            lastSkid = skidmarks.AddSkidMark(m_transform.position, Vector3.up, speedRate, lastSkid);
        }
        else
        {
            lastSkid = -1;
        }
        if (hardBrake && SmokePool.instance != null)
        {
            SmokePool.instance.getSmokeObj(m_transform.position);
        }
    }

    /// <summary>
    /// A hit on an AI car (layer "AICar") plays the crash sound and counts against the round's
    /// clean-driving bonus; pedestrians and guests count their own hits.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("AICar"))
        {
            return;
        }
        if (AudioController.instance != null)
        {
            AudioController.instance.play(AudioType.CAR_CRASH_CAR);
        }
        if (GameController.instance != null && GameController.instance.curMode != null)
        {
            GameController.instance.curMode.CrashCarNum++;
        }
    }

    /// <summary>
    /// -1 full left to 1 full right, from the slider or the arrow buttons as the control setting
    /// says.
    /// </summary>
    private float GetSteer()
    {
        if (GlobalInf.carCtrlType == CARCTRLTYPE.SLIDE)
        {
            return sliderSteer;
        }
        float steer = 0;
        if (leftArrowPressFlag)
        {
            steer -= 1;
        }
        if (rightArrowPressFlag)
        {
            steer += 1;
        }
        return steer;
    }

    private void AlignCamTarget(float rate)
    {
        if (camLookTra == null)
        {
            return;
        }
        camLookTra.rotation = Quaternion.Slerp(camLookTra.rotation, m_transform.rotation, rate);
    }
}
