// Stand-in for the ChromaticAbberationRGB camera image effect: headless, so nothing is drawn; the
// component holds its per-channel offsets and is switched on and off through enabled.
using UnityEngine;

public class ChromaticAbberationRGB : MonoBehaviour {
	public Vector2 red;
	public Vector2 green;
	public Vector2 blue;
}
