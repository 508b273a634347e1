/*
 * Wraps a List<T> and adds deque-style names. PushBack and PushFront add at either end, PopBack
 * and PopFront remove and return an end element, and First and Last read one without removing it.
 * On an empty list the pop, First and Last calls throw ArgumentOutOfRangeException from List<T>.
 */
using System;
using System.Collections.Generic;

public class PhantomArrayList<T>
{
	private List<T>	arrayList;
	
	public PhantomArrayList()
	{
		arrayList = new List<T>();
	}
	
	public T this[int index]
    {
        get
        {
			return arrayList[index];
        }
		
		set
        {
			arrayList[index] = value;
        }
    }
	
	public void	Add(T o)
	{
		arrayList.Add(o);
	}
	
	public void	Insert(int pos, T o)
	{
		arrayList.Insert(pos, o);
	}
	
	/// <summary>
	/// Removes only the first equal element and does nothing if none is found.
	/// </summary>
	public void	Remove(T o)
	{
		arrayList.Remove(o);
	}
	
	public void	RemoveAt(int pos)
	{
		arrayList.RemoveAt(pos);
	}

	public int	Size()
	{
		return arrayList.Count;
	}
	
	public void Clear()
	{
		arrayList.Clear();
	}
	 
	public bool	Contains(T o)
	{
		return arrayList.Contains(o);
	}
	
	public void	PushBack(T o)
	{
		arrayList.Add(o);
	}
	
	/// <summary>
	/// Inserting at index 0 shifts every existing element up by one.
	/// </summary>
	public void	PushFront(T o)
	{
		arrayList.Insert(0, o);
	}
	
	public T	PopBack()
	{
		T	temp;
		temp = arrayList[arrayList.Count-1];
		arrayList.RemoveAt(arrayList.Count-1);
		return temp;
	}
	/// <summary>
	/// Removing index 0 shifts every remaining element down by one.
	/// </summary>
	public T	PopFront()
	{
		T	temp;
		temp = arrayList[0];
		arrayList.RemoveAt(0);
		return temp;
	}

	public T	First()
	{
		return arrayList[0];
	}

	public T	Last()
	{
		return arrayList[arrayList.Count-1];
	}
}
