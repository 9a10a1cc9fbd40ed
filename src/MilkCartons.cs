/*
 * Hit-tests a ray against the two carton colliders, reporting OneLiter when both are hit, and
 * shows or hides both carton renderers together; drawing reads true only when both are enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class MilkCartons
{
	public MeshCollider OneLiter;
	public MeshCollider SevenFourths;
	public Renderer OneRenderer;
	public Renderer SevenFourthsRenderer;
	
	public activeCarton Raycast(Ray r)
	{
		RaycastHit trash;
		if(OneLiter.Raycast(r,out trash, Mathf.Infinity))
		{
			return activeCarton.OneLiter;
		}
		if(SevenFourths.Raycast(r,out trash, Mathf.Infinity))
		{
			return activeCarton.SevenFourths;
		}
		
		return activeCarton.None;
	}
	
	public bool drawing
	{
		get
		{
			return OneRenderer.enabled && SevenFourthsRenderer.enabled;
		}
		set
		{
			OneRenderer.enabled = value;
			SevenFourthsRenderer.enabled = value;
		}
	}
}
