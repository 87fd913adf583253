/*
 * Builds a grid of range markers centred on this object, each with an "Ok" and an "Ng" child.
 * InitRangeDisplay must run first. UpdateRangeDisplay shows the whole grid as Ng and then turns
 * the given cells to Ok. RemoveRangeDisplay destroys the grid, after which InitRangeDisplay must
 * run again.
 */
using UnityEngine;

public class RangeDisplayView : MonoBehaviour {

	private const string RANGE_DISPLAY_PREF_NAME = "Prefabs/Game/ItemRange";

	private GameObject[,] rangeDisplayObjects;
	private GameObject[,] rangeDisplayEnableObjects;
	private GameObject[,] rangeDisplayDisableObjects;

	private int rowMax;
	private int colMax;

	public void InitRangeDisplay(int row, int col) {

		rowMax = row;
		colMax = col;

		rangeDisplayObjects = new GameObject[row, col];
		rangeDisplayEnableObjects = new GameObject[row, col];
		rangeDisplayDisableObjects = new GameObject[row, col];

		GameObject pref = FileUtility.LoadResource(RANGE_DISPLAY_PREF_NAME) as GameObject;

		// Offsets of the centre cell. With 5 columns this is 2, so columns 0..4 sit at -2..2
		// tiles; with 4 columns they sit at -2..1. Rows are negated so row 0 is at the top.
		Vector2 halfIndex = new Vector2(Mathf.Floor(colMax/2), Mathf.Floor(rowMax/2) );
		Vector2 tileSize = MapView.GetTileSize();

		for (int i = 0; i < rowMax; i++) {
			for( int j = 0; j < colMax; j++) {

				GameObject item = NGUITools.AddChild(this.gameObject, pref);
				item.transform.localPosition = new Vector3( tileSize.x * (j - halfIndex.x), -tileSize.y * (i - halfIndex.y),0.0f);
				item.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f);
				
				rangeDisplayObjects[i,j] = item;
				
				Transform[] childrenTransform = rangeDisplayObjects[i,j].GetComponentsInChildren<Transform>();
				foreach( Transform childTransform in childrenTransform ){
					// The later methods use both references without null checks, so the prefab
					// needs children named Ok and Ng.
					if( childTransform.gameObject.name == "Ok" ){
						rangeDisplayEnableObjects[i,j] = childTransform.gameObject;
					}
					else if( childTransform.gameObject.name == "Ng" ){
						rangeDisplayDisableObjects[i,j] = childTransform.gameObject;
					}
				}

				item.SetActive(false);
			}
		}
	
	}

	/// <summary>
	/// Turning the grid off leaves the Ok and Ng states untouched; turning it on resets every cell
	/// to Ng.
	/// </summary>
	public void SetActiveRangeDisplay(bool active) {

		for (int i = 0; i < rowMax; i++) {
			for( int j = 0; j < colMax; j++) {

				rangeDisplayObjects[i,j].SetActive(active);
				if( active ){
					rangeDisplayEnableObjects[i,j].SetActive(false);
					rangeDisplayDisableObjects[i,j].SetActive(true);
				}
			}
		}
	}

	public void UpdateRangeDisplay( Vector2[] indexes ){

		if (indexes == null || indexes.Length == 0) {
			Debug.LogError("RangeDisplayView CreateRangeDisplay indexes is empty.");
			return;
		}

		SetActiveRangeDisplay(true);

		foreach (Vector2 v in indexes) {

			// Each vector is x = column and y = row, cut to int; (2, 1) marks row 1, column 2. An
			// index outside the grid throws.
			rangeDisplayEnableObjects[(int)v.y, (int)v.x].SetActive(true);
			rangeDisplayDisableObjects[(int)v.y, (int)v.x].SetActive(false);
		}
	}

	public void RemoveRangeDisplay() {
		
		if (rangeDisplayObjects == null) {
			Debug.LogError("RangeDisplayView RemoveRangeDisplay rangeDisplayObjects is null.");
			return;
		}
		
		// rowMax and colMax are kept while the arrays become null, so InitRangeDisplay must run
		// before the other methods are used again.
		for (int i = 0; i < rowMax; i++) {
			for( int j = 0; j < colMax; j++) {
				
				Destroy(rangeDisplayObjects[i,j]);
				rangeDisplayObjects[i,j] = null;
				rangeDisplayEnableObjects[i,j] = null;
				rangeDisplayDisableObjects[i,j] = null;
			}
		}
		
		rangeDisplayObjects = null;
		rangeDisplayEnableObjects = null;
		rangeDisplayDisableObjects = null;
	}
}
