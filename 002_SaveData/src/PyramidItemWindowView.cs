/*
 * Shows a popup of pyramid items. SetContents reparents the given content objects under slot
 * roots, choosing the half-height layout for four or fewer items and the full layout otherwise.
 * Awake records the title position and window height, and each SetContents starts from those
 * values, so Awake must run first. The stored door index is passed to the block-press callback,
 * which fires from OnPressBlockCollision or from Escape. The Escape path is skipped while an
 * ItemWindowView exists, and it clears the callback after calling it.
 */
using UnityEngine;

/// <summary>
/// ピラミッドアイテムの情報を表示する.
/// </summary>
public class PyramidItemWindowView : MonoBehaviour {
	[SerializeField] private GameObject _titleRootObject; // タイトル情報.
	[SerializeField] private UILabel _titleLabel; // タイトル名.
	[SerializeField] private UISprite _windowSprite; // ウィンドウ.
	[SerializeField] private GameObject _pointerObject; // ポインター.
	[SerializeField] private GameObject[] _contentsRootArray; // コンテンツ情報.
	[SerializeField] private GameObject[] _contentsRootHalfArray; // コンテンツ情報.
	private Vector3 _defaultTitleRootPosition; // タイトル情報の初期位置.
	private int _defaultWindowHeight; // ウィンドウの高さ.
	private int _doorIndex; // 扉のインデックス.
	private System.Action<int> _onPressBlockCollisionCallback; //　ブロックを押した時のコールバック.

	#region プロパティ

	/// <summary>
	/// このインスタンスが持つ扉のインデックスを取得、設定を行います.
	/// </summary>
	public int doorIndex {
		get {
			return this._doorIndex;
		}
		set {
			this._doorIndex = value;
		}
	}

	/// <summary>
	/// ブロックを押した時のコールバックを取得、設定を行います。
	/// </summary>
	public System.Action<int> onPressBlockCollisionCallback {
		get {
			return this._onPressBlockCollisionCallback;
		}
		set {
			this._onPressBlockCollisionCallback = value;
		}
	}

	#endregion

	void Awake () {
		this._defaultTitleRootPosition = this._titleRootObject.transform.localPosition;
		this._defaultWindowHeight = this._windowSprite.height;
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// Clearing the callback after Escape means repeated presses call it at most once until
			// it is set again; OnPressBlockCollision does not clear it.
			if(this._onPressBlockCollisionCallback != null && this.IsExistItemWindowView() == false) {
          this._onPressBlockCollisionCallback(this._doorIndex);
          this._onPressBlockCollisionCallback = null;
			}
		}
	}

	/// <summary>
	/// ウィンドウのコンテンツを設定する。
	/// </summary>
	public void SetContents(GameObject[] contentsArray) {

		// A null or empty array leaves the layout unchanged.
		if(contentsArray == null || contentsArray.Length == 0) {
			return;
		}

		GameObject[] rootArray = null;
		// コンテンツが 4つ以下 だったら
		if(contentsArray.Length <= 4) {
			rootArray = this._contentsRootHalfArray;
			// ウィンドウの情報を半分の位置にして座標も移動させる。
			this._windowSprite.height = this._defaultWindowHeight / 2;
			Vector3 pos = this._defaultTitleRootPosition;
			// The title moves down by the new half height; for example, a default height of 400
			// gives 200 and lowers the title by 200.
			pos.y -= this._windowSprite.height;
			this._titleRootObject.transform.localPosition = pos;
			Vector3 pos2 = rootArray[0].transform.parent.localPosition;
			// This offset is applied to the parent's current position, not to a stored default, so
			// each call with four or fewer items lowers it another 10.
			pos2.y -= 10;
			rootArray[0].transform.parent.localPosition = pos2;

		} else {
			rootArray = this._contentsRootArray;
			// ウィンドウの情報をデフォルトに戻す。
			this._windowSprite.height = this._defaultWindowHeight;
			this._titleRootObject.transform.localPosition = this._defaultTitleRootPosition;
		}

		for(int i = 0;i < contentsArray.Length;i++) {
			// Items beyond the chosen root count are logged and left where they are.
			if(i < rootArray.Length) {
				contentsArray[i].transform.parent = rootArray[i].transform;
				contentsArray[i].transform.localPosition = Vector3.zero;
			} else {
				Debug.LogError("PyramidItemWindowView SetContents index out of range i:"+i+" contentsArray.Length:"+contentsArray.Length+" rootArray.Length:"+rootArray.Length);
			}
		}
	}

	/// <summary>
	/// タイトルを設定する。
	/// </summary>
	public void SetTitle(string title) {
		this._titleLabel.text = title;
	}

	/// <summary>
	/// ポインター位置を設定する。アイテムを押した位置へ合わせる為。
	/// </summary>
	public void SetPointerPositionX(float x) {
		Vector3 position = this._pointerObject.transform.position;
		position.x = x;
		this._pointerObject.transform.position = position;
	}

	/// <summary>
	/// ブロックが押された時に呼ばれる。
	/// </summary>
	public void OnPressBlockCollision() {
		if(this._onPressBlockCollisionCallback != null) {
			this._onPressBlockCollisionCallback(this._doorIndex);
		}
	}

	/// <summary>
	/// ItemWindowView インスタンスが存在するか？
	/// </summary>
	private bool IsExistItemWindowView() {
		return (ItemWindowView)GameObject.FindObjectOfType(typeof(ItemWindowView)) != null;
	}
}
