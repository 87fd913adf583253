/*
 * Evolution-material guide overlay that closes itself once a touch begins and later ends or is
 * cancelled. Update records the touch start in a flag, and Remove runs the close callback before
 * destroying the object. SetCursorPosition moves the cursor parent in world space.
 */
using System;
using UnityEngine;

public class RoomGuideViewForEvolutionMaterial : MonoBehaviour {
    
    [SerializeField] private GameObject _cursorParentObject;

    private Action _onCloseGuideCallback;
    private bool _isTouchBegan;


    public Action onCloseGuideCallback {
        get { return this._onCloseGuideCallback; }
        set { this._onCloseGuideCallback = value; }
    }


    private void Update() {
        // タッチ判定
        if (Input.touchCount > 0) {
            Touch tBegan = Input.GetTouch(0);
            if (tBegan.phase == TouchPhase.Began) {
                // Returning here means the end is handled on a later frame, and a touch already
                // down when the guide appeared is ignored because the flag is still false.
                this._isTouchBegan = true;
                return;
            }

            Touch t = Input.GetTouch (0);

            if ((t.phase == TouchPhase.Ended) || (Input.GetTouch (0).phase == TouchPhase.Canceled)) {
                if (this._isTouchBegan) {
                    Remove();
                }
            }
        }
    }

    public void SetCursorPosition(Vector3 position) {
        this._cursorParentObject.transform.position = position;
    }

    private void Remove() {
        if (this._onCloseGuideCallback != null) {
            this._onCloseGuideCallback();
        }
        Destroy(this.gameObject);
    }
}
