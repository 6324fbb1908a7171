/*
 * Ad banner placement: TOP is 0 and BOTTOM is 1.
 */
using UnityEngine;

public enum iAdGravity{
	// positioning
	TOP 			= 0,
	BOTTOM 			= 1
}
