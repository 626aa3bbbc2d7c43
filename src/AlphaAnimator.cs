/*
 * Fades a sprite's alpha back and forth between minAlpha and maxAlpha. It starts from a random
 * value in that range, moving upward first.
 */
using System;
using UnityEngine;

public class AlphaAnimator : MonoBehaviour
{
	
	public float minAlpha;
	public float maxAlpha;
	public float speed;
	
	private float currentAlpha;
	private int currentDirection;
	
	public SpriteRenderer sprite;
	// Use this for initialization
	void Start ()
	{
		currentDirection = 1;
		currentAlpha = UnityEngine.Random.Range(minAlpha, maxAlpha);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Alpha moves by speed units per second and is clamped at whichever bound it reaches,
		// where the direction flips. For example, min 0.2, max 1 and speed 0.5 give 1.6 s per
		// sweep.
		currentAlpha += Time.deltaTime * speed * currentDirection;
		
		if(currentAlpha >= maxAlpha)
		{
			currentDirection = -1;
			currentAlpha = maxAlpha;
		}
		else if(currentAlpha <= minAlpha)
		{
			currentDirection = 1;
			currentAlpha = minAlpha;
		}
		
		var color = sprite.color;
		sprite.color = ColorX.SetAlpha(color, currentAlpha);
	}
}
