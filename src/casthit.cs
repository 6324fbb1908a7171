using UnityEngine;
//A structure to store the casts.
internal struct casthit
{
	/// <summary>
	/// A new instance has index 0, distance 0 and name null.
	/// </summary>
	public int index;
	public float distance;
	public string name;
}
