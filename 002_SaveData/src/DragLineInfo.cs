/*
 * Holds a drag line's object, grid index, line type and direction.
 */
using UnityEngine;

public class DragLineInfo 
{
    public GameObject                       line;
    public Vector2                          index;
    public DragLineView.eLineType           type;
    public DragLineView.eLineDirection      direction;
}
