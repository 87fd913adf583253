/*
 * Draws a dragged path as a chain of line sprites, each placed as a child of a cell object found
 * by row and column. UpdateDragLine compares the incoming list of cell indices with the lines
 * already recorded in dragLineInfoList. It destroys lines for cells that left the path and adds or
 * rebuilds lines whose kind or entry direction changed, so unchanged cells keep their objects.
 * AddLine and RemoveLine keep the scene objects and that list in step, and CalculateLineLocalAngle
 * turns a direction pair into a rotation. PlayGoalAnimation and StopGoalAnimation swap the sprite
 * names of every recorded line between two sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DragLineView : MonoBehaviour {
    /// <summary>
    /// Z rotations in degrees applied to a straight, start or arrow line for each direction of
    /// travel.
    /// </summary>
    private const float LINE_ANGLE_TOP = 0f;
    private const float LINE_ANGLE_BOTTOM = 180f;
    private const float LINE_ANGLE_LEFT = 90f;
    private const float LINE_ANGLE_RIGHT = 270f;
    private const string START_LINE_PREF_NAME = "Prefabs/Game/SwipeLine00";
    private const string MIDDLE_LINE_PREF_NAME = "Prefabs/Game/SwipeLine01";
    private const string CURVE_LINE_PREF_NAME = "Prefabs/Game/SwipeLine03";
    private const string ARROW_LINE_PREF_NAME = "Prefabs/Game/SwipeLine02";
    private const string CROSS_LINE_PREF_NAME = "Prefabs/Game/SwipeLine04";

    /// <summary>
    /// One entry per row, indexed by a cell's y; under it, the cell objects are children whose
    /// names are the column number written as an integer.
    /// </summary>
    [SerializeField]
    private List<GameObject> pivotObjectList;
    /// <summary>
    /// Sprite names restored by StopGoalAnimation, one per line type.
    /// </summary>
    [SerializeField]
    private string defaultStartLineSpriteName = "SwipeLine00";
    [SerializeField]
    private string defaultMiddleLineSpriteName = "SwipeLine01";
    [SerializeField]
    private string defaultCurveLineSpriteName = "SwipeLine03";
    [SerializeField]
    private string defaultArrowLineSpriteName = "SwipeLine02";
    /// <summary>
    /// Sprite names applied by PlayGoalAnimation, one per line type.
    /// </summary>
    [SerializeField]
    private string goalStartLineSpriteName = "SwipeLineReady00";
    [SerializeField]
    private string goalMiddleLineSpriteName = "SwipeLineReady01";
    [SerializeField]
    private string goalCurveLineSpriteName = "SwipeLineReady03";
    [SerializeField]
    private string goalArrowLineSpriteName = "SwipeLineReady02";

    /// <summary>
    /// Prefabs loaded in Awake and instantiated by AddLine and UpdateDragLine, so Awake must have
    /// run before the first update.
    /// </summary>
    private GameObject startLinePref;
    private GameObject middleLinePref;
    private GameObject curveLinePref;
    private GameObject arrowLinePref;
    private GameObject crossLinePref;

    /// <summary>
    /// The single cross marker; there is at most one at a time because each update destroys the
    /// previous one before placing a new one.
    /// </summary>
    private GameObject crossLine;

    /// <summary>
    /// One record per drawn line, holding its object, cell index, type and entry direction; lookups
    /// by cell use the first record whose index matches.
    /// </summary>
    private List<DragLineInfo> dragLineInfoList = new List<DragLineInfo>();

    /// <summary>
    /// Start sits on the first cell, Arrow on the last, Middle on a cell passed straight through,
    /// and Curve on a cell where the path turns.
    /// </summary>
    public enum eLineType {
        Start = 0,
        Middle,
        Curve,
        Arrow
    }

    /// <summary>
    /// Direction of travel between two consecutive cells; None is used only as the curve argument,
    /// meaning no turn.
    /// </summary>
    public enum eLineDirection {
        None = 0,
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>
    /// Each pair holds the Y rotation (0 or 180, mirroring the sprite) and the Z rotation for a
    /// curve line; CalculateLineLocalAngle picks one by entry and exit direction.
    /// </summary>
    private Vector2 CURVE_LINE_ANGLE_LEFT_TOP { get { return new Vector2(LINE_ANGLE_TOP, LINE_ANGLE_BOTTOM); } }
    private Vector2 CURVE_LINE_ANGLE_RIGHT_TOP { get { return new Vector2(LINE_ANGLE_BOTTOM, LINE_ANGLE_BOTTOM); } }
    private Vector2 CURVE_LINE_ANGLE_LEFT_BOTTOM { get { return new Vector2(LINE_ANGLE_BOTTOM, 0f); } }
    private Vector2 CURVE_LINE_ANGLE_RIGHT_BOTTOM { get { return new Vector2(0f, 0f); } }

    /// <summary>
    /// Loads the five line prefabs from their resource paths once, before any update can
    /// instantiate them.
    /// </summary>
    void Awake() {
        startLinePref = FileUtility.LoadResource(START_LINE_PREF_NAME) as GameObject;
        middleLinePref = FileUtility.LoadResource(MIDDLE_LINE_PREF_NAME) as GameObject;
        curveLinePref = FileUtility.LoadResource(CURVE_LINE_PREF_NAME) as GameObject;
        arrowLinePref = FileUtility.LoadResource(ARROW_LINE_PREF_NAME) as GameObject;
        crossLinePref = FileUtility.LoadResource(CROSS_LINE_PREF_NAME) as GameObject;
    }

    /// <summary>
    /// Passing (-1, -1) as the cross index means no cross marker is drawn.
    /// </summary>
    public void UpdateDragLine(List<Vector2> dragIndexList) {
        UpdateDragLine(dragIndexList, new Vector2(-1, -1));
    }

    /// <summary>
    /// Needs at least two cells; a null list, or one with zero or one cells, removes every line and
    /// the marker instead.
    /// </summary>
    public void UpdateDragLine(List<Vector2> dragIndexList, Vector2 crossIndex) {
        if (dragIndexList == null || dragIndexList.Count <= 1) {
            RemoveAllLine();
            return;
        }

        // Walks the records backwards because RemoveLine deletes from dragLineInfoList, and
        // forward indices would skip entries; any record whose cell is no longer in the path is
        // destroyed.
        int removeCount = dragLineInfoList.Count;
        int i;
        for (i = removeCount - 1; i >= 0; --i) {
            int index = dragIndexList.IndexOf(dragLineInfoList[i].index);
            if (index < 0) {
                RemoveLine(dragLineInfoList[i].index);
            }
        }
        // The marker is rebuilt on every call, so the old one is destroyed here first.
        if (crossLine != null) {
            Destroy(crossLine);
        }

        // The start line is created only when nothing is recorded yet; its direction comes from
        // the first step, and later calls keep the existing start line unchanged.
        if (dragLineInfoList.Count == 0 || dragLineInfoList[0] == null) {
            // Direction rule used throughout: a larger y gives Bottom, a smaller x Left, a larger
            // x Right, and anything else, including a smaller y or an identical cell, Top. For
            // (2,3) to (2,4) the result is Bottom.
            eLineDirection dir = eLineDirection.Top;
            if (dragIndexList[1].y > dragIndexList[0].y) {
                dir = eLineDirection.Bottom;
            } else if (dragIndexList[1].x < dragIndexList[0].x) {
                dir = eLineDirection.Left;
            } else if (dragIndexList[1].x > dragIndexList[0].x) {
                dir = eLineDirection.Right;
            }
            AddLine(dragIndexList[0], eLineType.Start, dir);
        }

        // For each later cell, preLineDir is the direction of the step into it. For the path
        // (0,0), (1,0), (1,1): cell (1,0) is entered Right and left Bottom, so it gets a Curve
        // with curve direction Bottom; (1,1) is last and gets an Arrow pointing Bottom.
        for (i = 1; i < dragIndexList.Count; ++i) {
            eLineDirection preLineDir = eLineDirection.Top;
            if (dragIndexList[i].y > dragIndexList[i - 1].y) {
                preLineDir = eLineDirection.Bottom;
            } else if (dragIndexList[i].x < dragIndexList[i - 1].x) {
                preLineDir = eLineDirection.Left;
            } else if (dragIndexList[i].x > dragIndexList[i - 1].x) {
                preLineDir = eLineDirection.Right;
            }

            // The existing line on this cell, if any; Find runs immediately, so the lambda sees
            // the current i.
            DragLineInfo searched = dragLineInfoList.Find((inf) => { return (inf.index == dragIndexList[i]); });
            if (i < dragIndexList.Count - 1) {
                // 自身から次のラインがある
                eLineDirection nextLineDir = eLineDirection.Top;
                if (dragIndexList[i + 1].y > dragIndexList[i].y) {
                    nextLineDir = eLineDirection.Bottom;
                } else if (dragIndexList[i + 1].x < dragIndexList[i].x) {
                    nextLineDir = eLineDirection.Left;
                } else if (dragIndexList[i + 1].x > dragIndexList[i].x) {
                    nextLineDir = eLineDirection.Right;
                }
                eLineType lineType = eLineType.Middle;
                eLineDirection curveLineDir = eLineDirection.None;
                // A change of direction between entering and leaving makes this cell a Curve, and
                // the exit direction selects its rotation.
                if (nextLineDir != preLineDir) {
                    lineType = eLineType.Curve;
                    curveLineDir = nextLineDir;
                }
                // An existing line is kept only when both its type and its entry direction match;
                // otherwise it is destroyed and recreated, so the cell never holds two lines.
                if (searched == null) {
                    AddLine(dragIndexList[i], lineType, preLineDir, curveLineDir);
                } else if (searched.type != lineType || searched.direction != preLineDir) {
                    RemoveLine(dragIndexList[i]);
                    AddLine(dragIndexList[i], lineType, preLineDir, curveLineDir);
                }
            } else {
                // The last cell always carries the Arrow. A cell that was the end before but is
                // now in the middle fails the type check above and is replaced, and the reverse
                // also applies.
                if (searched == null) {
                    AddLine(dragIndexList[i], eLineType.Arrow, preLineDir);
                } else if (searched.type != eLineType.Arrow || searched.direction != preLineDir) {
                    RemoveLine(dragIndexList[i]);
                    AddLine(dragIndexList[i], eLineType.Arrow, preLineDir);
                }
            }
        }

        // The marker is drawn only when both coordinates are non-negative; it uses the same row
        // and column lookup as AddLine and is skipped when no matching cell exists.
        if (crossIndex.x >= 0 && crossIndex.y >= 0) {
            Transform[] transformList = pivotObjectList[(int)crossIndex.y].GetComponentsInChildren<Transform>();
            int index = 0;
            Transform pivotTransform = Array.Find(transformList, (p) => (p.gameObject != pivotObjectList[(int)crossIndex.y] && Int32.TryParse(p.gameObject.name, out index) && Int32.Parse(p.gameObject.name) == (int)crossIndex.x));
            if (pivotTransform != null) {
                crossLine = NGUITools.AddChild(pivotTransform.gameObject, crossLinePref);
                crossLine.transform.localPosition = Vector3.zero;
            }
        }
    }

    private void AddLine(Vector2 index, eLineType type, eLineDirection direction) {
        AddLine(index, type, direction, eLineDirection.None);
    }

    /// <summary>
    /// Cells whose row is beyond pivotObjectList are ignored, as are columns with no matching
    /// child; in both cases nothing is recorded, so dragLineInfoList lists only lines that exist.
    /// </summary>
    private void AddLine(Vector2 index, eLineType type, eLineDirection direction, eLineDirection curveDirection) {
        if (pivotObjectList.Count <= index.y) {
            return;
        }
        Transform[] transformList = pivotObjectList[(int)index.y].GetComponentsInChildren<Transform>();
        int indexX = 0;
        // GetComponentsInChildren also returns the row object itself, so it is excluded; a child
        // matches only when its name parses as an integer equal to the column.
        Transform pivotTransform = Array.Find(transformList, (p) => (p.gameObject != pivotObjectList[(int)index.y] && Int32.TryParse(p.gameObject.name, out indexX) && Int32.Parse(p.gameObject.name) == (int)index.x));
        if (pivotTransform != null) {
            GameObject line = null;
            if (type == eLineType.Start) {
                line = NGUITools.AddChild(pivotTransform.gameObject, startLinePref);
            } else if (type == eLineType.Middle) {
                line = NGUITools.AddChild(pivotTransform.gameObject, middleLinePref);
            } else if (type == eLineType.Curve) {
                line = NGUITools.AddChild(pivotTransform.gameObject, curveLinePref);
            } else if (type == eLineType.Arrow) {
                line = NGUITools.AddChild(pivotTransform.gameObject, arrowLinePref);
            }
            if (line != null) {
                line.transform.localPosition = Vector3.zero;
                // The line is centred on the cell and rotated from its entry direction and, for
                // curves, its exit direction.
                line.transform.localRotation = CalculateLineLocalAngle(line.transform.localRotation, direction, curveDirection);

                // 保持データ
                DragLineInfo info = new DragLineInfo();
                // The curve direction is not stored, so later comparisons in UpdateDragLine see
                // only the type and the entry direction.
                info.line = line;
                info.index = new Vector2(index.x, index.y);
                info.type = type;
                info.direction = direction;
                dragLineInfoList.Add(info);
            }
        }
    }

    /// <summary>
    /// Removes and destroys the first line recorded for the cell; the loop breaks right after
    /// Remove, because continuing a foreach over a modified list throws.
    /// </summary>
    private void RemoveLine(Vector2 index) {
        if (dragLineInfoList == null || dragLineInfoList.Count == 0) {
            return;
        }

        foreach (DragLineInfo info in dragLineInfoList) {
            if (info != null && info.index == index) {
                GameObject line = info.line;
                dragLineInfoList.Remove(info);
                Destroy(line);
                break;
            }
        }
    }

    /// <summary>
    /// Destroys every line and the marker, and empties the record list; UpdateDragLine calls this
    /// for paths shorter than two cells.
    /// </summary>
    public void RemoveAllLine() {
        foreach (DragLineInfo info in dragLineInfoList) {
            if (info != null && info.line != null) {
                Destroy(info.line);
                info.line = null;
            }
        }
        dragLineInfoList.Clear();

        if (crossLine != null) {
            Destroy(crossLine);
            crossLine = null;
        }
    }

    /// <summary>
    /// ドラッグラインをゴール用の表示に切り替える
    /// </summary>
    public void PlayGoalAnimation() {
        // Each recorded line's child sprite gets the goal name for its type and is resized to that
        // sprite's native size with MakePixelPerfect.
        foreach (DragLineInfo info in dragLineInfoList) {
            if (info != null) {
                UISprite sprite = info.line.GetComponentInChildren<UISprite>();
                if (sprite != null) {
                    if (info.type == eLineType.Start) {
                        sprite.spriteName = goalStartLineSpriteName;
                    } else if (info.type == eLineType.Middle) {
                        sprite.spriteName = goalMiddleLineSpriteName;
                    } else if (info.type == eLineType.Curve) {
                        sprite.spriteName = goalCurveLineSpriteName;
                    } else if (info.type == eLineType.Arrow) {
                        sprite.spriteName = goalArrowLineSpriteName;
                    }
                    sprite.MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// ドラッグラインを通常の表示に戻す
    /// </summary>
    public void StopGoalAnimation() {
        // Reverses PlayGoalAnimation by applying the default sprite name for each type, again
        // resizing to native size.
        foreach (DragLineInfo info in dragLineInfoList) {
            if (info != null) {
                UISprite sprite = info.line.GetComponentInChildren<UISprite>();
                if (sprite != null) {
                    if (info.type == eLineType.Start) {
                        sprite.spriteName = defaultStartLineSpriteName;
                    } else if (info.type == eLineType.Middle) {
                        sprite.spriteName = defaultMiddleLineSpriteName;
                    } else if (info.type == eLineType.Curve) {
                        sprite.spriteName = defaultCurveLineSpriteName;
                    } else if (info.type == eLineType.Arrow) {
                        sprite.spriteName = defaultArrowLineSpriteName;
                    }
                    sprite.MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// Straight lines, and curves whose exit equals their entry, rotate about Z only. Otherwise the
    /// entry and exit pair selects a curve pair, applied as Euler(0, Y, Z). For entry Bottom and
    /// exit Left, RIGHT_TOP gives Euler(0, 180, 180). Pairs not listed, such as Bottom then Right
    /// or Left then Top, fall back to LEFT_TOP, giving Euler(0, 0, 180).
    /// </summary>
    private Quaternion CalculateLineLocalAngle(Quaternion localRotation, eLineDirection direction, eLineDirection curveDirection) {

        Quaternion localRot = Quaternion.identity;
        if (curveDirection == eLineDirection.None || direction == curveDirection) {
            float z = 0f;
            if (direction == eLineDirection.Bottom) {
                z = LINE_ANGLE_BOTTOM;
            } else if (direction == eLineDirection.Left) {
                z = LINE_ANGLE_LEFT;
            } else if (direction == eLineDirection.Right) {
                z = LINE_ANGLE_RIGHT;
            }
            localRot = Quaternion.Euler(0f, 0f, z);
        } else {
            Vector2 euler = CURVE_LINE_ANGLE_LEFT_TOP;
            if ((direction == eLineDirection.Bottom && curveDirection == eLineDirection.Left) ||
                (direction == eLineDirection.Right && curveDirection == eLineDirection.Top)) {
                euler = CURVE_LINE_ANGLE_RIGHT_TOP;
            } else if ((direction == eLineDirection.Top && curveDirection == eLineDirection.Right) ||
                (direction == eLineDirection.Left && curveDirection == eLineDirection.Bottom)) {
                euler = CURVE_LINE_ANGLE_LEFT_BOTTOM;
            } else if ((direction == eLineDirection.Top && curveDirection == eLineDirection.Left) ||
                (direction == eLineDirection.Right && curveDirection == eLineDirection.Bottom)) {
                euler = CURVE_LINE_ANGLE_RIGHT_BOTTOM;
            }
            localRot = Quaternion.Euler(0f, euler.x, euler.y);
        }
        return localRot;
    }

    /// <summary>
    /// Drops the prefab references when the component is destroyed.
    /// </summary>
    void OnDestroy() {
        startLinePref = null;
        middleLinePref = null;
        curveLinePref = null;
        arrowLinePref = null;
        crossLinePref = null;
    }
}
