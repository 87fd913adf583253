/*
 * Records the device's first screen size and aspect-ratio bucket, and lazily derives a reference
 * layout size and scale from the current Screen. UpdateOriginalScreenSize must run first, because
 * CalculateScreenSizeForLowResolutionDevice reads the Original fields it sets. The Reference and
 * ScreenScale getters all go through CalcReferenceSizeIfNeeded, which caches its results in static
 * fields.
 */
using UnityEngine;

public class ScreenUtility
{

	static Vector2 defaultReferenceSize = new Vector2(640f, 960f);
	static Vector2 iPadReferenceSize = new Vector2(768f, 1024f);

	public enum AspectRatio{
		RATIO_16_9 = 0,
		RATIO_5_3,
		RATIO_8_5,
		RATIO_3_2,
		RATIO_4_3,
		OTHER
	}

	static float maxScreenHeight = 1136f;


	static float referenceHeight = 0f;
	static float referenceWidth = 0f;
	static float screenScale = 0f;
	public static AspectRatio OriginalAspectRatio;
	public static int OriginalScreenHeight = 0;
	public static int OriginalScreenWidth = 0;

	// 最初に呼ばれないとダメ
	public static void UpdateOriginalScreenSize(){
		Debug.Log("@@@ ScreenUnility.UpdateOriginalScreenSize()");
		// Only a call made while a stored size is zero records anything; later calls keep the
		// first values.
		if( OriginalScreenHeight == 0 || OriginalScreenWidth == 0 ){
			OriginalScreenHeight = Screen.height;
			OriginalScreenWidth  = Screen.width;

			Debug.Log("@@@ ORIGINAL HEIGHT = " + OriginalScreenHeight);
			Debug.Log("@@@ ORIGINAL WIDTH = " + OriginalScreenWidth);

			// Height over width picks the bucket: 1136/640 = 1.775 gives RATIO_16_9, 1024/768 =
			// 1.33 gives RATIO_4_3, and a landscape screen falls to OTHER.
			float hr = (float)OriginalScreenHeight / (float)OriginalScreenWidth;
			if( hr >= 1.77 ){
				OriginalAspectRatio = AspectRatio.RATIO_16_9;
			}else if( hr >= 1.66 ){
				OriginalAspectRatio = AspectRatio.RATIO_5_3;
			}else if( hr >= 1.6 ){
				OriginalAspectRatio = AspectRatio.RATIO_8_5;
			}else if( hr >= 1.5 ){
				OriginalAspectRatio = AspectRatio.RATIO_3_2;
			}else if( hr >= 1.3 ){
				OriginalAspectRatio = AspectRatio.RATIO_4_3;
			}else{
				OriginalAspectRatio = AspectRatio.OTHER;
			}
		}
	}

	public static float DefaultAspectWidth(){
		return defaultReferenceSize.x / defaultReferenceSize.y;
	}

	public static float ReferenceAspectWidth(){
		return ReferenceWidth() / ReferenceHeight();
	}

	public static void CalcReferenceSizeIfNeeded(){
		// Computes only while any cached value is zero. For 750x1334, width 750 lies between 640
		// and 768, so width 640 and scale 1; 1334 exceeds 1136, so height 1136, scale 1334/1136 =
		// 1.174, and width 750/1.174 = 638.7.
		if (referenceHeight == 0f || referenceWidth == 0 || screenScale == 0f) {
			if( Screen.width < defaultReferenceSize.x ){
				referenceWidth = defaultReferenceSize.x;
				screenScale = Screen.width / referenceWidth;
			}else if( Screen.width > iPadReferenceSize.x ){
				referenceWidth = iPadReferenceSize.x;
				screenScale = Screen.width / referenceWidth;
			}else{
				referenceWidth = defaultReferenceSize.x;
				screenScale = 1f;
			}

			if( Screen.height > maxScreenHeight * screenScale ){
				referenceHeight = maxScreenHeight;
				screenScale = Screen.height / referenceHeight;
				referenceWidth = Screen.width / screenScale;
			}else{
				referenceHeight = Screen.height / screenScale;
			}
		}
	}

	public static float ReferenceHeight(){
		CalcReferenceSizeIfNeeded();
		return referenceHeight;
	}

	public static float ReferenceWidth(){
		CalcReferenceSizeIfNeeded();
		return referenceWidth;
	}

	public static float ScreenScale(){
		CalcReferenceSizeIfNeeded();
		return screenScale;
	}

	public static Vector2 CalculateScreenSizeForLowResolutionDevice(){

		float wr = 640.0f / OriginalScreenWidth;
		float hr = 1136.0f / OriginalScreenHeight;
		// Takes the smaller ratio so the result fits inside 640x1136, or the larger one for 16:9
		// screens.
		float screenRate = ( wr < hr ) ? wr : hr;
		if( OriginalAspectRatio == ScreenUtility.AspectRatio.RATIO_16_9 ){
			screenRate = ( wr < hr ) ? hr : wr;
		}

		int tempW = (int)(OriginalScreenWidth * screenRate);
		int tempH = (int)(OriginalScreenHeight * screenRate);
		int temp_hw_r = 2 * tempH / 3;
		Debug.Log("ScreenUtility CalculateScreenSizeForLowResolutionDevice screenRate:" + screenRate + " (width0 >= tempW):" + (tempW >= temp_hw_r));

		// For 1536x2048, rate 0.4167 gives 640x853; 640 is at least 568, so width becomes
		// 640*960/853 = 720 and height 960.
		if ( tempW >= temp_hw_r && OriginalScreenHeight >= 960 ) {
			tempW = tempW * 960 / tempH;
			tempH = 960;
		}
		// Integer division rounds each side down to a multiple of 8.
		int width0 = tempW / 8 * 8;
		int height0 = tempH / 8 * 8;
		Debug.Log("ScreenUtility CalculateScreenSizeForLowResolutionDevice width:" + width0 + " height:" + height0);
		return new Vector2(width0, height0);

	}

}
