/*
 * A thin view for system warning windows. Callers show and fill the description and button, point
 * the button at a method on a target object, load an animation object by name, play a localized
 * loop on it, and switch the support-page tap area on or off. Only one animation object exists at
 * a time: creating a new one destroys the old one. PlayAnimation does nothing before the first
 * CreateSSObject.
 */
using UnityEngine;

/// <summary>
/// システムの警告ウィンドウ (メンテナンス、通信エラーなど). SpriteStudio のアニメーション、説明文、ボタンを持つ.
/// </summary>
public class WarningWindowView : MonoBehaviour
{
	private const string ssPrefPath = "SpriteStudioFiles/Prefab/";

	public UILabel descriptionLb;               // 説明文
	public GameObject windowButton;             // ボタン
	public UILabel windowButtonLb;              // ボタンの文字
	public UIButtonMessage windowButtonMessage; // ボタンのメッセージ
	public GameObject ssParent;                 // アニメーションの親
	public GameObject loadingIndicatorParent;   // ロード表示の親
	public BoxCollider supportPageCollider;     // サポートページを開くタップ判定

	private Script_SpriteStudio_PartsRoot _ssPartsRoot;
	private string _ssObjectName;

	public void SetActiveDescriptionText(bool isActive)
	{
		descriptionLb.gameObject.SetActive(isActive);
	}

	public void SetDescriptionText(string text)
	{
		descriptionLb.text = text;
	}

	public void SetActiveWindowButton(bool isActive)
	{
		windowButton.SetActive(isActive);
	}

	public void SetWindowButtonText(string text)
	{
		windowButtonLb.text = text;
	}

	/// <summary>
	/// ボタンを押した時に target の functionName を呼ぶ.
	/// </summary>
	public void SetWindowButtonMessageTarget(GameObject target, string functionName)
	{
		// Only records the target and method name; the button calls that method by name when it is
		// pressed.
		windowButtonMessage.target = target;
		windowButtonMessage.functionName = functionName;
	}

	/// <summary>
	/// SpriteStudio のオブジェクト ssPrefPath + name を作る. 作った名前は GetSSObjectName で返す.
	/// </summary>
	public void CreateSSObject(string name)
	{
		if (_ssPartsRoot != null)
		{
			// The old object is destroyed first, so repeated calls do not pile up animation
			// objects under ssParent.
			Destroy(_ssPartsRoot.gameObject);
			_ssPartsRoot = null;
		}

		GameObject prefab = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(ssPrefPath + name, "WarningWindowView_" + ssPrefPath + name);
		GameObject ssObject = NGUITools.AddChild(ssParent, prefab);
		_ssPartsRoot = ssObject.GetComponent<Script_SpriteStudio_PartsRoot>();
		// The name is stored even when the new object has no parts-root component. In that case
		// _ssPartsRoot is null and PlayAnimation does nothing.
		_ssObjectName = name;
	}

	public string GetSSObjectName()
	{
		return _ssObjectName;
	}

	/// <summary>
	/// アニメーション animName をループ再生する. 言語別のアニメーションがあればそちらを使う.
	/// </summary>
	public void PlayAnimation(string animName)
	{
		if (_ssPartsRoot == null || string.IsNullOrEmpty(animName))
		{
			return;
		}

		// A variant for the current language is tried first; a negative index falls back to the
		// plain animation with that name.
		int index = _ssPartsRoot.AnimationGetLocalizedIndexNo(animName, LangInfo.Lang);
		if (index < 0)
		{
			index = _ssPartsRoot.AnimationGetIndexNo(animName);
		}
		_ssPartsRoot.AnimationPlay(index, 0);
	}

	public GameObject GetLoadingIndicatorParent()
	{
		return loadingIndicatorParent;
	}

	/// <summary>
	/// ウィンドウのタップでサポートページを開くかどうか.
	/// </summary>
	public void SetTapEnableForSupportPage(bool isEnable)
	{
		// A disabled collider gets no taps, so the window then does not open the support page.
		supportPageCollider.enabled = isEnable;
	}
}
