/*
 * Image effect that sends an angle in degrees, converted to radians, and a radius to its shader on
 * every render, then blits the screen through it. The values change only through SetAngle,
 * SetRadius or the inspector.
 */
using System;
using UnityEngine;

public class TrickTripEffect : ImageEffectBase
{
	[SerializeField]
	private float angle;

	[SerializeField]
	private float radius = 0.1f;

	private void Awake()
	{
		// The shader is looked up by name only when none was assigned.
		if (shader == null)
		{
			shader = Shader.Find("Custom/TrickTripEffect");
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

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		base.material.SetFloat("_Angle", angle * ((float)Math.PI / 180f));
		base.material.SetFloat("_Radius", radius);
		Graphics.Blit(source, destination, base.material);
	}
}
