/*
 * Once, on Start, waits for the end of the frame so the frame is fully drawn. It then reads the
 * whole screen into a texture, encodes it as PNG, frees the texture, and writes the same bytes to
 * two shared file names.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 追加されたフレームの画面をキャプチャーして、共有用の screen.png と screenfb.png に保存する.
/// </summary>
public class ScreenCpaturedSprite : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(Capture());
	}

	/// <summary>
	/// 描画が終わったフレームの画面を保存する.
	/// </summary>
	private IEnumerator Capture()
	{
		// Reading pixels before this point would capture a partly drawn frame.
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;
		Texture2D texture = new Texture2D(width, height);
		texture.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
		texture.Apply();
		byte[] png = texture.EncodeToPNG();
		Destroy(texture);

		File.WriteAllBytes(FileUtility.GetScreenCaptureFilePathForShared("screen.png"), png);
		File.WriteAllBytes(FileUtility.GetScreenCaptureFilePathForShared("screenfb.png"), png);
	}
}
