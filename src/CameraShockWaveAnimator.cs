/*
 * Full-screen shock-wave image effect. InitEffect sets the centre in viewport coordinates and
 * starts a clock that Update passes to the material as _DeltaTime. After 5 seconds, frames are
 * copied unchanged.
 */
using UnityEngine;

public class CameraShockWaveAnimator:MonoBehaviour
{
	public Material material;
	float time=0.0f;
	bool isActive = false;
	public void InitEffect(Vector3 viewportPosition)
	{
		time=0f;
		isActive = true;
		material.SetFloat("_CenterX", viewportPosition.x);
		material.SetFloat("_CenterY", viewportPosition.y);
	}
	void Update()
	{
		if(isActive)
		{
			time+=Time.deltaTime;
			material.SetFloat("_DeltaTime" , time);
			if(time>5.0f)
			{
				isActive = false;
			}
		}
	}
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if(isActive)
			Graphics.Blit(source, destination, material);
		else
			Graphics.Blit(source, destination);//do nothing
	}
}
