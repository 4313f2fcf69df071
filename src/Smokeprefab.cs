using UnityEngine;

/// <summary>
/// One tyre-smoke puff from SmokePool. resetSmoke starts it again; after lifeTime seconds it hands
/// itself back to the pool.
/// </summary>
public class Smokeprefab : MonoBehaviour {

    public float lifeTime = 1.5f;

    private float sumTime;

    public void resetSmoke()
    {
        sumTime = 0;
    }

    void Update()
    {
        sumTime += Time.deltaTime;
        // Recycling deactivates the puff, so it gets no more Updates until it is reused.
        if (sumTime >= lifeTime && SmokePool.instance != null)
        {
            SmokePool.instance.recycleSmokeObj(this);
        }
    }
}
