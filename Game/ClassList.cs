/*
 * A List of new()-constructible items that can be created already filled or with only reserved
 * capacity, and tested as a bool.
 */
using Debug = cpp.Debug;
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ClassList<T> : List<T> where T : new()
{
	T[] mArray;
	public ClassList(){}

	public ClassList(int n, bool alloc = true)
	{
		Debug.AssertMsg(n >= 0 &&  n < 10000, string.Format("ClassList<T>[{0}]\n", n));
		
		if (alloc == false){
			this.Capacity = n;
		}
		else{
		
			for (var i = 0; i < n; ++i)		{
				try{
					Add(new T());
				}catch(StackOverflowException e){
					Debug.AssertMsg(false, string.Format("{0}", e));
				}
			}
		}
	}
	public T[] GetArray()
	{
		mArray = this.ToArray();
		return mArray;
	}
	public static implicit operator bool(ClassList<T> x){
		// Any non-null list, empty or not, converts to true.
		return x != null;
	}
}
