/*
 * Draws a darkness overlay with up to five circular holes, driven by shader properties on a
 * texture. On low-spec devices a separate texture variant is used. Every material call goes
 * through GetTargetDarknessCircleTexture, and darknessCircleSizeArray tracks which hole slots are
 * free (-1), reserved (0) or in use. Update pulses the hole edge gradation while the overlay is
 * active. A coroutine can animate a hole's size over time. Separately, guide-wall sprites are
 * built from map data on a panel that must be set through SetDarknessGuidePanel before
 * CreateGuideWall is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DarknessFloorView : MonoBehaviour {

	/// <summary>
	/// The theme number, and optionally the sub-theme, are appended to this path.
	/// </summary>
	private const string GUIDE_WALL_PREF_NAME = "Prefabs/Game/DungeonCommonParts";
	/// <summary>
	/// The theme number and "_Xray" are appended to this path.
	/// </summary>
	private const string GUIDE_FRAME_PREF_NAME = "Prefabs/Game/Dungeon";
	private const int DARKNESS_TEXTURE_SIZE = 256;
	private const int GUIDE_WALL_GUI_DEPTH = 1;
	private const int MAX_DARKNESS_CIRCLE = 5;
	private const float GRADATION_LOOP_TIME = 0.7f;
	private const float DEFAULT_OUTSIDE_GRADATION_SCALE = 1.2f;
	private const float DEFAULT_INSIDE_GRADATION_SCALE = 0.7f;
	private const float GRADATION_BLUR_SCALE = 0.1f;
	public const float DEFAULT_PLAYER_CIRCLE_SIZE = 2.0f;

	[SerializeField] private UITexture darknessCircleTexture;
	[SerializeField] private UITexture darknessCircleTextureLowSpec;

	private UIPanel darknessGuidePanel;
	private List<UISprite> guideWallSpriteList = new List<UISprite>();
	private GameObject guideFrameObject;
	private float currentGradationLoopTime;
    /// <summary>
    /// One entry per hole: -1 means free, 0 means reserved with no size, and a positive value is
    /// the current hole size.
    /// </summary>
    private float[] darknessCircleSizeArray;
	private bool isLowSpecMode;

	/// <summary>
	/// Only the variant for this device is enabled, and it starts hidden until
	/// SetActiveDarknessCircle(true) is called.
	/// </summary>
	void Awake() {
		isLowSpecMode = Utility.IsLowSpecDevice();
		darknessCircleTexture.gameObject.SetActive(!isLowSpecMode);
		darknessCircleTextureLowSpec.gameObject.SetActive(isLowSpecMode);
		GetTargetDarknessCircleTexture().gameObject.SetActive(false);
		GetTargetDarknessCircleTexture().width = DARKNESS_TEXTURE_SIZE;
		GetTargetDarknessCircleTexture().height = DARKNESS_TEXTURE_SIZE;
		currentGradationLoopTime = 0.0f;
        darknessCircleSizeArray = new float[MAX_DARKNESS_CIRCLE];
        for (int i = 0; i < MAX_DARKNESS_CIRCLE; i++) {
            darknessCircleSizeArray[i] = -1.0f;
        }
	}

	/// <summary>
	/// Pulses only while the overlay is visible.
	/// </summary>
	void Update() {
		if (GetTargetDarknessCircleTexture().gameObject.activeSelf) {
			currentGradationLoopTime += Time.deltaTime;
			if (currentGradationLoopTime > GRADATION_LOOP_TIME) currentGradationLoopTime = 0.0f;
			// The phase wraps every 0.7 s, and sin over 0..π rises 0→1→0. Example: at 0.35 s the
			// scale is 0.1, so the outside clip rate is 1.1 and the inside clip rate is 0.6.
			float loopValue = Mathf.Sin(Mathf.PI * (currentGradationLoopTime / GRADATION_LOOP_TIME));
			float scale = GRADATION_BLUR_SCALE * loopValue;
			UpdateGradationScale(scale);
		}
	}

	public UITexture GetTargetDarknessCircleTexture() {
		return isLowSpecMode ? darknessCircleTextureLowSpec : darknessCircleTexture;
	}

	public void SetActiveDarknessCircle(bool active) {
		GetTargetDarknessCircleTexture().gameObject.SetActive(active);
	}

	/// <summary>
	/// Converts a map position into texture UV over an area five tiles wide and high, then writes
	/// the hole centre and size into that slot's shader properties.
	/// </summary>
	public void UpdateDarknessCircleWithIndex(int index, Vector3 position, float range) {
		if (index < 0 || index >= MAX_DARKNESS_CIRCLE) {
			Debug.LogError("UpdateDarknessCircleWithIndex out of range. index:" + index + " MAX_DARKNESS_CIRCLE:" + MAX_DARKNESS_CIRCLE);
			return;
		}

		Vector2 tileSize = MapView.GetTileSize();
		tileSize.x *= MAX_DARKNESS_CIRCLE;
		tileSize.y *= MAX_DARKNESS_CIRCLE;
		// Example with 100×100 tiles (area 500): position (100, 0) halves to (50, 0), shifts to
		// (300, 250), and gives UV (0.6, 0.5). The map centre maps to (0.5, 0.5).
		position /= 2;
		position.x += tileSize.x / 2;
		position.y += tileSize.y / 2;
		Vector4 pos = new Vector4(position.x / tileSize.x, position.y / tileSize.y, 0.0f, 0.0f);

		Material mat = null;
		// The active draw call's material is reused when present. Otherwise a clone replaces the
		// shared material.
		if (GetTargetDarknessCircleTexture().drawCall != null && GetTargetDarknessCircleTexture().drawCall.dynamicMaterial != null) {
			mat = GetTargetDarknessCircleTexture().drawCall.dynamicMaterial;
		} else {
			mat = new Material(GetTargetDarknessCircleTexture().material);
			GetTargetDarknessCircleTexture().material = mat;
		}

		// Positive ranges gain 0.5 and zero or negative ranges stay as they are. Example: range 2
		// gives 2.5 / 20 = 0.125.
		range = range <= 0.0f ? range : range + 0.5f;

		float size = range / 20.0f;

		float beforeSize = darknessCircleSizeArray[index];

		// A size of zero or less frees the slot unless it equals the stored value. A slot just
		// reserved at 0 and updated with range 0 therefore stays reserved. The shader still
		// receives the raw size.
		if (size != beforeSize && size <= 0.0f) {
            darknessCircleSizeArray[index] = -1.0f;
        } else {
            darknessCircleSizeArray[index] = size;
        }

	    // Shader property names are 1-based, from _HolePos1 to _HolePos5.
	    mat.SetVector("_HolePos" + (index + 1), pos);
        mat.SetFloat("_HoleSize" + (index + 1), size);
	}

	/// <summary>
	/// Returns at once. The hole changes over the following frames.
	/// </summary>
	public void UpdateDarknessCircleRangeAnimationWithIndex(int index, Vector3 position, float from, float to, float time = 0, float delay = 0) {
		StartCoroutine(ExecuteDarknessCircleRangeAnimationWithIndex(index, position, from, to, time, delay));
	}

	/// <summary>
	/// Each step re-runs UpdateDarknessCircleWithIndex with an interpolated range. currentTime is
	/// clamped to time, so the last step uses exactly `to`.
	/// </summary>
	private IEnumerator ExecuteDarknessCircleRangeAnimationWithIndex(int index, Vector3 position, float from, float to, float time = 0, float delay = 0) {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}

		float currentTime = 0.0f;
		bool isFinish = false;
		while (isFinish == false) {
			currentTime = Mathf.Min(currentTime + Time.deltaTime, time);
			float range = Mathf.Lerp(from, to, currentTime / time);
			UpdateDarknessCircleWithIndex(index, position, range);
			// Waits about one frame between steps.
			yield return new WaitForSeconds(Time.deltaTime);
			if (currentTime >= time) {
				isFinish = true;
			}
		}
	}

	/// <summary>
	/// Subtracting the pulse scale from both defaults narrows the inside and outside clip rates
	/// together.
	/// </summary>
	private void UpdateGradationScale(float scale) {
		Material mat = null;
		if (GetTargetDarknessCircleTexture().drawCall != null && GetTargetDarknessCircleTexture().drawCall.dynamicMaterial != null) {
			mat = GetTargetDarknessCircleTexture().drawCall.dynamicMaterial;
		} else {
			mat = new Material(GetTargetDarknessCircleTexture().material);
			GetTargetDarknessCircleTexture().material = mat;
		}

		mat.SetFloat("_HoleOutsideClipRate", DEFAULT_OUTSIDE_GRADATION_SCALE - scale);
		mat.SetFloat("_HoleInsideClipRate", DEFAULT_INSIDE_GRADATION_SCALE - scale);
	}

    /// <summary>
    /// Re-applies every slot from stored state. Positions are read back from the material, and free
    /// slots (-1) are written as size 0.
    /// </summary>
    public void RedrawDarknessCircle() {
        Material mat = null;
        if (GetTargetDarknessCircleTexture().drawCall != null && GetTargetDarknessCircleTexture().drawCall.dynamicMaterial != null) {
            mat = GetTargetDarknessCircleTexture().drawCall.dynamicMaterial;
        } else {
            mat = new Material(GetTargetDarknessCircleTexture().material);
            GetTargetDarknessCircleTexture().material = mat;
        }

        for (int i = 0; i < MAX_DARKNESS_CIRCLE; i++) {
            Vector4 pos = mat.GetVector("_HolePos" + (i + 1));
            float size = Mathf.Max(0.0f, darknessCircleSizeArray[i]);
            mat.SetVector("_HolePos" + (i + 1), pos);
            mat.SetFloat("_HoleSize" + (i + 1), size);
        }
    }

    /// <summary>
    /// The search starts at 1, so slot 0 is never handed out here. The found slot is reserved with
    /// size 0. Returns -1 when all of slots 1–4 are taken.
    /// </summary>
    public int GetEmptyCircleIndex() {
        for (int i = 1; i < MAX_DARKNESS_CIRCLE; i++) {
            if (darknessCircleSizeArray[i] == -1.0f) {
                darknessCircleSizeArray[i] = 0.0f;
                return i;
            }
        }
        return -1;
    }

	public void SetDarknessGuidePanel(UIPanel panel) {
		darknessGuidePanel = panel;
	}

	/// <summary>
	/// Any earlier walls and frame are removed first. Example path: theme 3 with subTheme 2 gives
	/// "Prefabs/Game/DungeonCommonParts03_2".
	/// </summary>
	public void CreateGuideWall(TileInfo[,] mapData, int theme, int subTheme, bool isShow = false) {
		RemoveGuideWall();

		string resourcePath = GUIDE_WALL_PREF_NAME + theme.ToString("D2");
		if (subTheme != 0) {
			resourcePath = resourcePath + "_" + subTheme;
		}
		GameObject prefab = FileUtility.LoadResource(resourcePath) as GameObject;

		int maxRow = mapData.GetLength(0);
		int maxCol = mapData.GetLength(1);

		//マスデータの中心座標系の位置
		Vector2 center = new Vector2(Mathf.Floor(maxCol / 2), Mathf.Floor(maxRow / 2));
		Vector2 tileSize = MapView.GetTileSize();

		for (int ii = 0; ii < maxRow; ii++) {
			for (int jj = 0; jj < maxCol; jj++) {
				// Places a wall marker on block tiles and on water tiles.
				if (mapData[ii, jj].type == TileInfo.eType.Block || mapData[ii, jj].subType == TileInfo.eSubType.Water) {
					//サークルを生成
					GameObject circleObject = NGUITools.AddChild(darknessGuidePanel.gameObject, prefab);
					circleObject.transform.localPosition = new Vector3(tileSize.x * (jj - center.x), -tileSize.y * (ii - center.y), 0);
					UISprite circleSprite = circleObject.GetComponent<UISprite>();
					circleSprite.depth = GUIDE_WALL_GUI_DEPTH;
					circleSprite.spriteName = "Block00_2";
					circleSprite.MakePixelPerfect();
					circleSprite.alpha = isShow ? 1 : 0;
					guideWallSpriteList.Add(circleSprite);
				}
				// A bottom wall on the last row gets no marker. Right walls on the last column are
				// skipped the same way below.
				if (mapData[ii, jj].bottom == TileInfo.eWall.Blocked && (ii + 1) <= maxRow - 1) {
					//サークルを生成
					GameObject circleObject = NGUITools.AddChild(darknessGuidePanel.gameObject, prefab);
					// All three kinds of marker use the tile's own position. They differ only in
					// sprite name.
					circleObject.transform.localPosition = new Vector3(tileSize.x * (jj - center.x), -tileSize.y * (ii - center.y ), 0);
					UISprite circleSprite = circleObject.GetComponent<UISprite>();
					circleSprite.depth = GUIDE_WALL_GUI_DEPTH;
					circleSprite.spriteName = "Bottom2";
					circleSprite.MakePixelPerfect();
					circleSprite.alpha = isShow ? 1 : 0;
					guideWallSpriteList.Add(circleSprite);
				}
				if (mapData[ii, jj].right == TileInfo.eWall.Blocked && (jj + 1) <= maxCol - 1) {
					//サークルを生成
					GameObject circleObject = NGUITools.AddChild(darknessGuidePanel.gameObject, prefab);
					circleObject.transform.localPosition = new Vector3(tileSize.x * (jj - center.x), -tileSize.y * (ii - center.y ), 0);
					UISprite circleSprite = circleObject.GetComponent<UISprite>();
					circleSprite.depth = GUIDE_WALL_GUI_DEPTH;
					circleSprite.spriteName = "Right2";
					circleSprite.MakePixelPerfect();
					circleSprite.alpha = isShow ? 1 : 0;
					guideWallSpriteList.Add(circleSprite);
				}
			}
		}

		// Frame
		string framePrefName = string.Format("{0}{1}_Xray", GUIDE_FRAME_PREF_NAME, theme.ToString("D2"));
		prefab = FileUtility.LoadResource(framePrefName) as GameObject;
		if (prefab != null) {
			guideFrameObject = NGUITools.AddChild(darknessGuidePanel.gameObject, prefab);
			guideFrameObject.transform.localPosition = Vector3.zero;
			UISprite[] frameSpriteList = guideFrameObject.GetComponentsInChildren<UISprite>();
			if (frameSpriteList != null) {
				foreach (UISprite uiSprite in frameSpriteList) {
					uiSprite.alpha = isShow ? 1 : 0;
				}
			}
		} else {
			Debug.LogError("DarknessFloorView framePref is not found : " + framePrefName);
		}
	}

	/// <summary>
	/// Fades every wall sprite over 0.2 s. The frame sprites are not part of this list, so they are
	/// not faded.
	/// </summary>
	public void PlayShowGuideWallAnimation(bool show) {
		if (guideWallSpriteList.Count == 0) {
			return;
		}

		float from = show ? 0.0f : 1.0f;
		float to = show ? 1.0f : 0.0f;
		float timeForAppear = 0.2f;
		iTween.ValueTo(base.gameObject, iTween.Hash(
			"from", from,
			"to", to,
			"time", timeForAppear,
			"onupdate", "OnUpdateShowGuideWallAnimation",
			"easetype", iTween.EaseType.linear
		));
	}

	private void OnUpdateShowGuideWallAnimation(float val) {
		if (guideWallSpriteList.Count > 0) {
			foreach (UISprite sprite in guideWallSpriteList) {
				sprite.alpha = val;
			}
		}
	}

	/// <summary>
	/// Destroys all wall sprites and the frame, leaving the view ready for another CreateGuideWall.
	/// </summary>
	public void RemoveGuideWall() {
		if (guideWallSpriteList.Count > 0) {
			foreach (UISprite circleSprite in guideWallSpriteList) {
				Destroy(circleSprite.gameObject);
			}
			guideWallSpriteList.Clear();
		}

		Destroy(guideFrameObject);
		guideFrameObject = null;
	}
}
