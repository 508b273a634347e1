/*
 * Static wrappers that format int, long, double and float through their own ToString, which uses
 * the current culture.
 */
using UnityEngine;

public class StringConverter
{ 
	public StringConverter ()
	{
	}
	
	public static string ToString(int i)
	{ 
		return i.ToString();
	}
	
	public static string ToString(long l)
	{ 
		return l.ToString();
	}
	
	public static string ToString(double d)
	{ 
		return d.ToString();
	}
	
	public static string ToString(float f)
	{ 
		return f.ToString();
	}
}
