using UnityEngine;

public class DRWebView : MonoBehaviour {

	[SerializeField]
	private UILabel topTitleLabel;

	[SerializeField]
	private UISprite topTitleSprite;

	[SerializeField]
	private UIButtonMessage cancelButtonMessage;

	[SerializeField]
	private UIButtonMessage leftButtonMessage;

	[SerializeField]
	private UILabel leftButtonLabel;

	[SerializeField]
	private UIButtonMessage centerButtonMessage;

	[SerializeField]
	private UILabel centerButtonLabel;

	[SerializeField]
	private UIButtonMessage rightButtonMessage;

	[SerializeField]
	private UILabel rightButtonLabel;

	[SerializeField]
	private UIButtonMessage goTwitterButtonMessage;

	[SerializeField]
	private UILabel goTwitterButtonLabel;

	[SerializeField]
	private GameObject agreementRootObject;

	// Agreement.
	[SerializeField]
	private UILabel agreementLabel;

	[SerializeField]
	private UIButtonMessage agreementButtonMessage;

	[SerializeField]
	private UILabel agreementButtonLabel;

	// ssRoot.
	[SerializeField]
	private GameObject ssParent;
	private GameObject _ssForAgreement = null;
	private Script_SpriteStudio_PartsRoot _ssPartsRootForAgreement = null;
	
	#region public
	/// <summary>
	/// Sets the top title text.
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetTopTitleLabelText(string text) {
		this.topTitleLabel.text = text;
		// The title sprite acts as the title's background and is shown only when there is text, so
		// a null or empty title hides it.
		if (!string.IsNullOrEmpty(text)) {
			this.topTitleSprite.enabled = true;
		}
		else {
			this.topTitleSprite.enabled = false;
		}
	}
	
	/// <summary>
	/// IsActives the cancel button.
	/// </summary>
	/// <returns><c>true</c>, if cancel button was ised active, <c>false</c> otherwise.</returns>
	public bool IsActiveCancelButton() {
		// activeSelf reports the object's own flag, so it stays true even when a parent is
		// inactive.
		return this.cancelButtonMessage.gameObject.activeSelf;
	}
	
