/*
 * Last-in, first-out stack over a public list that callers must assign; Count tracks pushes minus
 * pops, Pop returns default when empty, and GetAt(0) is the oldest item.
 */
using System.Collections.Generic;

public class MyStack<T>
{
    public List<T> data;
    public int Count;

    public void Push(T temp)
    {
        data.Add(temp);
       Count++;
    }

    public T Pop()
    {
        if (Count > 0)
        {
            T t = data[data.Count - 1];
            data.RemoveAt(data.Count - 1);
           Count--;
            return t;
        }
        else
        {
            return default(T);
        }
    }

    public T GetAt(int num)
    {
        return data[num];
    }
}
