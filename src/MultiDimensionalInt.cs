/*
 * Serializable holder for one int array, so an array of these holds rows.
 */
using System;

[Serializable]
public class MultiDimensionalInt {
	public int[] intArray;
}
