/*
 * Screen image effect that sends an angle and a radius to its shader on every rendered frame and
 * blits the screen through it. The in and out coroutines move these values between a rest pair
 * (0°, 0.1) and a warp pair (3500°, 0.5) over animationTime seconds. On each step they pass the
 * elapsed time to an optional update callback. When the loop ends they snap to the end pair and
 * then call an optional completion callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class RasterScroll : ImageEffectBase
{
	public const float WARP_ANIMATION_TIME = 3f;

	public const float MAX_WARP_ANIMATION_ANGLE = 3500f;

	public const float MAX_WARP_ANIMATION_RADIUS = 0.5f;

	/// <summary>
	/// Stored in degrees; OnRenderImage converts it to radians for the shader.
	/// </summary>
	[SerializeField]
	private float angle;

	[SerializeField]
	private float radius = 0.1f;

	private void Awake()
	{
		// The shader is looked up by name only when none was assigned in the inspector.
		if (shader == null)
		{
			shader = Shader.Find("Custom/RasterScroll");
		}
	}

	public void SetAngle(float a)
	{
		angle = a;
	}

	public void SetRadius(float r)
	{
		radius = r;
	}

	public void PlayInAnimation(Action<float> updateCallback, Action completeCallback, float animationTime = 3f)
	{
		StartCoroutine(ExecuteInAnimation(updateCallback, completeCallback, animationTime));
	}

	private IEnumerator ExecuteInAnimation(Action<float> updateCallback, Action completeCallback, float animationTime = 3f)
	{
		// time is clamped to animationTime, so the loop exits as soon as it reaches the end. The
		// body never runs with a fraction of 1, which is why the end values are set after the
		// loop.
		for (float time = 0f; time < animationTime; time = Mathf.Min(time + Time.deltaTime, animationTime))
		{
			// Each pass first waits about one frame, so the first update arrives a frame after the
			// call, still using time 0.
			yield return new WaitForSeconds(Time.deltaTime);
			// These locals shadow the fields and reach them only through the setters. With
			// animationTime 3 and time 1.5, the fraction is 0.5, giving angle 1750 and radius 0.3.
			float angle = Mathf.Lerp(0f, MAX_WARP_ANIMATION_ANGLE, time / animationTime);
			float radius = Mathf.Lerp(0.1f, MAX_WARP_ANIMATION_RADIUS, time / animationTime);
			SetAngle(angle);
			SetRadius(radius);
			if (updateCallback != null)
			{
				updateCallback(time);
			}
		}
		// Sets the exact final values, because the last loop pass used a fraction below 1.
		SetAngle(MAX_WARP_ANIMATION_ANGLE);
		SetRadius(MAX_WARP_ANIMATION_RADIUS);
		if (completeCallback != null)
		{
			completeCallback();
		}
	}

	public void PlayOutAnimation(Action<float> updateCallback, Action completeCallback, float animationTime = 3f)
	{
		StartCoroutine(ExecuteOutAnimation(updateCallback, completeCallback, animationTime));
	}

	private IEnumerator ExecuteOutAnimation(Action<float> updateCallback, Action completeCallback, float animationTime = 3f)
	{
		for (float time = 0f; time < animationTime; time = Mathf.Min(time + Time.deltaTime, animationTime))
		{
			yield return new WaitForSeconds(Time.deltaTime);
			// This is the reverse of the in animation. With animationTime 3 and time 1.5, it gives
			// angle 1750 and radius 0.3, moving back toward 0 and 0.1.
			float angle = Mathf.Lerp(MAX_WARP_ANIMATION_ANGLE, 0f, time / animationTime);
			float radius = Mathf.Lerp(MAX_WARP_ANIMATION_RADIUS, 0.1f, time / animationTime);
			SetAngle(angle);
			SetRadius(radius);
			if (updateCallback != null)
			{
				updateCallback(time);
			}
		}
		// Leaves the effect at the rest pair, the same values the in animation starts from.
		SetAngle(0f);
		SetRadius(0.1f);
		if (completeCallback != null)
		{
			completeCallback();
		}
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// Converts degrees to radians; for example, 3500° becomes about 61.09 rad.
		base.material.SetFloat("_Angle", angle * ((float)Math.PI / 180f));
		base.material.SetFloat("_Radius", radius);
		Graphics.Blit(source, destination, base.material);
	}
}
