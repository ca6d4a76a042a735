/*
 * Picks a random element of an array, or removes a random one from a list and returns it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RandomExtensions
{
	public static T GetRandomElement<T>(this T[] array)
	{
		return array[Random.Range(0, array.Length)];
	}
	
	public static T GetRandomElementAndRemove<T>(this List<T> list)
	{
		int index = Random.Range(0, list.Count);
		T element = list[index];
		list.RemoveAt(index);
		return element;
	}
}
