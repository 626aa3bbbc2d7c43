using UnityEngine;
using System.Collections;
using System.IO;

public class ScreenShotMovie : MonoBehaviour {

	// The folder to save the screenshots in
	private string savePath = "C://";
	
	// Animation to capture
	public string animationName = "AnimationName";
	
	// Desired playback framerate of .gif
	public int framePerSecond = 12;
	
	// Mostly a sanity check to make sure you don't crash Unity
	public int framesToCapture = 48;

	public int textureSize = 128;
	 
	// Private vars for counting frames
	private int index;
	private float counter;
	private string realFolder = string.Empty;

	public Camera camera1;
	public Camera camera2;
	
	// Use this for initialization
	void Start() {
		//Check if animation name exists
		realFolder = savePath + animationName;
		int i = 1;
		// Appends 1, 2, … until the folder name is unused, so earlier captures are kept.
		while (Directory.Exists (realFolder)) {
			realFolder = savePath + animationName + i;
			i = i + 1;
		}
		Directory.CreateDirectory(realFolder);

		index = 0;
		counter = 0;
	}
	
	void Update () {
		counter -= Time.deltaTime;
		if (counter <= 0 && index <= framesToCapture){
			index++;
			// At 12 fps this is about 0.083 seconds between captures.
			counter = 1f/framePerSecond;
			StartCoroutine (Capture (index));
			if (index == framesToCapture){
				Debug.Log("DONE!");
			}
		}
	}
	
	IEnumerator Capture(int index) {
		// Files are written only for indices 1 through framesToCapture - 1.
		if (index < framesToCapture) {
				
			// Wait for the end of frame to record the screenshot
			// Get the width and height from the current game settings
			// Create a render texture
			// Apply camera render to the render texture
			// Activate the render texture
			// Read the pixels based on the texture2d
			// Apply it
	
			string name = string.Format (realFolder + "/" + animationName + "_" + index + ".png", new object[0]);

			yield return new WaitForEndOfFrame();
			int width = Screen.width; 
			int height = Screen.height;

			camera1.aspect = 1f;
			camera2.aspect = 1f;
			RenderTexture camera1RT = new RenderTexture(textureSize, textureSize, 24);
			RenderTexture camera2RT = new RenderTexture(textureSize, textureSize, 24);
			camera1.targetTexture = camera1RT;
			camera1.Render();
			// ReadPixels copies from whichever RenderTexture is active.
			RenderTexture.active = camera1RT;
			Texture2D camera1Tex = new Texture2D(textureSize, textureSize, TextureFormat.RGB24, false);
			camera1Tex.ReadPixels(new Rect(0, 0, textureSize, textureSize), 0, 0);
			camera1Tex.Apply();
			RenderTexture.active = null;
			camera2.targetTexture = null;

			camera2.targetTexture = camera2RT;
			camera2.Render();
			RenderTexture.active = camera2RT;
			// This texture needs an alpha channel because the combined frame is written back into
			// it.
			Texture2D camera2Tex = new Texture2D(textureSize, textureSize, TextureFormat.ARGB32, false);
			camera2Tex.ReadPixels(new Rect(0, 0, textureSize, textureSize), 0, 0);
			camera2Tex.Apply();
			RenderTexture.active = null;
			camera2.targetTexture = null;
			width = width / 2;

			// Alpha is one minus the red difference between the two renders, so pixels that match
			// give alpha 1 and a difference of 1 gives clear. For example, reds of 0.2 and 0.7
			// give alpha 0.5 and color 0.2 / 0.5 = 0.4.
			for (int w = 0; w < camera2Tex.height; w++) {
				for (int i = 0; i < camera2Tex.width; i++) {
					Color final;
					float border = camera2Tex.GetPixel(i, w).r - camera1Tex.GetPixel(i, w).r;
					border = 1 - border;
					if ( border == 0f) final = Color.clear;
					else final = camera1Tex.GetPixel(i, w) / border;
					// This overwrites the alpha that the division above also scaled.
					final.a = border;
					camera2Tex.SetPixel(i, w, final);
				}
			}

		// Read in the pixels and compress to PNG
		byte[] bytes = camera2Tex.EncodeToPNG ();
		Destroy (camera1Tex);
		Destroy (camera2Tex);

		// Write PNG bytes to the chosen path/filename
		File.WriteAllBytes (name, bytes);

		}
	}
}
