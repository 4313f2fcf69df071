/*
 * Plays clips one after another: a clip added to an empty queue starts at once, and Update
 * cross-fades to the next queued clip once the head clip passes normalized time 0.55.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyAnimaQue : MonoBehaviour {
    public List<AnimationClip> queue;
    public Animation anima;

    void Update()
    {
        if (queue.Count > 0 && anima[queue[0].name].normalizedTime > 0.55f)
        {
            queue.RemoveAt(0);
            if (queue.Count > 0)
            {
                anima.CrossFade(queue[0].name);
            }
        }
    }


    public void AddAnima(AnimationClip clip)
    {
        if (queue.Count > 0)
        {
            queue.Add(clip);
        }
        else
        {
            anima.CrossFade(clip.name);
            queue.Add(clip);
        }
    }
}
