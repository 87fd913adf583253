// Stand-in for UniBulletHell's Transform extensions: set or add one coordinate of position or rotation.
using UnityEngine;

/// <summary>
/// Each method copies the Vector3 struct, sets or adds one component and assigns it back; changing
/// the copy alone moves nothing.
/// </summary>
public static class UbhTransformExtention
{
	public static void SetPositionY(this Transform self, float y)
	{
		Vector3 v = self.position;
		v.y = y;
		self.position = v;
	}

	public static void SetLocalPositionX(this Transform self, float x)
	{
		Vector3 v = self.localPosition;
		v.x = x;
		self.localPosition = v;
	}

	public static void SetLocalPositionY(this Transform self, float y)
	{
		Vector3 v = self.localPosition;
		v.y = y;
		self.localPosition = v;
	}

	public static void AddLocalPositionY(this Transform self, float y)
	{
		Vector3 v = self.localPosition;
		v.y += y;
		self.localPosition = v;
	}

	public static void AddLocalPositionZ(this Transform self, float z)
	{
		Vector3 v = self.localPosition;
		v.z += z;
		self.localPosition = v;
	}

	public static void SetEulerAnglesZ(this Transform self, float z)
	{
		Vector3 v = self.eulerAngles;
		v.z = z;
		self.eulerAngles = v;
	}

	public static void AddEulerAnglesZ(this Transform self, float z)
	{
		Vector3 v = self.eulerAngles;
		v.z += z;
		self.eulerAngles = v;
	}

	public static void SetLocalEulerAnglesZ(this Transform self, float z)
	{
		Vector3 v = self.localEulerAngles;
		v.z = z;
		self.localEulerAngles = v;
	}
}
