/*
 * Builds a row of material buttons from parallel arrays and reports presses back through two
 * callbacks. Init reuses the serialized button as the first entry and clones it for each later
 * one, then shifts the grid so a row of fewer than five buttons stays centred.
 * OnPressMaterialButton takes the pressed button object and reads its
 * ReplaceEvolutionMaterialButtonInfo for the ID passed to the material callback. OnDestroy clears
 * both callbacks.
 */
using System;
using UnityEngine;

public class ReplaceEvolutionMaterialView : MonoBehaviour {

    private const int MAX_MATERIAL_COUNT = 5;
    [SerializeField] private UIButtonMessage _baseMaterialButton;
    [SerializeField] private UILabel _titleLabel;
    [SerializeField] private UILabel _descriptionLabel;

    private Action<string> _onPressMaterialButtonCallback;
    private Action _onPressCancelButtonCallback;


    public Action<string> onPressMaterialButtonCallback {
        get { return this._onPressMaterialButtonCallback; }
        set { this._onPressMaterialButtonCallback = value; }
    }

    public Action onPressCancelButtonCallback {
        get { return this._onPressCancelButtonCallback; }
        set { this._onPressCancelButtonCallback = value; }
    }


    /// <summary>
    /// The loop runs over materialIDs, so iconNames and isMaterialArray must be at least as long,
    /// and an empty materialIDs creates no buttons.
    /// </summary>
    public void Init(string title, string description, string[] materialIDs, string[] iconNames, bool[] isMaterialArray) {
        this._titleLabel.text = title;
        this._descriptionLabel.text = description;

        for (int i = 0; i < materialIDs.Length; i++) {
            GameObject materialButtonObject = null;
            if (i == 0) {
                materialButtonObject = this._baseMaterialButton.gameObject;
            }
            else {
                // Clones share the base button's parent so the same UIGrid lays them out, and z is
                // reset to 0 to keep them in one depth plane.
                materialButtonObject = GameObject.Instantiate(this._baseMaterialButton.gameObject) as GameObject;
                materialButtonObject.transform.parent = this._baseMaterialButton.transform.parent;
                materialButtonObject.transform.localScale = new Vector3(1, 1, 1);
                Vector3 buttonPosition = materialButtonObject.transform.localPosition;
                buttonPosition.z = 0f;
                materialButtonObject.transform.localPosition = buttonPosition;
            }
            // Buttons end up named Material0, Material1 and so on, in array order.
            materialButtonObject.name = string.Format("Material{0}", i.ToString());
            
            var materialButtonInfo = materialButtonObject.GetComponent<ReplaceEvolutionMaterialButtonInfo>();
            materialButtonInfo.Init(materialIDs[i], iconNames[i], isMaterialArray[i]);
        }
        
        UIGrid grid = this._baseMaterialButton.transform.parent.gameObject.GetComponent<UIGrid>();
        grid.repositionNow = true;
        // With cellWidth 100, grid scale 1 and 3 materials, the two empty cells give a width of
        // 200, so the grid moves 100 to the right.
        float width = grid.cellWidth * grid.transform.localScale.x * (MAX_MATERIAL_COUNT - materialIDs.Length);
        Vector3 position = grid.transform.localPosition;
        position.x += (width/2);
        grid.transform.localPosition = position;
    }


    /// <summary>
    /// Nothing happens if no callback is set, and the pressed object must carry
    /// ReplaceEvolutionMaterialButtonInfo.
    /// </summary>
    private void OnPressMaterialButton(GameObject button) {
        if (this._onPressMaterialButtonCallback != null) {
            var replaceMaterialButton = button.GetComponent<ReplaceEvolutionMaterialButtonInfo>();
            this._onPressMaterialButtonCallback(replaceMaterialButton.baseItemID);
        }
    }

    private void OnCancel() {
        if (this._onPressCancelButtonCallback != null) {
            this._onPressCancelButtonCallback();
        }
    }

    /// <summary>
    /// Dropping the callbacks means the destroyed view no longer holds references to the caller's
    /// handlers.
    /// </summary>
    private void OnDestroy() {
        this._onPressMaterialButtonCallback = null;
        this._onPressCancelButtonCallback = null;
    }
}
