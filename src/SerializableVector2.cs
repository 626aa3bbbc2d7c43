/*
 * Keeps a Vector2's x and y in a serializable class; V2 builds a fresh Vector2 from them.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SerializableVector2
{
	public float x{get;private set;}
	public float y { get; private set; }

	public SerializableVector2(float x, float y)
	{
		this.x = x;
		this.y = y;
	}

	public SerializableVector2(Vector2 vector)
	{
		this.x = vector.x;
		this.y = vector.y;
	}

	public Vector2 V2
	{
		get { return new Vector2(x,y); }
	}

}