	/// <summary>
	/// Sets the active cancel button.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void SetActiveCancelButton(bool isActive) {
		this.cancelButtonMessage.gameObject.SetActive(isActive);
	}
	
	public void SetCancelButtonMessageTarget(GameObject target, string functionName) {
		// Target and functionName must both be set for the NGUI button message to reach a
		// receiver; a null target leaves the click without a handler.
		this.cancelButtonMessage.target = target;
		this.cancelButtonMessage.functionName = functionName;
	}
	
	/// <summary>
	/// IsActives the left button.
	/// </summary>
	/// <returns><c>true</c>, if left button was ised active, <c>false</c> otherwise.</returns>
	public bool IsActiveLeftButton() {
		return this.leftButtonMessage.gameObject.activeSelf;
	}

	/// <summary>
	/// Sets the active left button.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void SetActiveLeftButton(bool isActive) {
		this.leftButtonMessage.gameObject.SetActive(isActive);
	}

	public void SetLeftButtonMessageTarget(GameObject target, string functionName) {
		this.leftButtonMessage.target = target;
		this.leftButtonMessage.functionName = functionName;
	}

	/// <summary>
	/// Sets the name of the left button.
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetLeftButtonLabelText(string text) {
		this.leftButtonLabel.text = text;
	}
	
	/// <summary>
	/// IsActives the center button.
	/// </summary>
	/// <returns><c>true</c>, if center button was ised active, <c>false</c> otherwise.</returns>
	public bool IsActiveCenterButton() {
		return this.centerButtonMessage.gameObject.activeSelf;
	}
	/// <summary>
	/// Sets the active center button.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void SetActiveCenterButton(bool isActive) {
		this.centerButtonMessage.gameObject.SetActive(isActive);
	}
	
	/// <summary>
	/// Only the activity is toggled here; the click handler and label come from
	/// SetGoTwitterButtonMessageTarget.
	/// </summary>
	public void SetActiveGoTwitterrButton(bool isActive) {
		this.goTwitterButtonMessage.gameObject.SetActive(isActive);
	}
	
	public void SetCenterButtonMessageTarget(GameObject target, string functionName) {
		this.centerButtonMessage.target = target;
		this.centerButtonMessage.functionName = functionName;
	}
	
	/// <summary>
	/// Sets the name of the center button.
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetCenterButtonLabelText(string text) {
		this.centerButtonLabel.text = text;
	}

	/// <summary>
	/// IsActives the right button.
	/// </summary>
	/// <returns><c>true</c>, if right button was ised active, <c>false</c> otherwise.</returns>
	public bool IsActiveRightButton() {
		return this.rightButtonMessage.gameObject.activeSelf;
	}
	
	/// <summary>
	/// Sets the active right button.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void SetActiveRightButton(bool isActive) {
		this.rightButtonMessage.gameObject.SetActive(isActive);
	}

	public void SetRightButtonMessageTarget(GameObject target, string functionName) {
		this.rightButtonMessage.target = target;
		this.rightButtonMessage.functionName = functionName;
	}

	public void SetGoTwitterButtonMessageTarget(GameObject target, string functionName) {
		this.goTwitterButtonMessage.target = target;
		this.goTwitterButtonMessage.functionName = functionName;
		if(this.goTwitterButtonLabel != null)
		{
			// The label is optional in the prefab; when present, its text is always replaced by
			// the localized string, whatever was set before.
			this.goTwitterButtonLabel.text = LocalizedStringManager.GetInstance().getLocalizedString("WebView_Title_TwitterButton", true);
		}
	}
	
	/// <summary>
	/// Sets the name of the right button.
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetRightButtonLabelText(string text) {
		this.rightButtonLabel.text = text;
	}

	// Agreement.
	/// <summary>
	/// IsActives the agreement root.
	/// </summary>
	/// <returns><c>true</c>, if agreement root was ised active, <c>false</c> otherwise.</returns>
	public bool IsActiveAgreementRoot() {
		return this.agreementRootObject.activeSelf;
	}
	
	/// <summary>
	/// Sets the active agreement root.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void SetActiveAgreementRoot(bool isActive) {
		this.agreementRootObject.SetActive(isActive);
	}
	
	/// <summary>
	/// Sets the text of the agreement label.
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetAgreementLabelText(string text) {
		this.agreementLabel.text = text;
	}
	
	public void SetAgreementButtonMessageTarget(GameObject target, string functionName) {
		this.agreementButtonMessage.target = target;
		this.agreementButtonMessage.functionName = functionName;
	}
	
	/// <summary>
	/// Sets the name of the agreement button.
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetAgreementButtonLabelText(string text) {
		this.agreementButtonLabel.text = text;
	}

	// ssRoot.
	/// <summary>
	/// Sets the agreement sprite studio.
	/// </summary>
	public void SetAgreementSpriteStudio()
	{
		GameObject sourceSpriteStudioObject = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject("SpriteStudioFiles/Prefab/Warning00", "DRWebView_Warning00");
		// The instance is parented under ssParent with NGUI layer settings; each call adds another
		// child and overwrites the previous reference, so call ResetAgreementSpriteStudio first or
		// the earlier copy is never destroyed or released.
		this._ssForAgreement = NGUITools.AddChild(this.ssParent, sourceSpriteStudioObject);
		this._ssPartsRootForAgreement = this._ssForAgreement.GetComponent<Script_SpriteStudio_PartsRoot>();
		// The motion is looked up by name each time; it must exist in the Warning00 prefab for the
		// returned index to be playable.
		int motionIndex = this._ssPartsRootForAgreement.AnimationGetIndexNo("Judge");
		// Play.
		this._ssPartsRootForAgreement.AnimationPlay(motionIndex);

		// Enabled.
		this.ssParent.SetActive(true);
	}
	
	/// <summary>
	/// Resets the agreement sprite studio.
	/// </summary>
	public void ResetAgreementSpriteStudio()
	{
		// Disabled.
		this.ssParent.SetActive(false);
		
		// Guards against a reset with no prior set, which would otherwise release a reference that
		// was never taken.
		if(this._ssForAgreement != null)
		{
			Destroy(this._ssForAgreement);
			this._ssForAgreement = null;
			this._ssPartsRootForAgreement = null;
			// Releases the reference taken by LoadSpriteStudioObject with the same path and key;
			// it runs only when an instance exists, so repeated resets do not decrement the
			// counter twice.
			DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter("SpriteStudioFiles/Prefab/Warning00", "DRWebView_Warning00");
		}
	}
	#endregion

}
