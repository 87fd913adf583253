/*
 * Stores the item ID behind one material button, shows its icon sprite, and shows the level-max
 * label only when the entry is not a material.
 */
using UnityEngine;

public class ReplaceEvolutionMaterialButtonInfo : MonoBehaviour {

    [SerializeField] private UISprite _buttonSprite;
    [SerializeField] private UILabel _levelMaxLabel;
    
    private string _baseItemID;


    public string baseItemID {
        get { return this._baseItemID; }
    }


    public void Init(string itemID, string iconName, bool isMaterial) {
        this._baseItemID = itemID;
        this._buttonSprite.spriteName = iconName;
        this._levelMaxLabel.gameObject.SetActive(!isMaterial);
    }
}
