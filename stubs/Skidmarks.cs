// Stand-in for Skidmarks, the skid-mark script of Unity's car tutorial asset. The real one builds a
// mesh of tyre marks; this one only records the marks it is given, in a ring of maxMarks entries.
using UnityEngine;
using System.Collections.Generic;

public class Skidmarks : MonoBehaviour
{
    [System.Serializable]
    public class MarkSection
    {
        public Vector3 pos;
        public Vector3 normal;
        public float intensity;
        public int lastIndex;
    }

    public int maxMarks = 1024;         //older marks are overwritten past this many
    public float groundOffset = 0.02f;  //marks sit this far above the ground along the normal
    public float minDistance = 0.1f;    //a mark closer than this to the last one is not added

    public List<MarkSection> marks = new List<MarkSection>();
    public int numMarks;                //marks added so far, overwritten ones included

    /// <summary>
    /// Adds a mark at pos and returns its index, to be passed back as lastIndex for the next mark
    /// of the same trail (-1 starts a new trail). Returns lastIndex when pos is too close to that
    /// mark, and -1 when intensity is 0 or less. Intensity is capped at 1.
    /// </summary>
    public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
    {
        if (intensity > 1)
        {
            intensity = 1;
        }
        if (intensity <= 0)
        {
            return -1;
        }
        if (lastIndex >= 0 && lastIndex < numMarks && numMarks - lastIndex <= maxMarks)
        {
            MarkSection last = marks[lastIndex % maxMarks];
            if ((pos + normal * groundOffset - last.pos).sqrMagnitude < minDistance * minDistance)
            {
                return lastIndex;
            }
        }
        else
        {
            lastIndex = -1;
        }

        MarkSection mark = new MarkSection();
        mark.pos = pos + normal * groundOffset;
        mark.normal = normal;
        mark.intensity = intensity;
        mark.lastIndex = lastIndex;
        if (marks.Count < maxMarks)
        {
            marks.Add(mark);
        }
        else
        {
            marks[numMarks % maxMarks] = mark;
        }
        numMarks++;
        return numMarks - 1;
    }
}
