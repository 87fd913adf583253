/*
 * Draws and animates one tile overlay sprite for water, roof, pipe or ice. InitSubTypeView must
 * run first: it fetches the child UISprite, stores the subtype and builds baseSpriteName. For
 * roofs that name comes from the eight neighbours in mapData, and for pipes from the four sides.
 * CalculateSpriteName then appends the design, animation frame or bottom suffix.
 * UpdateSubTypeLoopAnimation steps the frame and wraps it when the atlas lacks the next sprite,
 * while iTween drives the alpha fade and the shrink-and-spin fall that ends by deactivating the
 * object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SubTypeView : MonoBehaviour
{
	enum eDirection
	{
		None,
		Top,
		Bottom,
		Left,
		Right,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
	}

	UISprite sprite;

	TileInfo.eSubType subType;

	bool isBottom;
	int designID;
	int animationIndex;

	bool _isFall;
	public bool isFall { get { return _isFall; } }
	float fallAngle;

	/// <summary>
	/// Prefix that CalculateSpriteName completes; InitSubTypeView assigns it only for water, roof,
	/// pipe and ice.
	/// </summary>
	string baseSpriteName;
	/// <summary>
	/// Count of consecutive CrossNN sprites in the atlas starting at Cross00, used as the exclusive
	/// upper bound when a random cross design is picked.
	/// </summary>
	int maxRoofSubDesign;
	
	public void InitSubTypeView(TileInfo.eSubType type, int dID, int groupID, TileInfo[,] mapData = null, int row=0, int col=0, bool bottom = false)
	{
		sprite = gameObject.GetComponentInChildren<UISprite>();
		
		subType = type;
		isBottom = bottom;
		designID = dID;
		animationIndex = 0;
		_isFall = false;
		fallAngle = 0;

		if (subType == TileInfo.eSubType.Water)
		{
			baseSpriteName = "WaterCover";
		}
		else if (subType == TileInfo.eSubType.Roof)
		{
			// Counts Cross00, Cross01 and so on until the first name the atlas lacks; with Cross00
			// to Cross03 present it ends at 4.
			maxRoofSubDesign = 0;
			bool isLoopEnd = false;
			while(isLoopEnd == false)
			{
				string name = "Cross"+maxRoofSubDesign.ToString("D2");
				if(sprite.atlas.GetSprite(name) == null)
				{
					isLoopEnd = true;
				}
				else
				{
					++ maxRoofSubDesign;
				}
			}
			// Roof and pipe names read neighbouring tiles, so mapData must be passed for these
			// subtypes; the default null would fail on the first array access.
			baseSpriteName = CalculateRoofBaseSpriteName(type, dID, groupID, mapData, row, col);
		}
		else if (subType == TileInfo.eSubType.Pipe)
		{
			baseSpriteName = CalculatePipeBaseSpriteName(type, dID, groupID, mapData, row, col);
		}
		else if (subType == TileInfo.eSubType.Ice)
		{
			baseSpriteName = "IceCover";
		}

		if (sprite != null)
		{
			sprite.spriteName = CalculateSpriteName();
			// Using the row as depth makes overlays on lower rows draw above those on higher rows.
			sprite.depth = row;
			sprite.MakePixelPerfect();
		}
		else
		{
			Debug.LogError ("SubTypeView InitSubTypeView sprite is null.");
		}
	}

	string CalculateSpriteName()
	{
		string name = null;
		if (subType == TileInfo.eSubType.Water)
		{
			// Water frames join prefix, two-digit design and two-digit frame: design 3 at frame 1
			// gives WaterCover03_01.
			name = string.Format("{0}{1}_{2}",baseSpriteName, designID.ToString("D2"),animationIndex.ToString("D2"));
		}
		else if (subType == TileInfo.eSubType.Roof)
		{
			name = baseSpriteName;
		}
		else if (subType == TileInfo.eSubType.Pipe)
		{
			if(isBottom == false)
			{
				name = baseSpriteName;
			}
			else
			{
				// The bottom variant of a pipe uses the same shape name with a trailing 2.
				name = string.Format("{0}2",baseSpriteName);
			}
		}
		else if (subType == TileInfo.eSubType.Ice)
		{
			// Ice always uses frame 00_00, so the loop animation never changes it; subtypes not
			// listed here get null.
			name = string.Format("{0}00_00",baseSpriteName);
		}
		return name;
	}

	#region RoofList

	/// <summary>
	/// Picks the roof shape from how many of the eight neighbours share this roof group. Eight
	/// gives a random Cross design and seven an L named after the one missing diagonal. Five gives
	/// an edge named after the empty side, and three an inner corner ending in 2 (top, top-right
	/// and right give L_BottomLeft2). Any other count or unmatched pattern leaves null and logs an
	/// error. Neighbours outside the map never count, so a roof filling the top row sees five and
	/// becomes Top.
	/// </summary>
	string CalculateRoofBaseSpriteName(TileInfo.eSubType type, int dID, int groupID, TileInfo[,] mapData = null, int row=0, int col=0)
	{
		string name = null;

		List<eDirection> directionList = CalculateRoofDirectionList(mapData, row, col);
		if (directionList != null)
		{
			int nameListCount = directionList.Count;
			if (nameListCount == 8)
			{
				//十字路
				name = "Cross";
				// The bound is exclusive, so every existing CrossNN design can be chosen.
				int rand = UnityEngine.Random.Range(0, maxRoofSubDesign);
				name += rand.ToString("D2");
			}
			else if (nameListCount == 7)
			{
				//L字路
				if (IsExistRoof(directionList, eDirection.BottomLeft) == false)
				{
					// Seven neighbours means one is missing; only a missing diagonal matches these
					// checks, so a missing straight side leaves the name null.
					name = "L_BottomLeft";
				}
				else if (IsExistRoof(directionList, eDirection.BottomRight) == false)
				{
					name = "L_BottomRight";
				}
				else if (IsExistRoof(directionList, eDirection.TopLeft) == false)
				{
					name = "L_TopLeft";
				}
				else if (IsExistRoof(directionList, eDirection.TopRight) == false)
				{
					name = "L_TopRight";
				}
			}
			else if (nameListCount == 5)
			{
				//縦・横
				if(IsExistRoof(directionList, eDirection.Top) == false &&
				   IsExistRoof(directionList, eDirection.TopLeft) == false &&
				   IsExistRoof(directionList, eDirection.TopRight) == false)
				{
					// 上が無い
					name = "Top";
				}
				else if(IsExistRoof(directionList, eDirection.Bottom) == false &&
				        IsExistRoof(directionList, eDirection.BottomLeft) == false &&
				        IsExistRoof(directionList, eDirection.BottomRight) == false)
				{
					// 下が無い
					name = "Bottom";
				}
				else if(IsExistRoof(directionList, eDirection.Left) == false &&
				        IsExistRoof(directionList, eDirection.TopLeft) == false &&
				        IsExistRoof(directionList, eDirection.BottomLeft) == false)
				{
					// 左が無い
					name = "Left";
				}
				else if(IsExistRoof(directionList, eDirection.Right) == false &&
				        IsExistRoof(directionList, eDirection.TopRight) == false &&
				        IsExistRoof(directionList, eDirection.BottomRight) == false)
				{
					// 右が無い
					name = "Right";
				}
			}
			else if (nameListCount == 3)
			{
				//角
				if(IsExistRoof(directionList, eDirection.Top) == true &&
				   IsExistRoof(directionList, eDirection.TopRight) == true &&
				   IsExistRoof(directionList, eDirection.Right) == true)
				{
					// 右上がん細胞
					name = "L_BottomLeft2";
				}
				else if(IsExistRoof(directionList, eDirection.Top) == true &&
				        IsExistRoof(directionList, eDirection.TopLeft) == true &&
				        IsExistRoof(directionList, eDirection.Left) == true)
				{
					// 左上がん細胞
					name = "L_BottomRight2";
				}
				else if(IsExistRoof(directionList, eDirection.Bottom) == true &&
				        IsExistRoof(directionList, eDirection.BottomRight) == true &&
				        IsExistRoof(directionList, eDirection.Right) == true)
				{
					// 右下がん細胞
					name = "L_TopLeft2";
				}
				else if(IsExistRoof(directionList, eDirection.Bottom) == true &&
				        IsExistRoof(directionList, eDirection.BottomLeft) == true &&
				        IsExistRoof(directionList, eDirection.Left) == true)
				{
					// 左下がん細胞
					name = "L_TopRight2";
				}
			}
		}

		if(name == null)
		{
			Debug.LogError ("SubTypeView CalculateRoofBaseSpriteName name is null. index col:"+col+" row:"+row);
		}
		
		return name;
	}

	/// <summary>
	/// Lists which of the eight neighbours are roof tiles with the same subTypeGroupID as the tile
	/// at row, col. Position is held as x = col, y = row. Each loop index 0..7 tests one direction
	/// and falls through to None when that neighbour lies outside the map, so that neighbour is
	/// neither read nor counted.
	/// </summary>
	List<eDirection> CalculateRoofDirectionList(TileInfo[,] mapData, int row, int col)
	{
		List<eDirection> directionList = new List<eDirection>();
		int maxRow = mapData.GetLength(0);
		int maxCol = mapData.GetLength(1);
		Vector2 originPosition = new Vector2(col, row);
		int roofGroupID = mapData[row, col].subTypeGroupID;
		TileInfo tileInfo = null;
		int maxDirection = 8;
		for (int direction=0;direction<maxDirection;++direction)
		{
			Vector2 index = originPosition;
			eDirection eD = eDirection.None;
			if (direction == 0 && originPosition.y-1>=0)
			{
				index.y--;
				eD = eDirection.Top;
			}
			else if (direction == 1 && originPosition.y+1<maxRow)
			{
				index.y++;
				eD = eDirection.Bottom;
			}
			else if (direction == 2 && originPosition.x-1>=0)
			{
				index.x--;
				eD = eDirection.Left;
			}
			else if (direction == 3 && originPosition.x+1<maxCol)
			{
				index.x++;
				eD = eDirection.Right;
			}
			else if (direction == 4 && originPosition.x-1>=0 && originPosition.y-1>=0)
			{
				index.x--;
				index.y--;
				eD = eDirection.TopLeft;
			}
			else if (direction == 5 && originPosition.x+1<maxCol && originPosition.y-1>=0)
			{
				index.x++;
				index.y--;
				eD = eDirection.TopRight;
			}
			else if (direction == 6 && originPosition.x-1>=0 && originPosition.y+1<maxRow)
			{
				index.x--;
				index.y++;
				eD = eDirection.BottomLeft;
			}
			else if (direction == 7 && originPosition.x+1<maxCol && originPosition.y+1<maxRow)
			{
				index.x++;
				index.y++;
				eD = eDirection.BottomRight;
			}

			if (eD != eDirection.None)
			{
				tileInfo = mapData[(int)index.y, (int)index.x];
				if (tileInfo.subType == TileInfo.eSubType.Roof &&
				    tileInfo.subTypeGroupID == roofGroupID)
				{
					directionList.Add(eD);
				}
			}
		}
		return directionList;
	}

	bool IsExistRoof(List<eDirection> directionList, eDirection direction)
	{
		foreach (eDirection d in directionList)
		{
			if (d == direction)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Classifies the pipe by its open sides. All four give Cross, and three give a T named after
	/// the closed side. Two adjacent sides give an L (up and right gives L_BottomLeft), and two
	/// opposite sides give Vertical or Horizontal. One or no open side logs a message and returns
	/// null.
	/// </summary>
	string CalculatePipeBaseSpriteName(TileInfo.eSubType type, int dID, int groupID, TileInfo[,] mapData = null, int row = 0, int col = 0)
	{
		string name = null;

		bool isUpPassed = IsPassedTargetTile(mapData, row, col, BaseSSCharacterView.eDirection.Up);
		bool isDownPassed = IsPassedTargetTile(mapData, row, col, BaseSSCharacterView.eDirection.Down);
		bool isLeftPassed = IsPassedTargetTile(mapData, row, col, BaseSSCharacterView.eDirection.Left);
		bool isRightPassed = IsPassedTargetTile(mapData, row, col, BaseSSCharacterView.eDirection.Right);
		
		if (isUpPassed && isDownPassed && isLeftPassed && isRightPassed)
		{
			name = "Cross";
		}
		else if (isUpPassed && !isDownPassed && isLeftPassed && isRightPassed)
		{
			name = "T_NoBottom";
		}
		else if (isUpPassed && isDownPassed && !isLeftPassed && isRightPassed)
		{
			name = "T_NoLeft";
		}
		else if (isUpPassed && isDownPassed && isLeftPassed && !isRightPassed)
		{
			name = "T_NoRight";
		}
		else if (!isUpPassed && isDownPassed && isLeftPassed && isRightPassed)
		{
			name = "T_NoTop";
		}
		else if (isUpPassed && !isDownPassed && !isLeftPassed && isRightPassed)
		{
			name = "L_BottomLeft";
		}
		else if (isUpPassed && !isDownPassed && isLeftPassed && !isRightPassed)
		{
			name = "L_BottomRight";
		}
		else if (!isUpPassed && isDownPassed && !isLeftPassed && isRightPassed)
		{
			name = "L_TopLeft";
		}
		else if (!isUpPassed && isDownPassed && isLeftPassed && !isRightPassed)
		{
			name = "L_TopRight";
		}
		else if (isUpPassed && isDownPassed && !isLeftPassed && !isRightPassed)
		{
			name = "Vertical";
		}
		else if (!isUpPassed && !isDownPassed && isLeftPassed && isRightPassed)
		{
			name = "Horizontal";
		}
		else
		{
			Debug.Log ("SubTypeView InitSubTypeView baseSpriteName is null. row:"+row+" col:" +col);
		}
		
		return name;
	}

	/// <summary>
	/// Decides whether the pipe at row, col connects toward direction. A Blocked wall on that side
	/// closes it unless the tile's pipeObject carries the matching direction string. Past the wall
	/// check, a neighbouring Pipe opens the side only if it shares subTypeGroupID. A non-pipe
	/// neighbour, the map edge, or a direction other than these four leaves the side open.
	/// </summary>
	bool IsPassedTargetTile(TileInfo[,] mapData, int row, int col, BaseSSCharacterView.eDirection direction)
	{
		int maxRow = mapData.GetLength(0);
		int maxCol = mapData.GetLength(1);
		TileInfo baseTileInfo = mapData[row, col];
		TileInfo targetTileInfo = null;
		
		// Tile data check
		if (direction == BaseSSCharacterView.eDirection.Up)
		{
			// targetTileInfo stays null past the map edge, which the final check treats as open.
			targetTileInfo = (row - 1 < 0) ? null : mapData[row - 1, col];

			if (baseTileInfo.top == TileInfo.eWall.Blocked)
			{
				if (baseTileInfo.pipeObject == null ||
				    baseTileInfo.pipeObject.direction != "Top")
				{
					return false;
				}
			}
		}
		else if (direction == BaseSSCharacterView.eDirection.Down)
		{
			targetTileInfo = (row + 1 >= maxRow) ? null : mapData[row + 1, col];

			if (baseTileInfo.bottom == TileInfo.eWall.Blocked)
			{
				if (baseTileInfo.pipeObject == null ||
				    baseTileInfo.pipeObject.direction != "Bottom")
				{
					return false;
				}
			}
		}
		else if (direction == BaseSSCharacterView.eDirection.Left)
		{
			targetTileInfo = (col - 1 < 0) ? null : mapData[row, col - 1];
			
			if (baseTileInfo.left == TileInfo.eWall.Blocked)
			{
				if (baseTileInfo.pipeObject == null ||
				    baseTileInfo.pipeObject.direction != "Left")
				{
					return false;
				}
			}
		}
		else if (direction == BaseSSCharacterView.eDirection.Right)
		{
			targetTileInfo = (col + 1 >= maxCol) ? null : mapData[row, col + 1];
			
			if (baseTileInfo.right == TileInfo.eWall.Blocked)
			{
				if (baseTileInfo.pipeObject == null ||
				    baseTileInfo.pipeObject.direction != "Right")
				{
					return false;
				}
			}
		}

		if (targetTileInfo != null &&
		    targetTileInfo.subType == TileInfo.eSubType.Pipe)
		{
			if (baseTileInfo.subTypeGroupID == targetTileInfo.subTypeGroupID)
			{
				return true;
			}
			return false;
		}
		return true;
	}


	#endregion
	
	public Vector3 GetPosition()
	{
		return transform.localPosition;
	}

	public void SetPosition(Vector2 pos)
	{
		transform.localPosition = new Vector3 (pos.x, pos.y, transform.localPosition.z);
	}
	public void UpdateSubTypeLoopAnimation()
	{
		// Steps to the next frame and wraps to 0 when the atlas has no sprite by that name; with
		// frames 00 to 03 present, the step after 03 returns to 00.
		++ animationIndex;

		string name = CalculateSpriteName();
		if (sprite.atlas.GetSprite(name) == null)
		{
			animationIndex = 0;
			name = CalculateSpriteName();
		}

		sprite.spriteName = name;
		sprite.MakePixelPerfect();
	}

	public bool IsActiveTopObject()
	{
		// True only while fully opaque and active; a partly faded sprite counts as not shown.
		return (sprite.alpha == 1 && gameObject.activeSelf);
	}

	public void PlayShowTopAnimation(bool show)
	{
		if (gameObject.activeSelf)
		{
			// Tweens alpha from its current value to 0 or 1 over 0.2 s. iTween calls
			// OnUpdateShowTopAnimation by name each step, so that method must keep its name. An
			// inactive object is left as is.
			float from = sprite.alpha;
			float to = (show == false) ? 0 : 1;
			
			float duration = 0.2f;
			
			// 実行
			iTween.ValueTo(gameObject,
			               iTween.Hash("from", from,
			            	           "to", to,
			                           "time", duration,
			                           "onupdate", "OnUpdateShowTopAnimation",
			                           "easetype", iTween.EaseType.easeInCubic));
		}
	}

	/// <summary>
	/// Updates are ignored while inactive, leaving alpha where it was.
	/// </summary>
	void OnUpdateShowTopAnimation(float val)
	{
		if (gameObject.activeSelf)
		{
			sprite.alpha = val;
		}
	}

	public void PlayFallAnimation()
	{
		// isFall is set even when the object is inactive and no animation runs.
		_isFall = true;
		if (gameObject.activeSelf)
		{
			// Shrinks to 0.01 scale over 0.3 s, spinning through OnUpdateFallAnimation and
			// deactivating in OnCompleteFallAnimation, both called by name.
			float duration = 0.3f;
			
			// 実行
			iTween.ScaleTo(gameObject,
			               iTween.Hash("x", 0.01f,
			                           "y", 0.01f,
			                           "z", 0.01f,
			                           "time", duration,
			                           "onupdate", "OnUpdateFallAnimation",
			               			   "oncomplete", "OnCompleteFallAnimation",
			                           "easetype", iTween.EaseType.easeInCubic));
		}
	}

	void OnUpdateFallAnimation()
	{
		// The spin grows 10 degrees per tween update, so the final angle depends on how many
		// frames the 0.3 s tween takes.
		fallAngle += 10;

		transform.localRotation = Quaternion.Euler (0, 0, fallAngle);
	}

	void OnCompleteFallAnimation()
	{
		gameObject.SetActive(false);
	}
}
