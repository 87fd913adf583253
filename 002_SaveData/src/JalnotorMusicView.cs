/*
 * Drives a two-tab music screen built on NGUI. One tab lists every track from the music master
 * data and shows locked tracks under a placeholder name; the other is a playlist of at most 99
 * entries that can be edited, reordered by touch drag and extended. Initialize builds all cells
 * once and fills a pool of hidden playlist cells, so later edits only move cells between the
 * active list and the pool and never instantiate new ones. ChangeMode waits for any pending grid
 * reposition, then switches among four layouts that toggle buttons and attach or detach cell
 * callbacks. Private input handlers forward to public callback properties and ignore input while
 * the grid repositions or the detail view is open. Reordering runs in order: the change-order
 * button picks a target, StartChangeOrderCell starts per-frame dragging, the release callback
 * fires once no touch remains, and FinishChangeOrderCell snaps, sorts and repositions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JalnotorMusicView : MonoBehaviour
{
    /// <summary>
    /// The scroll view shared by both lists. Cells of the list being shown get it assigned to their
    /// drag component, and hidden cells get null.
    /// </summary>
    [SerializeField]
    private UIScrollView _scrollView;

    [SerializeField]
    private UISprite _scrollBarForegroundSprite;

    [SerializeField]
    private UISprite _scrollBarBackgroundSprite;

    /// <summary>
    /// Panel whose clip range Initialize sizes from the screen height minus both insets.
    /// </summary>
    [SerializeField]
    private UIPanel _scrollPanel;

    /// <summary>
    /// Parent of the BGM list cells; shown only in the BGMList and AddBGMList layouts.
    /// </summary>
    [SerializeField]
    private GameObject _bgmListContents;

    /// <summary>
    /// Parent of the active playlist cells and, in the playlist layouts, of the add cell. Its local
    /// position enters the auto-scroll bounds while a cell is dragged.
    /// </summary>
    [SerializeField]
    private GameObject _playListContents;

    [SerializeField]
    private UIGrid _bgmListGrid;

    /// <summary>
    /// Its cellHeight sets every playlist slot in the drag code: a cell with index i is placed at y
    /// = -cellHeight * (i + 1).
    /// </summary>
    [SerializeField]
    private UIGrid _playListGrid;

    /// <summary>
    /// Holder for pooled playlist cells and, until a playlist layout claims it, the add cell.
    /// </summary>
    [SerializeField]
    private GameObject _sleepPlayListContents;

    [SerializeField]
    private UIButtonMessage _bgmListButton;

    /// <summary>
    /// The active tab gets the active sprite and has its collider disabled, so it can't be pressed
    /// again; the other tab gets the default sprite and a live collider.
    /// </summary>
    [SerializeField]
    private UISprite _bgmListButtonSprite;

    [SerializeField]
    private BoxCollider _bgmListButtonCollider;

    [SerializeField]
    private UIButtonMessage _playListButton;

    [SerializeField]
    private UISprite _playListButtonSprite;

    [SerializeField]
    private BoxCollider _playListButtonCollider;

    [SerializeField]
    private UIButtonMessage _addBGMButton;

    [SerializeField]
    private UIButtonMessage _playBGMButton;

    [SerializeField]
    private UIButtonMessage _stopBGMButton;

    [SerializeField]
    private UIButtonMessage _editButton;

    [SerializeField]
    private UIButtonMessage _decideButton;

    [SerializeField]
    private UIButtonMessage _cancelButton;

    /// <summary>
    /// Title window, shown only in EditPlayList and AddBGMList with a localized title for each.
    /// </summary>
    [SerializeField]
    private GameObject _selectBGMWindow;

    [SerializeField]
    private UILabel _selectBGMWindowLabel;

    [SerializeField]
    private JalnotorMusicDetailView _jalnotorMusicDetailView;

    /// <summary>
    /// Pixel margins kept above and below the scroll area. With a 1920-pixel screen and the
    /// defaults 360 and 70, the visible area is 1490 high.
    /// </summary>
    [SerializeField]
    private float _topInset = (float)360;

    [SerializeField]
    private float _bottomInset = (float)70;

    /// <summary>
    /// Sprite names swapped onto the two tab buttons to mark which tab is active.
    /// </summary>
    [SerializeField]
    private string _buttonDefaultSpriteName = "Window01_Bg2";

    [SerializeField]
    private string _buttonActiveSpriteName = "Window01_Bg3";

    /// <summary>
    /// Step passed to MoveAbsolute on each frame the dragged cell is outside the visible window. It
    /// applies per frame and is not scaled by frame time.
    /// </summary>
    [SerializeField]
    private float _changeOrderScrollSpeed = 0.05f;

    /// <summary>
    /// One cell per master key that is not hidden for the current region, in key order. Initialize
    /// creates them, and nothing later adds to or removes from this list.
    /// </summary>
    private List<JalnotorMusicCell> _bgmListCells = new List<JalnotorMusicCell>();

    /// <summary>
    /// Playlist cells in use. After SortPlayList, list position equals each cell's index field, and
    /// OnDecide reads IDs in this order.
    /// </summary>
    private List<JalnotorMusicCell> _activePlayListCells = new List<JalnotorMusicCell>();

    /// <summary>
    /// Pool of hidden playlist cells. Cells only move between this list and the active list, so
    /// when the starting playlist has at most 99 entries the two together always hold 99.
    /// </summary>
    private List<JalnotorMusicCell> _sleepPlayListCells = new List<JalnotorMusicCell>();

    /// <summary>
    /// Single add-entry cell from its own prefab. It never enters either playlist list, so
    /// renumbering and deletes never touch it.
    /// </summary>
    private JalnotorMusicCell _addBGMCell;

    /// <summary>
    /// Set by ChangeMode before the coroutine applies the layout. AddBGMToPlayListAtIndex reads it
    /// to pick the cell mode.
    /// </summary>
    private JalnotorMusicView.eMode _currentMode;

    /// <summary>
    /// True from RepositionPlayList until the grid reports onReposition. While true, ChangeMode's
    /// coroutine waits and every input handler does nothing.
    /// </summary>
    private bool _isRepositionNow;

    /// <summary>
    /// Cell being reordered. OnPressCellChangeOrderButton sets it, and it is cleared only after
    /// FinishChangeOrderCell's reposition completes.
    /// </summary>
    private JalnotorMusicCell _targetChangeOrderCell;

    /// <summary>
    /// While true, Update runs UpdateChangeOrder every frame. StartChangeOrderCell sets it and
    /// FinishChangeOrderCell clears it.
    /// </summary>
    private bool _isExecuteChangeOrder;

    /// <summary>
    /// Last clamped position of the dragged cell, used as the start of the range
    /// UpdateCellIndexInRange checks on the next frame.
    /// </summary>
    private Vector3 _prevCellPosition = default(Vector3);

    /// <summary>
    /// Camera that maps touch positions to world space during a drag; supplied by Initialize.
    /// </summary>
    private Camera _targetCamera;

    /// <summary>
    /// The callbacks below are set through the matching properties, and each handler checks for
    /// null before invoking one.
    /// </summary>
    private Action _onPressBGMListButtonCallback;

    private Action _onPressPlayListButtonCallback;

    private Action<string> _onPressAddBGMButtonCallback;

    private Action<string> _onPressPlayBGMButtonCallbackForBGMList;

    private Action<int> _onPressPlayBGMButtonCallbackForPlayList;

    private Action _onPressStopBGMButtonCallback;

    private Action _onPressEditButtonCallback;

    private Action<List<string>> _onPressDecideButtonCallback;

    private Action _onPressDecideButtonCallbackForAddBGMList;

    private Action _onPressCancelButtonCallback;

    private Action _onPressCloseButtonCallback;

    private Action<string, int> _onPressCellCallback;

    private Action<string> _onLongPressCellCallback;

    private Action _onPressAddBGMCellCallback;

    private Action _onPressCellChangeOrderButtonCallback;

    private Action _onReleaseChangeOrderCellCallback;

    /// <summary>
    /// Its active state gates input: while its GameObject is active, every input handler here
    /// ignores presses.
    /// </summary>
    public JalnotorMusicDetailView jalnotorMusicDetailView
    {
        get
        {
            return _jalnotorMusicDetailView;
        }
    }

    /// <summary>
    /// Changes as soon as ChangeMode is called, even when the matching layout is applied later
    /// because a reposition is pending.
    /// </summary>
    public JalnotorMusicView.eMode currentMode
    {
        get
        {
            return _currentMode;
        }
    }

    /// <summary>
    /// True while a playlist reposition is pending.
    /// </summary>
    public bool isRepositionNow
    {
        get
        {
            return _isRepositionNow;
        }
    }

    public Action onPressBGMListButtonCallback
    {
        get
        {
            return _onPressBGMListButtonCallback;
        }
        set
        {
            _onPressBGMListButtonCallback = value;
        }
    }

    public Action onPressPlayListButtonCallback
    {
        get
        {
            return _onPressPlayListButtonCallback;
        }
        set
        {
            _onPressPlayListButtonCallback = value;
        }
    }

    public Action<string> onPressAddBGMButtonCallback
    {
        get
        {
            return _onPressAddBGMButtonCallback;
        }
        set
        {
            _onPressAddBGMButtonCallback = value;
        }
    }

    /// <summary>
    /// If this is non-null, OnPlay calls it and skips onPressPlayBGMButtonCallbackForPlayList, so
    /// when both are set the playlist one never runs.
    /// </summary>
    public Action<string> onPressPlayBGMButtonCallbackForBGMList
    {
        get
        {
            return _onPressPlayBGMButtonCallbackForBGMList;
        }
        set
        {
            _onPressPlayBGMButtonCallbackForBGMList = value;
        }
    }

    /// <summary>
    /// Receives the selected playlist index field, or -1 when no playlist cell is selected.
    /// </summary>
    public Action<int> onPressPlayBGMButtonCallbackForPlayList
    {
        get
        {
            return _onPressPlayBGMButtonCallbackForPlayList;
        }
        set
        {
            _onPressPlayBGMButtonCallbackForPlayList = value;
        }
    }

    public Action onPressStopBGMButtonCallback
    {
        get
        {
            return _onPressStopBGMButtonCallback;
        }
        set
        {
            _onPressStopBGMButtonCallback = value;
        }
    }

    public Action onPressEditButtonCallback
    {
        get
        {
            return _onPressEditButtonCallback;
        }
        set
        {
            _onPressEditButtonCallback = value;
        }
    }

    /// <summary>
    /// Receives the IDs of the active playlist cells in list order. When this is set,
    /// onPressDecideButtonCallbackForAddBGMList is skipped.
    /// </summary>
    public Action<List<string>> onPressDecideButtonCallback
    {
        get
        {
            return _onPressDecideButtonCallback;
        }
        set
        {
            _onPressDecideButtonCallback = value;
        }
    }

    public Action onPressDecideButtonCallbackForAddBGMList
    {
        get
        {
            return _onPressDecideButtonCallbackForAddBGMList;
        }
        set
        {
            _onPressDecideButtonCallbackForAddBGMList = value;
        }
    }

    public Action onPressCancelButtonCallback
    {
        get
        {
            return _onPressCancelButtonCallback;
        }
        set
        {
            _onPressCancelButtonCallback = value;
        }
    }

    public Action onPressCloseButtonCallback
    {
        get
        {
            return _onPressCloseButtonCallback;
        }
        set
        {
            _onPressCloseButtonCallback = value;
        }
    }

    /// <summary>
    /// Receives the pressed cell's bgmID and index field. A cell reporting the AddBGM mode goes to
    /// onPressAddBGMCellCallback instead.
    /// </summary>
    public Action<string, int> onPressCellCallback
    {
        get
        {
            return _onPressCellCallback;
        }
        set
        {
            _onPressCellCallback = value;
        }
    }

    public Action<string> onLongPressCellCallback
    {
        get
        {
            return _onLongPressCellCallback;
        }
        set
        {
            _onLongPressCellCallback = value;
        }
    }

    public Action onPressAddBGMCellCallback
    {
        get
        {
            return _onPressAddBGMCellCallback;
        }
        set
        {
            _onPressAddBGMCellCallback = value;
        }
    }

    /// <summary>
    /// Fires after the pressed cell is stored as the drag target. StartChangeOrderCell needs that
    /// target, so it can be called from this point on.
    /// </summary>
    public Action onPressCellChangeOrderButtonCallback
    {
        get
        {
            return _onPressCellChangeOrderButtonCallback;
        }
        set
        {
            _onPressCellChangeOrderButtonCallback = value;
        }
    }

    /// <summary>
    /// Fires from UpdateChangeOrder on every frame a drag runs with no touch, until
    /// FinishChangeOrderCell clears the drag flag.
    /// </summary>
    public Action onReleaseChangeOrderCellCallback
    {
        get
        {
            return _onReleaseChangeOrderCellCallback;
        }
        set
        {
            _onReleaseChangeOrderCellCallback = value;
        }
    }

    /// <summary>
    /// Does nothing outside a drag; StartChangeOrderCell and FinishChangeOrderCell bound the frames
    /// that call UpdateChangeOrder.
    /// </summary>
    private void Update()
    {
        if (_isExecuteChangeOrder)
        {
            this.UpdateChangeOrder();
        }
    }

    /// <summary>
    /// Only the first touch drives the drag. Mouse input is not read, so a frame with no touch
    /// counts as a release.
    /// </summary>
    private void UpdateChangeOrder()
    {
        bool flag = false;
        Vector3 mousePos = Vector3.zero;
        if (Input.touchCount > 0)
        {
            mousePos = (Vector3)Input.GetTouch(0).position;
            flag = true;
        }

        if (flag)
        {
            // The code treats -(panelY + contentsY) as the top of the visible window in the
            // contents' space, and that value minus the clip height w as its bottom.
            float cellHeight = this._playListGrid.cellHeight;
            Vector3 localPosition = this._scrollView.panel.transform.localPosition;
            Vector3 localPosition2 = this._playListContents.transform.localPosition;
            float w = this._scrollView.panel.finalClipRegion.w;
            Vector3 localPosition3 = this._targetChangeOrderCell.transform.localPosition;
            // Scrolls one way when the cell rises above that top while the panel's y is above 0,
            // the scrolled-to-start position in this check.
            if (localPosition3.y > -(localPosition.y + localPosition2.y) && localPosition.y > 0f)
            {
                this._scrollView.MoveAbsolute(new Vector3(0f, -this._changeOrderScrollSpeed, 0f));
            }
            else
            {
                // Scrolls the other way when the cell sinks below the bottom while panelY is under
                // (count + 1) * cellHeight - w. Example: 20 cells, cellHeight 100 and w 1490 give
                // a limit of 610.
                if (this._targetChangeOrderCell.transform.localPosition.y < -(localPosition.y + localPosition2.y + w) && localPosition.y < (float)(this._activePlayListCells.Count + 1) * cellHeight - w)
                {
                    this._scrollView.MoveAbsolute(new Vector3(0f, this._changeOrderScrollSpeed, 0f));
                }
            }
            // Converts the screen point to world space through the UI camera, then into the
            // contents' local space so it compares directly with cell positions.
            Vector3 vector = this._targetCamera.ScreenToWorldPoint(mousePos);
            Vector3 v = this._playListContents.transform.InverseTransformPoint(vector);
            Vector3 localPosition4 = this._targetChangeOrderCell.transform.localPosition;
            // Clamps the cell between half a row above the first slot and half a row below the
            // last; with cellHeight 100 and 5 cells the range is -550 to -50. Only y changes, so
            // the cell stays in its column.
            localPosition4.y = Mathf.Clamp(v.y, -(cellHeight * (float)this._activePlayListCells.Count + cellHeight / 2f), -(cellHeight / 2f));
            this._targetChangeOrderCell.transform.localPosition = localPosition4;
            // Passes the range swept since the last frame before storing the new position, so each
            // frame checks only the cells crossed in that frame.
            this.UpdateCellIndexInRange(this._prevCellPosition.y, localPosition4.y, this._targetChangeOrderCell);
            this._prevCellPosition = localPosition4;
        }
        else
        {
            // No touch means release. The drag flag is not cleared here, so this repeats every
            // frame until FinishChangeOrderCell runs.
            if (this._onReleaseChangeOrderCellCallback != null)
            {
                this._onReleaseChangeOrderCellCallback();
            }
        }
    }

    /// <summary>
    /// Builds every cell and then applies the starting mode, so it must run before the other public
    /// methods. playList must be non-null. A null unlockBGMList marks every track locked.
    /// </summary>
    public void Initialize(JalnotorMusicView.eMode mode, List<string> unlockBGMList, List<string> playList, Camera targetCamera, List<string> unlockJalnotorMusicIDSelected)
    {
        this._targetCamera = targetCamera;
        // Visible height of the scroll area. Example: Screen.height 1920 with insets 360 and 70
        // gives 1490, so the clip range is centred at y -745 with height 1490 and spans from the
        // panel's origin down to -1490.
        float num = (float)Screen.height - this._topInset - this._bottomInset;
        Vector4 vector = this._scrollPanel.clipRange;
        vector.y = -num / 2f;
        vector.w = num;
        this._scrollPanel.clipRange = vector;
        this._scrollBarForegroundSprite.height = (int)vector.w;
        this._scrollBarBackgroundSprite.height = (int)vector.w;
        // Sets the parent to y = Screen.height / 2 - topInset; with 1920 and 360 that is 600,
        // which in a pixel space centred on the screen puts it topInset below the top edge.
        Transform parent = this._scrollPanel.transform.parent;
        Vector3 localPosition = parent.localPosition;
        localPosition.y = (float)Screen.height / 2f - this._topInset;
        parent.localPosition = localPosition;
        // Keys come in the order GetMasterDataKeys returns them, and that order becomes the BGM
        // list order and each cell's index.
        string[] masterDataKeys = JalnotorMusicMasterManager.GetInstance().GetMasterDataKeys(true);
        string region = RegionInfo.Region;
        // Placeholder text shown as both the name and the subject of a locked track.
        string localizedString = LocalizedStringManager.GetInstance().getLocalizedString("UI_AlrelinMenu_JalnotorMusic_CellName_Secret", true);
        int num2 = 0;
        // Loaded once and instantiated per track; the playlist prefab replaces it further down.
        UnityEngine.Object original = FileUtility.LoadResource("Prefabs/Room/JalnotorMusic_BGMList_Content") as GameObject;
        foreach (string text in masterDataKeys)
        {
            JalnotorMusicMasterData masterData = JalnotorMusicMasterManager.GetInstance().GetMasterData(text);
            // Tracks whose privateRegionArray lists the current region are skipped entirely, so
            // num2 counts only shown cells and stays without gaps.
            if (masterData.privateRegionArray == null || Array.IndexOf<string>(masterData.privateRegionArray, region) < 0)
            {
                bool flag = unlockBGMList != null && unlockBGMList.Contains(text);
                string text2 = (!flag) ? localizedString : LocalizedStringManager.GetInstance().getLocalizedString(masterData.name, true);
                string text3 = (!flag) ? localizedString : LocalizedStringManager.GetInstance().getLocalizedString(masterData.subject, true);
                GameObject gameObject = NGUITools.AddChild(this._bgmListContents, original as GameObject);
                // Zero-padded names (000, 001, ...) sort alphabetically in the same order as the
                // numbers.
                gameObject.name = num2.ToString("D3");
                gameObject.transform.localScale = new Vector3(3f, 3f, 1f);
                JalnotorMusicCell component = gameObject.GetComponent<JalnotorMusicCell>();
                // A cell starts selected only when its track is unlocked and absent from
                // unlockJalnotorMusicIDSelected. This list must be non-null whenever any track is
                // unlocked.
                bool isSelected = flag && !unlockJalnotorMusicIDSelected.Contains(text);
                // The sixth argument, !flag, marks the track as locked. The index passed is the
                // gap-free display position num2.
                component.UpdateCell(JalnotorMusicCell.eMode.Normal, text, num2, text2, text3, !flag, isSelected);
                this._bgmListCells.Add(component);
                num2++;
            }
        }
        // Starts a grid layout for the BGM list. Unlike the playlist, no reposition flag or
        // completion callback is set for it.
        this._bgmListGrid.repositionNow = true;
        // num2 restarts as the playlist index. Playlist cell names are index + 1, so the first one
        // is 001.
        num2 = 0;
        original = (FileUtility.LoadResource("Prefabs/Room/JalnotorMusic_PlayList_Content") as GameObject);
        if (playList.Count > 0)
        {
            using (List<string>.Enumerator enumerator = playList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    string text = enumerator.Current;
                    // Playlist entries are not checked against the unlock list or the region, so
                    // every entry shows its real name and subject.
                    JalnotorMusicMasterData masterData2 = JalnotorMusicMasterManager.GetInstance().GetMasterData(text);
                    string text2 = LocalizedStringManager.GetInstance().getLocalizedString(masterData2.name, true);
                    string text3 = LocalizedStringManager.GetInstance().getLocalizedString(masterData2.subject, true);
                    GameObject gameObject2 = NGUITools.AddChild(this._playListContents, original as GameObject);
                    gameObject2.name = (num2 + 1).ToString("D3");
                    gameObject2.transform.localScale = new Vector3(3f, 3f, 1f);
                    JalnotorMusicCell component2 = gameObject2.GetComponent<JalnotorMusicCell>();
                    component2.UpdateCell(JalnotorMusicCell.eMode.Normal, text, num2, text2, text3, false, false);
                    this._activePlayListCells.Add(component2);
                    num2++;
                }
            }
        }
        // Fills the pool so active plus pooled cells reach 99. Example: 12 starting entries give
        // 87 hidden cells named 013 to 099.
        if (num2 < 99)
        {
            int sleepCount = 99 - num2;
            for (int k = 0; k < sleepCount; k++)
            {
                GameObject gameObject3 = NGUITools.AddChild(this._sleepPlayListContents, original as GameObject);
                gameObject3.name = (num2 + k + 1).ToString("D3");
                gameObject3.transform.localScale = new Vector3(3f, 3f, 1f);
                // Pooled cells get no UpdateCell here; their content is written when
                // AddBGMToPlayListAtIndex takes one.
                gameObject3.SetActive(false);
                JalnotorMusicCell component3 = gameObject3.GetComponent<JalnotorMusicCell>();
                this._sleepPlayListCells.Add(component3);
            }
        }
        // The add cell is created inactive in the pool holder. The playlist layouts later move it
        // under the playlist contents and show it.
        original = (FileUtility.LoadResource("Prefabs/Room/JalnotorMusic_PlayList_Add_Content") as GameObject);
        GameObject gameObject4 = NGUITools.AddChild(this._sleepPlayListContents, original as GameObject);
        gameObject4.name = "000";
        gameObject4.transform.localScale = new Vector3(3f, 3f, 1f);
        gameObject4.SetActive(false);
        this._addBGMCell = gameObject4.GetComponent<JalnotorMusicCell>();
        // The detail view starts hidden. While it is active, every handler here ignores presses.
        this._jalnotorMusicDetailView.gameObject.SetActive(false);
        // isInit forces the layout even when mode equals the field's default value, BGMList.
        this.ChangeMode(mode, true);
    }

    /// <summary>
    /// Ignores a request for the mode already current unless isInit is true. Otherwise it records
    /// the mode and hands the layout to ExecuteChangeMode.
    /// </summary>
    public void ChangeMode(JalnotorMusicView.eMode mode, bool isInit = false)
    {
        if (this._currentMode == mode && !isInit)
        {
        }
        else
        {
            this._currentMode = mode;
            // A coroutine runs up to its first yield at once, so with no pending reposition the
            // layout is applied within this call.
            base.StartCoroutine(this.ExecuteChangeMode(mode, isInit));
        }
    }

    /// <summary>
    /// Applies one of the four layouts after any pending playlist reposition has finished.
    /// </summary>
    private IEnumerator ExecuteChangeMode(JalnotorMusicView.eMode mode, bool isInit = false)
    {
        // Waits only while a reposition is pending and the playlist is visible, polling about once
        // a frame. If the playlist is hidden, the switch goes ahead at once.
        while (this._isRepositionNow && this._playListContents.activeSelf)
        {
            Debug.Log(string.Concat(new object[]
            {
                "JalnotorMusicView ChangeMode mode:",
                mode,
                " _isRepositionNow:",
                this._isRepositionNow
            }));
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // Returns the scroll position to the start before the new contents are shown.
        this._scrollView.ResetPosition();
        JalnotorMusicView.eMode eMode = mode;
        switch (eMode)
        {
            case JalnotorMusicView.eMode.BGMList:
            {
                this.UpdateBGMListContents();
                break;
            }
            case JalnotorMusicView.eMode.PlayList:
            {
                this.UpdatePlayListContents();
                break;
            }
            case JalnotorMusicView.eMode.EditPlayList:
            {
                this.UpdateEditPlayListContents();
                break;
            }
            case JalnotorMusicView.eMode.AddBGMList:
            {
                this.UpdateAddBGMListContents();
                break;
            }
        }
    }

    /// <summary>
    /// Layout for the BGM tab: BGM cells are visible with tap and long-press callbacks, the add and
    /// play buttons are shown, and edit, decide and cancel are hidden. Playlist cells and the add
    /// cell are hidden and lose their callbacks and scroll view link, so no hidden cell reacts to
    /// input or drags the list.
    /// </summary>
    private void UpdateBGMListContents()
    {
        this._bgmListButton.gameObject.SetActive(true);
        this._playListButton.gameObject.SetActive(true);

        this._bgmListButtonSprite.spriteName = this._buttonActiveSpriteName;
        this._bgmListButtonCollider.enabled = false;
        this._playListButtonSprite.spriteName = this._buttonDefaultSpriteName;
        this._playListButtonCollider.enabled = true;
        this._addBGMButton.gameObject.SetActive(true);
        this._playBGMButton.gameObject.SetActive(true);
        this._stopBGMButton.gameObject.SetActive(false);
        this._editButton.gameObject.SetActive(false);
        this._decideButton.gameObject.SetActive(false);
        this._cancelButton.gameObject.SetActive(false);
        this._selectBGMWindow.SetActive(false);
        this._bgmListContents.SetActive(true);
        this._playListContents.SetActive(false);
        // Callbacks are assigned, not added, on every switch, so hooks left by another layout are
        // replaced rather than stacked.
        foreach (JalnotorMusicCell current in this._bgmListCells)
        {
            current.gameObject.SetActive(true);
            current.dragScrollView.scrollView = this._scrollView;
            current.onPressCellCallback = new Action<string, int, JalnotorMusicCell.eMode>(this.OnPressCell);
            current.onLongPressCellCallback = new Action<string, JalnotorMusicCell.eMode>(this.OnLongPressCell);
        }
        foreach (JalnotorMusicCell current2 in this._activePlayListCells)
        {
            current2.ResetScale();
            current2.gameObject.SetActive(false);
            current2.dragScrollView.scrollView = null;
            current2.onPressCellCallback = null;
            current2.onLongPressCellCallback = null;
            current2.onPressDeleteButtonCallback = null;
            current2.onPressChangeOrderButtonCallback = null;
        }
        // If a playlist layout moved the add cell under the playlist contents, it stays there and
        // is only hidden.
        this._addBGMCell.ResetScale();
        this._addBGMCell.gameObject.SetActive(false);
        this._addBGMCell.dragScrollView.scrollView = null;
    }

    /// <summary>
    /// Layout for the playlist tab: playlist cells in Normal mode with tap and long-press, the add
    /// cell shown under the playlist, edit and play shown and add hidden. BGM cells are hidden and
    /// detached.
    /// </summary>
    private void UpdatePlayListContents()
    {
        this._bgmListButton.gameObject.SetActive(true);
        this._playListButton.gameObject.SetActive(true);
        this._bgmListButtonSprite.spriteName = this._buttonDefaultSpriteName;
        this._bgmListButtonCollider.enabled = true;
        this._playListButtonSprite.spriteName = this._buttonActiveSpriteName;
        this._playListButtonCollider.enabled = false;
        this._addBGMButton.gameObject.SetActive(false);
        this._playBGMButton.gameObject.SetActive(true);
        this._stopBGMButton.gameObject.SetActive(false);
        this._editButton.gameObject.SetActive(true);
        this._decideButton.gameObject.SetActive(false);
        this._cancelButton.gameObject.SetActive(false);
        this._selectBGMWindow.SetActive(false);
        this._bgmListContents.SetActive(false);
        this._playListContents.SetActive(true);
        foreach (JalnotorMusicCell current in this._bgmListCells)
        {
            current.ResetScale();
            current.gameObject.SetActive(false);
            current.dragScrollView.scrollView = null;
            current.onPressCellCallback = null;
            current.onLongPressCellCallback = null;
        }
        if (this._activePlayListCells.Count > 0)
        {
            foreach (JalnotorMusicCell current2 in this._activePlayListCells)
            {
                current2.gameObject.SetActive(true);
                current2.dragScrollView.scrollView = this._scrollView;
                current2.ChangeMode(JalnotorMusicCell.eMode.Normal);
                current2.onPressCellCallback = new Action<string, int, JalnotorMusicCell.eMode>(this.OnPressCell);
                current2.onLongPressCellCallback = new Action<string, JalnotorMusicCell.eMode>(this.OnLongPressCell);
                current2.onPressDeleteButtonCallback = null;
                current2.onPressChangeOrderButtonCallback = null;
            }
        }
        // Reparents the add cell and sets the same 3x scale that every cell gets at creation.
        this._addBGMCell.transform.parent = this._playListContents.transform;
        this._addBGMCell.transform.localScale = new Vector3(3f, 3f, 1f);
        this._addBGMCell.gameObject.SetActive(true);
        this._addBGMCell.dragScrollView.scrollView = this._scrollView;
        this._addBGMCell.onPressCellCallback = new Action<string, int, JalnotorMusicCell.eMode>(this.OnPressCell);
        // Starts a reposition. Until the grid finishes, _isRepositionNow blocks input and makes a
        // later ChangeMode wait.
        this.RepositionPlayList(null);
    }

    /// <summary>
    /// Edit layout: the tabs, play and edit buttons are hidden, and decide and cancel are shown
    /// with the edit title. Cells switch to Edit mode; tapping a cell does nothing, while
    /// long-press, delete and change-order are wired.
    /// </summary>
    private void UpdateEditPlayListContents()
    {
        this._bgmListButton.gameObject.SetActive(false);
        this._playListButton.gameObject.SetActive(false);
        this._addBGMButton.gameObject.SetActive(false);
        this._playBGMButton.gameObject.SetActive(false);
        this._stopBGMButton.gameObject.SetActive(false);
        this._editButton.gameObject.SetActive(false);
        this._decideButton.gameObject.SetActive(true);
        this._cancelButton.gameObject.SetActive(true);
        this._selectBGMWindow.SetActive(true);
        this._selectBGMWindowLabel.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_AlrelinMenu_JalnotorMusic_Edit_PlayList_Title", true);
        this._bgmListContents.SetActive(false);
        this._playListContents.SetActive(true);
        foreach (JalnotorMusicCell current in this._bgmListCells)
        {
            current.ResetScale();
            current.gameObject.SetActive(false);
            current.dragScrollView.scrollView = null;
            current.onPressCellCallback = null;
            current.onLongPressCellCallback = null;
        }
        if (this._activePlayListCells.Count > 0)
        {
            foreach (JalnotorMusicCell current2 in this._activePlayListCells)
            {
                current2.gameObject.SetActive(true);
                current2.dragScrollView.scrollView = this._scrollView;
                current2.ChangeMode(JalnotorMusicCell.eMode.Edit);
                current2.onPressCellCallback = null;
                current2.onLongPressCellCallback = new Action<string, JalnotorMusicCell.eMode>(this.OnLongPressCell);
                current2.onPressDeleteButtonCallback = new Action<string, int>(this.OnPressCellDeleteButton);
                current2.onPressChangeOrderButtonCallback = new Action<JalnotorMusicCell>(this.OnPressCellChangeOrderButton);
            }
        }
        this._addBGMCell.transform.parent = this._playListContents.transform;
        this._addBGMCell.transform.localScale = new Vector3(3f, 3f, 1f);
        this._addBGMCell.gameObject.SetActive(true);
        this._addBGMCell.dragScrollView.scrollView = this._scrollView;
        this._addBGMCell.onPressCellCallback = new Action<string, int, JalnotorMusicCell.eMode>(this.OnPressCell);
        this.RepositionPlayList(null);
    }

    /// <summary>
    /// Same cells as the BGM tab, but decide, cancel and the add title replace the tabs and action
    /// buttons. Selections made here are read back through GetSelectedBGMListIDs.
    /// </summary>
    private void UpdateAddBGMListContents()
    {
        this._bgmListButton.gameObject.SetActive(false);
        this._playListButton.gameObject.SetActive(false);
        this._addBGMButton.gameObject.SetActive(false);
        this._playBGMButton.gameObject.SetActive(false);
        this._stopBGMButton.gameObject.SetActive(false);
        this._editButton.gameObject.SetActive(false);
        this._decideButton.gameObject.SetActive(true);
        this._cancelButton.gameObject.SetActive(true);
        this._selectBGMWindow.SetActive(true);
        this._selectBGMWindowLabel.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_AlrelinMenu_JalnotorMusic_Add_BGM_Title", true);
        this._bgmListContents.SetActive(true);
        this._playListContents.SetActive(false);
        foreach (JalnotorMusicCell current in this._bgmListCells)
        {
            current.gameObject.SetActive(true);
            current.dragScrollView.scrollView = this._scrollView;
            current.onPressCellCallback = new Action<string, int, JalnotorMusicCell.eMode>(this.OnPressCell);
            current.onLongPressCellCallback = new Action<string, JalnotorMusicCell.eMode>(this.OnLongPressCell);
        }
        foreach (JalnotorMusicCell current2 in this._activePlayListCells)
        {
            current2.ResetScale();
            current2.gameObject.SetActive(false);
            current2.dragScrollView.scrollView = null;
            current2.onPressCellCallback = null;
            current2.onLongPressCellCallback = null;
            current2.onPressDeleteButtonCallback = null;
            current2.onPressChangeOrderButtonCallback = null;
        }
        this._addBGMCell.ResetScale();
        this._addBGMCell.gameObject.SetActive(false);
        this._addBGMCell.dragScrollView.scrollView = null;
    }

    /// <summary>
    /// Works only in BGMList or PlayList; any other mode logs a warning and changes nothing. Play
    /// and stop are shown one at a time.
    /// </summary>
    public void ShowPlayBGMButton()
    {
        if (this._currentMode != JalnotorMusicView.eMode.BGMList && this._currentMode != JalnotorMusicView.eMode.PlayList)
        {
            Debug.LogWarning(string.Concat(new object[]
            {
                "JalnotorMusicView ShowPlayBGMButton (_currentMode == eMode.BGMList):",
                this._currentMode == JalnotorMusicView.eMode.BGMList,
                " (_currentMode == eMode.PlayList):",
                this._currentMode == JalnotorMusicView.eMode.PlayList
            }));
        }
        else
        {
            this._playBGMButton.gameObject.SetActive(true);
            this._stopBGMButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Mirror of ShowPlayBGMButton with the same mode check.
    /// </summary>
    public void ShowStopBGMButton()
    {
        if (this._currentMode != JalnotorMusicView.eMode.BGMList && this._currentMode != JalnotorMusicView.eMode.PlayList)
        {
            Debug.LogWarning(string.Concat(new object[]
            {
                "JalnotorMusicView ShowPlayBGMButton (_currentMode == eMode.BGMList):",
                this._currentMode == JalnotorMusicView.eMode.BGMList,
                " (_currentMode == eMode.PlayList):",
                this._currentMode == JalnotorMusicView.eMode.PlayList
            }));
        }
        else
        {
            this._playBGMButton.gameObject.SetActive(false);
            this._stopBGMButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Replaces the playlist contents in place: entry i is written into slot i, reusing active
    /// cells and drawing from the pool when the list grows, and surplus cells then go back to the
    /// pool. More than 99 entries logs an error and changes nothing.
    /// </summary>
    public void UpdatePlayList(List<string> playList)
    {
        if (playList.Count > 99)
        {
            Debug.LogError("JalnotorMusicView UpdatePlayList (playList.Count > JalnotorMusicManager.MAX_BGM_COUNT_FOR_PLAY_LIST):true playList.Count:" + playList.Count);
            return;
        }
        if (playList.Count > 0)
        {
            for (int i = 0; i < playList.Count; i++)
            {
                this.AddBGMToPlayListAtIndex(playList[i], i);
            }
        }
        // Example: 5 active cells and a 3-entry list overwrite slots 0 to 2, then return slots 4
        // and 3. Walking backwards keeps the RemoveAt indices valid.
        if (this._activePlayListCells.Count > playList.Count)
        {
            for (int j = this._activePlayListCells.Count - 1; j >= playList.Count; j--)
            {
                JalnotorMusicCell jalnotorMusicCell = this._activePlayListCells[j];
                jalnotorMusicCell.ResetScale();
                jalnotorMusicCell.transform.parent = this._sleepPlayListContents.transform;
                jalnotorMusicCell.gameObject.SetActive(false);
                jalnotorMusicCell.dragScrollView.scrollView = null;
                this._sleepPlayListCells.Add(jalnotorMusicCell);
                this._activePlayListCells.RemoveAt(j);
            }
        }
        this.RepositionPlayList(null);
    }

    /// <summary>
    /// All-or-nothing: the total is checked before anything is added, so 97 active cells plus 3 IDs
    /// (100) add none.
    /// </summary>
    public void AddBGMListToPlayList(List<string> bgmIDList)
    {
        if (this._activePlayListCells.Count + bgmIDList.Count > 99)
        {
            Debug.LogError("JalnotorMusicView AddBGMToPlayList (_activePlayListCells.Count + bgmIDList.Count > JalnotorMusicManager.MAX_BGM_COUNT_FOR_PLAY_LIST):true _activePlayListCells.Count:" + this._activePlayListCells.Count + " bgmIDList.Count:" + bgmIDList.Count);
            return;
        }
        for (int i = 0; i < bgmIDList.Count; i++)
        {
            // Count grows by one with each call, so each ID lands at the new end.
            this.AddBGMToPlayListAtIndex(bgmIDList[i], this._activePlayListCells.Count);
        }
        this.RepositionPlayList(null);
    }

    /// <summary>
    /// Appends one entry. Unlike AddBGMListToPlayList, it neither checks the total first nor starts
    /// a reposition, and the 99 limit is left to AddBGMToPlayListAtIndex.
    /// </summary>
    public void AddBGMToPlayList(string bgmID)
    {
        this.AddBGMToPlayListAtIndex(bgmID, this._activePlayListCells.Count);
    }

    /// <summary>
    /// Writes one track into a playlist slot. An index at or past the active count takes the first
    /// pooled cell and appends it; callers here pass either a position inside the list or the
    /// current count. The cell's index and name come from the argument.
    /// </summary>
    private void AddBGMToPlayListAtIndex(string bgmID, int index)
    {
        if (index >= 99)
        {
            Debug.LogError("JalnotorMusicView AddBGMToPlayListAtIndex (index >= JalnotorMusicManager.MAX_BGM_COUNT_FOR_PLAY_LIST):true bgmID:" + bgmID + " index:" + index);
        }
        else
        {
            JalnotorMusicCell jalnotorMusicCell = null;
            if (index >= this._activePlayListCells.Count)
            {
                // An empty pool logs an error and nothing is added.
                if (this._sleepPlayListCells.Count == 0)
                {
                    Debug.LogError("JalnotorMusicView AddBGMToPlayListAtIndex (_sleepPlayListCells.Count == 0):true _activePlayListCells.Count:" + this._activePlayListCells.Count + " index:" + index);
                    return;
                }
                // Pooled cells are taken from the front and returned at the back.
                jalnotorMusicCell = this._sleepPlayListCells[0];
                jalnotorMusicCell.transform.parent = this._playListContents.transform;
                jalnotorMusicCell.transform.localScale = new Vector3(3f, 3f, 1f);
                jalnotorMusicCell.gameObject.SetActive(true);
                this._activePlayListCells.Add(jalnotorMusicCell);
                this._sleepPlayListCells.RemoveAt(0);
            }
            else
            {
                jalnotorMusicCell = this._activePlayListCells[index];
            }
            // The name is index + 1, matching the 001-based playlist names.
            jalnotorMusicCell.gameObject.name = (index + 1).ToString("D3");
            jalnotorMusicCell.dragScrollView.scrollView = this._scrollView;
            JalnotorMusicMasterData masterData = JalnotorMusicMasterManager.GetInstance().GetMasterData(bgmID);
            // Cells written in any mode other than PlayList get Edit mode, so entries added while
            // editing show the edit controls.
            JalnotorMusicCell.eMode mode = (this._currentMode != JalnotorMusicView.eMode.PlayList) ? JalnotorMusicCell.eMode.Edit : JalnotorMusicCell.eMode.Normal;
            string localizedString = LocalizedStringManager.GetInstance().getLocalizedString(masterData.name, true);
            string localizedString2 = LocalizedStringManager.GetInstance().getLocalizedString(masterData.subject, true);
            jalnotorMusicCell.UpdateCell(mode, bgmID, index, localizedString, localizedString2, false, false);
        }
    }

    /// <summary>
    /// Sorts by index field, then renumbers from 0 and renames, closing the gaps a delete or drag
    /// leaves. Example: deleting index 1 from 0,1,2,3 leaves 0,2,3, which become 0,1,2 named 001 to
    /// 003. List.Sort is not stable, so equal indices end in no fixed order.
    /// </summary>
    private void SortPlayList(Action completeCallback = null)
    {
        this._activePlayListCells.Sort((JalnotorMusicCell c1, JalnotorMusicCell c2) => (c1.index < c2.index) ? -1 : ((c1.index <= c2.index) ? 0 : 1));
        for (int i = 0; i < this._activePlayListCells.Count; i++)
        {
            this._activePlayListCells[i].index = i;
            this._activePlayListCells[i].gameObject.name = (i + 1).ToString("D3");
        }
        this.RepositionPlayList(completeCallback);
    }

    /// <summary>
    /// Starts a grid layout and replaces the grid's onReposition with a handler that clears
    /// _isRepositionNow and runs completeCallback. A second call before the first completes
    /// replaces that handler, so only the latest callback runs. Without a grid, the flag stays
    /// false and completeCallback never runs.
    /// </summary>
    private void RepositionPlayList(Action completeCallback = null)
    {
        if (this._playListGrid != null)
        {
            this._isRepositionNow = true;
            this._playListGrid.repositionNow = true;
            this._playListGrid.onReposition = delegate ()
            {
                // Unity's overloaded null check skips the work if this component was destroyed
                // before the grid finished.
                if (this != null)
                {
                    this._isRepositionNow = false;
                    if (completeCallback != null)
                    {
                        completeCallback();
                    }
                }
            };
        }
    }

    /// <summary>
    /// Finds the cell by its index field, not its list position; with no match nothing happens. The
    /// removed cell goes back to the pool before the rest are renumbered.
    /// </summary>
    private void DeleteCellAtIndex(int index)
    {
        JalnotorMusicCell jalnotorMusicCell = this._activePlayListCells.Find((JalnotorMusicCell i) => i.index == index);
        if (jalnotorMusicCell != null)
        {
            jalnotorMusicCell.ResetScale();
            jalnotorMusicCell.transform.parent = this._sleepPlayListContents.transform;
            jalnotorMusicCell.gameObject.SetActive(false);
            jalnotorMusicCell.dragScrollView.scrollView = null;
            this._sleepPlayListCells.Add(jalnotorMusicCell);
            this._activePlayListCells.Remove(jalnotorMusicCell);
            // After the reposition, refreshes the scroll bars and, if the shorter list leaves the
            // content out of bounds with a y offset below -1, shifts it by that offset. Example:
            // an offset of -120 moves the content by -120 in y.
            this.SortPlayList(delegate ()
            {
                bool shouldMove = true;
                this._scrollView.UpdateScrollbars(shouldMove);
                Bounds bounds = this._scrollView.bounds;
                Vector3 a = this._scrollView.panel.CalculateConstrainOffset(bounds.min, bounds.max);
                if (a.y < -1f)
                {
                    Vector3 v = new Vector3(0f, a.y, 0f);
                    this._scrollView.MoveRelative(v);
                }
            });
        }
    }

    /// <summary>
    /// Requires EditPlayList mode, no running drag and a target set by
    /// OnPressCellChangeOrderButton; otherwise it logs an error and changes nothing. Disabling the
    /// scroll view keeps the touch from scrolling the list while it moves the cell, and raising the
    /// cell's UI depth by 10 draws it over its neighbours.
    /// </summary>
    public void StartChangeOrderCell()
    {
        if (this._currentMode != JalnotorMusicView.eMode.EditPlayList || this._isExecuteChangeOrder || this._targetChangeOrderCell == null)
        {
            Debug.LogError(string.Concat(new object[]
            {
                "JalnotorMusicView StartChangeOrderCell _currentMode:",
                this._currentMode,
                " _isExecuteChangeOrder:",
                this._isExecuteChangeOrder,
                " (_targetChangeOrderCell != null):",
                this._targetChangeOrderCell != null
            }));
        }
        else
        {
            this._prevCellPosition = this._targetChangeOrderCell.transform.localPosition;
            this._isExecuteChangeOrder = true;
            this._scrollView.enabled = false;
            int num = 10;
            this._targetChangeOrderCell.AddUIDepth(num);
        }
    }

    /// <summary>
    /// Re-enables the scroll view before checking anything, so even a failed call restores
    /// scrolling; on failure completeCallback runs at once. On success the cell tweens over 0.1 s
    /// to the slot of its final index; example: index 2 with cellHeight 100 goes to y -300. The
    /// target is cleared and completeCallback runs only when the sort's reposition finishes.
    /// </summary>
    public void FinishChangeOrderCell(Action completeCallback)
    {
        this._scrollView.enabled = true;
        if (this._currentMode != JalnotorMusicView.eMode.EditPlayList || !this._isExecuteChangeOrder || this._targetChangeOrderCell == null)
        {
            Debug.LogError(string.Concat(new object[]
            {
                "JalnotorMusicView FinishChangeOrderCell _currentMode:",
                this._currentMode,
                " _isExecuteChangeOrder:",
                this._isExecuteChangeOrder,
                " (_targetChangeOrderCell != null):",
                this._targetChangeOrderCell != null
            }));
            if (completeCallback != null)
            {
                completeCallback();
            }
        }
        else
        {
            // Clearing the drag flag first stops Update from moving the cell or firing the release
            // callback during the snap.
            this._isExecuteChangeOrder = false;
            this._targetChangeOrderCell.ResetUIDepth();
            float cellHeight = this._playListGrid.cellHeight;
            Vector3 localPosition = this._targetChangeOrderCell.transform.localPosition;
            localPosition.y = -cellHeight * (float)(this._targetChangeOrderCell.index + 1);
            float num = 0.1f;
            iTween.MoveTo(this._targetChangeOrderCell.gameObject, iTween.Hash(new object[]
            {
                "y",
                localPosition.y,
                "time",
                num,
                "islocal",
                true
            }));
            base.StartCoroutine(this.DelayFinishChangeOrderCell(delegate ()
            {
                this._targetChangeOrderCell = null;
                if (completeCallback != null)
                {
                    completeCallback();
                }
            }, num));
        }
    }

    /// <summary>
    /// Waits out the snap tween, then stops any tween still running on an active cell so no
    /// leftover tween moves cells after SortPlayList starts the grid layout.
    /// </summary>
    private IEnumerator DelayFinishChangeOrderCell(Action completeCallback, float delay)
    {
        yield return new WaitForSeconds(delay);
        using (List<JalnotorMusicCell>.Enumerator enumerator = this._activePlayListCells.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                JalnotorMusicCell cell = enumerator.Current;
                iTween.Stop(cell.gameObject);
            }
        }
        this.SortPlayList(completeCallback);
    }

    /// <summary>
    /// Every other active cell whose y lies strictly between from and to shifts one slot toward
    /// where the dragged cell came from, and the target takes the index of the farthest cell it
    /// passed. Moving down (from &gt; to), passed cells get index - 1 and the target takes the
    /// largest of their indices; moving up, they get index + 1 and the target takes the smallest.
    /// </summary>
    private void UpdateCellIndexInRange(float from, float to, JalnotorMusicCell target)
    {
        int num = target.index;
        float cellHeight = this._playListGrid.cellHeight;
        foreach (JalnotorMusicCell current in this._activePlayListCells)
        {
            if (!(current == this._targetChangeOrderCell))
            {
                Vector3 localPosition = current.transform.localPosition;
                int num2 = current.index;
                // Example with cellHeight 100: the target at index 1 moves from -200 to -320. The
                // cell with index 2 at -300 is crossed, becomes index 1 and tweens to -200, and
                // the target becomes index 2.
                if (from > to && localPosition.y < from && localPosition.y > to)
                {
                    num2--;
                    if (num < current.index)
                    {
                        num = current.index;
                    }
                }
                else if (from < to && localPosition.y < to && localPosition.y > from)
                {
                    num2++;
                    if (num > current.index)
                    {
                        num = current.index;
                    }
                }
                if (num2 != current.index)
                {
                    // A shift that would leave the range 0 to 98 logs an error and leaves that
                    // cell unchanged.
                    if (num2 < 0 || num2 >= 99)
                    {
                        Debug.LogError("JalnotorMusicView UpdateCellIndexInRange index out of range. nextIndex:" + num2 + " currentIndex:" + current.index);
                    }
                    else
                    {
                        current.index = num2;
                        Vector3 localPosition2 = localPosition;
                        // Uses the same slot formula as FinishChangeOrderCell, so shifted cells
                        // and the dropped cell line up.
                        localPosition2.y = -cellHeight * (float)(current.index + 1);
                        float num3 = 0.1f;
                        // Stops any earlier tween so a cell crossed twice in quick succession
                        // heads to its newest slot.
                        iTween.Stop(current.gameObject);
                        iTween.MoveTo(current.gameObject, iTween.Hash(new object[]
                        {
                            "y",
                            localPosition2.y,
                            "time",
                            num3,
                            "islocal",
                            true
                        }));
                    }
                }
            }
        }
        // The target's index is written only after the loop, so the comparisons above use its
        // index from before this frame.
        target.index = num;
    }

    public void SetEnabledScrollView(bool isEnabled)
    {
        this._scrollView.enabled = isEnabled;
    }

    /// <summary>
    /// Returns the first selected BGM cell in list order, or null when none is selected; if several
    /// are selected, only the first is returned.
    /// </summary>
    public string GetSelectedBGMListID()
    {
        foreach (JalnotorMusicCell current in this._bgmListCells)
        {
            if (current.IsSelected())
            {
                return current.bgmID;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns every selected BGM ID in list order, or an empty list (never null) when none is
    /// selected.
    /// </summary>
    public List<string> GetSelectedBGMListIDs()
    {
        List<string> list = new List<string>();
        foreach (JalnotorMusicCell current in this._bgmListCells)
        {
            if (current.IsSelected())
            {
                list.Add(current.bgmID);
            }
        }
        return list;
    }

    /// <summary>
    /// Sets every cell with this ID to isActive. With isExclusive, all other cells are deselected,
    /// otherwise they keep their state; an unknown ID with isExclusive clears the whole list.
    /// </summary>
    public void SetSelectBGMListCell(string bgmID, bool isActive, bool isExclusive)
    {
        foreach (JalnotorMusicCell current in this._bgmListCells)
        {
            if (current.bgmID == bgmID)
            {
                current.SetSelected(isActive);
            }
            else if (isExclusive)
            {
                current.SetSelected(false);
            }
        }
    }

    public void ResetSelectBGMListCell()
    {
        foreach (JalnotorMusicCell current in this._bgmListCells)
        {
            current.SetSelected(false);
        }
    }

    /// <summary>
    /// Returns the cell's index field, not its list position, or -1 when none is selected.
    /// </summary>
    public int GetSelectedPlayListIndex()
    {
        foreach (JalnotorMusicCell current in this._activePlayListCells)
        {
            if (current.IsSelected())
            {
                return current.index;
            }
        }
        return -1;
    }

    /// <summary>
    /// Selects only the cells whose index matches, so an index of -1 or one past the list clears
    /// every selection.
    /// </summary>
    public void SetSelectPlayListCell(int index)
    {
        foreach (JalnotorMusicCell current in this._activePlayListCells)
        {
            current.SetSelected(current.index == index);
        }
    }

    public void ResetSelectPlayListCell()
    {
        foreach (JalnotorMusicCell current in this._activePlayListCells)
        {
            current.SetSelected(false);
        }
    }

    public int GetActivePlayListCellsCount()
    {
        return this._activePlayListCells.Count;
    }

    /// <summary>
    /// Each button handler below is ignored while a reposition is pending or the detail view is
    /// open, and does nothing when its callback is unset.
    /// </summary>
    private void OnBgmList()
    {
        if (this._isRepositionNow || this._jalnotorMusicDetailView.gameObject.activeSelf)
        {
        }
        else if (this._onPressBGMListButtonCallback != null)
        {
            this._onPressBGMListButtonCallback();
        }
    }

    private void OnPlayList()
    {
        if (this._isRepositionNow || this._jalnotorMusicDetailView.gameObject.activeSelf)
        {
        }
        else if (this._onPressPlayListButtonCallback != null)
        {
            this._onPressPlayListButtonCallback();
        }
    }

    private void OnAddBGM()
    {
        if (this._isRepositionNow || this._jalnotorMusicDetailView.gameObject.activeSelf)
        {
        }
        else if (this._onPressAddBGMButtonCallback != null)
        {
            // Passes null when no BGM cell is selected.
            string selectedBGMListID = this.GetSelectedBGMListID();
            this._onPressAddBGMButtonCallback(selectedBGMListID);
        }
    }

    /// <summary>
    /// When both play callbacks are set, only the BGM-list one runs. It receives null when nothing
    /// is selected, while the playlist one receives -1.
    /// </summary>
    private void OnPlay()
    {
        if (this._isRepositionNow || this._jalnotorMusicDetailView.gameObject.activeSelf)
        {
        }
        else
        {
            if (this._onPressPlayBGMButtonCallbackForBGMList != null)
            {
                string selectedBGMListID = this.GetSelectedBGMListID();
                this._onPressPlayBGMButtonCallbackForBGMList(selectedBGMListID);
            }
            else
            {
                if (this._onPressPlayBGMButtonCallbackForPlayList != null)
                {
                    int selectedPlayListIndex = this.GetSelectedPlayListIndex();
                    this._onPressPlayBGMButtonCallbackForPlayList(selectedPlayListIndex);
                }
            }
        }
    }

    private void OnStop()
    {
        if (this._isRepositionNow || this._jalnotorMusicDetailView.gameObject.activeSelf)
        {
        }
        else if (this._onPressStopBGMButtonCallback != null)
        {
            this._onPressStopBGMButtonCallback();
        }
    }

    private void OnEdit()
    {
        if (this._isRepositionNow || this._jalnotorMusicDetailView.gameObject.activeSelf)
        {
        }
        else if (this._onPressEditButtonCallback != null)
        {
            this._onPressEditButtonCallback();
        }
    }

    /// <summary>
    /// The playlist decide callback takes priority: when it is set, the add-list callback never
    /// runs.
    /// </summary>
    private void OnDecide()
    {
        if (this._isRepositionNow || this._jalnotorMusicDetailView.gameObject.activeSelf)
        {
        }
        else
        {
            if (this._onPressDecideButtonCallback != null)
            {
                // IDs are copied in list order, which follows index after SortPlayList; an empty
                // playlist sends an empty list.
                List<string> list = new List<string>();
                if (this._activePlayListCells.Count > 0)
                {
                    for (int i = 0; i < this._activePlayListCells.Count; i++)
                    {
                        JalnotorMusicCell jalnotorMusicCell = this._activePlayListCells[i];
                        list.Add(jalnotorMusicCell.bgmID);
                    }
                }
                this._onPressDecideButtonCallback(list);
            }
            else
            {
                if (this._onPressDecideButtonCallbackForAddBGMList != null)
                {
                    this._onPressDecideButtonCallbackForAddBGMList();
                }
            }
        }
    }

    private void OnCancel()
    {
        if (this._isRepositionNow || this._jalnotorMusicDetailView.gameObject.activeSelf)
        {
        }
        else if (this._onPressCancelButtonCallback != null)
        {
            this._onPressCancelButtonCallback();
        }
    }

    private void OnClose()
    {
        if (this._isRepositionNow || this._jalnotorMusicDetailView.gameObject.activeSelf)
        {
        }
        else if (this._onPressCloseButtonCallback != null)
        {
            this._onPressCloseButtonCallback();
        }
    }

    /// <summary>
    /// Routes by the mode the cell reports: an AddBGM cell fires onPressAddBGMCellCallback, and any
    /// other cell fires onPressCellCallback with its ID and index.
    /// </summary>
    private void OnPressCell(string bgmID, int index, JalnotorMusicCell.eMode mode)
    {
        if (this._isRepositionNow || this._jalnotorMusicDetailView.gameObject.activeSelf)
        {
        }
        else
        {
            if (mode == JalnotorMusicCell.eMode.AddBGM)
            {
                if (this._onPressAddBGMCellCallback != null)
                {
                    this._onPressAddBGMCellCallback();
                }
            }
            else
            {
                if (this._onPressCellCallback != null)
                {
                    this._onPressCellCallback(bgmID, index);
                }
            }
        }
    }

    /// <summary>
    /// Long presses on the add cell are ignored; other cells pass only their ID.
    /// </summary>
    private void OnLongPressCell(string bgmID, JalnotorMusicCell.eMode mode)
    {
        if (this._isRepositionNow || this._jalnotorMusicDetailView.gameObject.activeSelf)
        {
        }
        else if (mode != JalnotorMusicCell.eMode.AddBGM && this._onLongPressCellCallback != null)
        {
            this._onLongPressCellCallback(bgmID);
        }
    }

    /// <summary>
    /// Also ignored while the scroll view's SpringPanel is enabled, so a delete does not start
    /// while the list is still springing into place. It acts only in EditPlayList and removes the
    /// cell by its index field.
    /// </summary>
    private void OnPressCellDeleteButton(string bgmID, int index)
    {
        SpringPanel component = this._scrollView.GetComponent<SpringPanel>();
        if (this._isRepositionNow || this._jalnotorMusicDetailView.gameObject.activeSelf || (component != null && component.enabled))
        {
            Debug.LogWarning(string.Concat(new object[]
            {
                "JalnotorMusicView OnPressCellDeleteButton _isRepositionNow: _jalnotorMusicDetailView.gameObject.activeSelf:",
                this._jalnotorMusicDetailView.gameObject.activeSelf,
                " (springPanel != null && springPanel.enabled):",
                component != null && component.enabled
            }));
        }
        else if (this._currentMode == JalnotorMusicView.eMode.EditPlayList)
        {
            this.DeleteCellAtIndex(index);
        }
    }

    /// <summary>
    /// Uses the same guard as delete, and stores the target before notifying, because
    /// StartChangeOrderCell needs it.
    /// </summary>
    private void OnPressCellChangeOrderButton(JalnotorMusicCell cell)
    {
        SpringPanel component = this._scrollView.GetComponent<SpringPanel>();
        if (this._isRepositionNow || this._jalnotorMusicDetailView.gameObject.activeSelf || (component != null && component.enabled))
        {
            Debug.LogWarning(string.Concat(new object[]
            {
                "JalnotorMusicView OnPressCellChangeOrderButton _isRepositionNow: _jalnotorMusicDetailView.gameObject.activeSelf:",
                this._jalnotorMusicDetailView.gameObject.activeSelf,
                " (springPanel != null && springPanel.enabled):",
                component != null && component.enabled
            }));
        }
        else
        {
            this._targetChangeOrderCell = cell;
            if (this._onPressCellChangeOrderButtonCallback != null)
            {
                this._onPressCellChangeOrderButtonCallback();
            }
        }
    }

    /// <summary>
    /// Drops the references to cells, camera and callbacks when the component is destroyed; the
    /// onReposition handler's null check covers a grid that finishes afterwards.
    /// </summary>
    private void OnDestroy()
    {
        this._addBGMCell = null;
        this._bgmListCells = null;
        this._activePlayListCells = null;
        this._sleepPlayListCells = null;
        this._targetChangeOrderCell = null;
        this._targetCamera = null;
        this._onPressBGMListButtonCallback = null;
        this._onPressPlayListButtonCallback = null;
        this._onPressAddBGMButtonCallback = null;
        this._onPressPlayBGMButtonCallbackForBGMList = null;
        this._onPressPlayBGMButtonCallbackForPlayList = null;
        this._onPressStopBGMButtonCallback = null;
        this._onPressEditButtonCallback = null;
        this._onPressDecideButtonCallback = null;
        this._onPressDecideButtonCallbackForAddBGMList = null;
        this._onPressCancelButtonCallback = null;
        this._onPressCloseButtonCallback = null;
        this._onPressCellCallback = null;
        this._onLongPressCellCallback = null;
        this._onPressAddBGMCellCallback = null;
        this._onPressCellChangeOrderButtonCallback = null;
        this._onReleaseChangeOrderCellCallback = null;
    }

    /// <summary>
    /// Each value selects one layout method in ExecuteChangeMode. BGMList is the default value,
    /// which is why Initialize passes isInit.
    /// </summary>
    public enum eMode
    {
        BGMList,
        PlayList,
        EditPlayList,
        AddBGMList
    }
}
