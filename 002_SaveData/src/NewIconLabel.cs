/*
 * Each frame feeds the stored timer through NewIcon.UpdateNewIconLabel and keeps the returned
 * value.
 */
using UnityEngine;

public class NewIconLabel : MonoBehaviour {
    [SerializeField]
    private UILabel _newLabel = null;
    private float _newIconTimer;

    private void Update() {
        _newIconTimer = NewIcon.UpdateNewIconLabel(_newLabel.gameObject, _newIconTimer, "New!!_", "iNew!_", 0.5f);
    }
}
