/*
 * Plays a two-phase fly-out animation for two independent sprite groups, jinbi and zuanshi.
 * startplay places a group's root at a world position, shows its flag sprites and starts phase
 * one, in which each moving object follows the baseline curve outward for about a second. Update
 * then pulls the group toward its destination transform, and when object 0 arrives it hides the
 * flags and resets the objects. Each group has its own progress and phase flags, so both can run
 * at once; disablefun cancels both.
 */
using UnityEngine;

public class Curvemove : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to wake; OnDestroy clears it whenever it is set.
    /// </summary>
    public static Curvemove instance;
    public Transform jinbidesobj;
    public Transform[] jinbimoveobjs;
    public UISprite[] jinbiflagobjs;

    public Transform zuanshidesobj;
    public Transform[] zuanshimoveobjs;
    public UISprite[] zuanshiflagobjs;

    public AnimationCurve baseline;

    /// <summary>
    /// Start overwrites these with five entries each, so the move arrays may hold at most five
    /// objects.
    /// </summary>
    public float[] Xoffset;
    public float[] Yoffset;

    public Transform jinbirootobj;
    public Transform zuanshirootobj;
    private float addx = 0;
    private float addy = 0;
    private float zuanshiaddx = 0;
    private float zuanshiaddy = 0;
    private bool jinbiisyes = false;
    private bool jinbiisyestodes = false;

    private bool zuanshiisyes = false;
    private bool zuanshiisyestodes = false;
    /// <summary>
    /// rate is the phase-two Lerp speed; rate1 is phase-one progress per second, so phase one takes
    /// about one second.
    /// </summary>
    private float rate = 4;
    private float rate1 = 1;
    void Awake()
    {
        if (instance == null) { instance = this; }
    }
    void OnDestroy()
    {
        if (instance != null) { instance = null; }
    }
    void Start()
    {
        Xoffset = new float[5] { 60, 35, 5, -25, -55 };
        Yoffset = new float[5] { 100, 130, 175, 120, 90 };
    }
    void Update()
    {
        if (jinbiisyes)
        {
            addx += Time.deltaTime * rate1;
            addy = baseline.Evaluate(addx);
            for (int i = 0; i < jinbimoveobjs.Length; i++)
            {
                // Example: at addx = 0.5, object 0 sits at x = 0.5 * 60 = 30 and y = baseline(0.5)
                // * 100 in the root's local space.
                jinbimoveobjs[i].localPosition = new Vector3(addx * Xoffset[i], addy * Yoffset[i], 0);
            }
            if (addx >= 1)
            {
                addx = 0;
                jinbiisyes = false;
                jinbiisyestodes = true;
            }
        }
        if (jinbiisyestodes)
        {
            for (int i = 0; i < jinbimoveobjs.Length; i++)
            {
                // Each frame covers a fraction of the remaining distance, about 6.7 percent at 60
                // fps with rate 4, so motion slows near the end.
                jinbimoveobjs[i].position = Vector3.Lerp(jinbimoveobjs[i].position, jinbidesobj.position, Time.deltaTime * rate);
            }
            // Only object 0 is checked; once it is within 0.01 units the whole group is hidden and
            // returned to its local origin.
            if (Vector3.Distance(jinbimoveobjs[0].position, jinbidesobj.position) < 0.01f)
            {
                for (int i = 0; i < jinbiflagobjs.Length; i++)
                {
                    jinbiflagobjs[i].enabled = false;
                }
                for (int i = 0; i < jinbimoveobjs.Length; i++)
                {
                    jinbimoveobjs[i].localPosition = Vector3.zero;
                }
                jinbiisyestodes = false;
            }
        }

        if (zuanshiisyes)
        {
            zuanshiaddx += Time.deltaTime * rate1;
            zuanshiaddy = baseline.Evaluate(zuanshiaddx);
            for (int i = 0; i < zuanshimoveobjs.Length; i++)
            {
                zuanshimoveobjs[i].localPosition = new Vector3(zuanshiaddx * Xoffset[i], zuanshiaddy * Yoffset[i], 0);
            }
            if (zuanshiaddx >= 1)
            {
                zuanshiaddx = 0;
                zuanshiisyes = false;
                zuanshiisyestodes = true;
            }
        }
        if (zuanshiisyestodes)
        {
            for (int i = 0; i < zuanshimoveobjs.Length; i++)
            {
                zuanshimoveobjs[i].position = Vector3.Lerp(zuanshimoveobjs[i].position, zuanshidesobj.position, Time.deltaTime * rate);
            }
            if (Vector3.Distance(zuanshimoveobjs[0].position, zuanshidesobj.position) < 0.01f)
            {
                for (int i = 0; i < zuanshiflagobjs.Length; i++)
                {
                    zuanshiflagobjs[i].enabled = false;
                }
                for (int i = 0; i < zuanshimoveobjs.Length; i++)
                {
                    zuanshimoveobjs[i].localPosition = Vector3.zero;
                }
                zuanshiisyestodes = false;
            }
        }
    }
    /// <summary>
    /// Picks the jinbi group when isjinbi is true, else the zuanshi group, and restarts phase one
    /// at pos; the phase-two flag is not touched here.
    /// </summary>
    public void startplay(bool isjinbi,Vector3 pos)
    {
        if (isjinbi)
        {
            jinbirootobj.position = pos;
            addx = 0;
            addy = 0;            
            jinbiisyes = true;
            for (int i = 0; i < jinbiflagobjs.Length; i++)
            {
                jinbiflagobjs[i].enabled = true;
            }
		}else
        {
            zuanshirootobj.position = pos;
            zuanshiaddx = 0;
            zuanshiaddy = 0;
            zuanshiisyes = true;
            for (int i = 0; i < zuanshiflagobjs.Length; i++)
            {
                zuanshiflagobjs[i].enabled = true;
            }
        }
    }
    /// <summary>
    /// Stops both groups in any phase, zeroes progress, hides flag sprites on active objects and
    /// returns all movers to their local origin.
    /// </summary>
    public void disablefun()
    {
        addx = 0;
        addy = 0;
        zuanshiaddx = 0;
        zuanshiaddy = 0;
        jinbiisyes = false;
        jinbiisyestodes = false;
        zuanshiisyes = false;
        zuanshiisyestodes = false;
        for (int i = 0; i < jinbiflagobjs.Length; i++)
        {
            if (jinbiflagobjs[i].gameObject.active)
            {
                jinbiflagobjs[i].enabled = false;
            }
        }
        for (int i = 0; i < jinbimoveobjs.Length; i++)
        {
            jinbimoveobjs[i].localPosition = Vector3.zero;
        }
        for (int i = 0; i < zuanshiflagobjs.Length; i++)
        {
            if (zuanshiflagobjs[i].gameObject.active)
            {
                zuanshiflagobjs[i].enabled = false;
            }
        }
        for (int i = 0; i < zuanshimoveobjs.Length; i++)
        {
            zuanshimoveobjs[i].localPosition = Vector3.zero;
        }
    }
}
