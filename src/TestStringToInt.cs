/*
 * In the editor, ticking runflag renames every child of rootObj. The first eight characters are
 * cut off and the rest is parsed as an integer.
 */
using UnityEngine;


//UI树obj名转数字排序：把name换成数字

[ExecuteInEditMode]
public class TestStringToInt : MonoBehaviour
{
    public bool runflag = false;
    public GameObject rootObj;

	void Start ()
    {
	
	}
	
	void Update ()
    {
        if (runflag)
        {
            // The flag is cleared first, so each tick runs a single pass.
            runflag = false;
            for (int i = 0; i < rootObj.transform.childCount; i++)
            {
                string temp = rootObj.transform.GetChild(i).name;
                print(temp);
                // Example: "abcdefgh007" becomes "007", then 7, then the name "7". Names shorter
                // than eight characters, or with a non-digit rest, throw here or in the parse.
                temp = temp.Remove(0, 8);                
                print(temp);
                int value = int.Parse(temp);
                print(string.Empty+value);
                rootObj.transform.GetChild(i).name = string.Empty + value;
            }
        }
	}
}
