/*
 * First-in, first-out queue of at most two items in a caller-supplied array of at least two slots;
 * Add returns false when full.
 */
using UnityEngine;

public class OneLengthQueue<T>{
	public T[] list;
	public int length;

	public bool Add(T t){
		if (length < 2) {
			list[length]=t;
			length++;
			return true;
		}else
        {
            return false;
        }
	}

	public T Get(){
        if (length > 0)
        {
            length--;
            T t = list[0];
            // E.g. after Add(a) and Add(b), Get returns a and moves b to slot 0.
            if (length > 0) { list[0] = list[1]; list[1] = default(T); }
            else
            {
                list[0] = default(T);
            }
            return t;
        }else
        {
            return default(T);
        }
	}
}
