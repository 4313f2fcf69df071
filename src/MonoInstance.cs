using UnityEngine;

/// <summary>
/// Base of a scene singleton reached through the static instance. Each scene's copy registers
/// itself in Awake, so the newest one wins, and gives the slot up when it is destroyed with its
/// scene. A subclass with its own Awake calls base.Awake() first.
/// </summary>
public class MonoInstance<T> : MonoBehaviour where T : MonoInstance<T>
{
    public static T instance;

    protected virtual void Awake()
    {
        instance = this as T;
    }

    protected virtual void OnDestroy()
    {
        // A newer copy may already hold the slot; only this object's own entry is cleared.
        if (object.ReferenceEquals(instance, this))
        {
            instance = null;
        }
    }
}
