/*
 * Passes loading progress to its UI widgets: a slider, a percent label, a text label, an asset
 * bundle code label and an alert label. Each setter shows, hides or fills one widget and keeps no
 * state between calls.
 */
using UnityEngine;

/// <summary>
/// ダウンロード・読み込み中の表示. スライダー、パーセント、文字、アセットバンドルのコード、注意書きを持つ.
/// </summary>
public class LoadingIndicatorView : MonoBehaviour
{
	public UISlider slider;             // 進み具合
	public UILabel percentageLb;        // パーセント
	public UILabel textLb;              // 文字
	public UILabel assetBundleCodeLb;   // アセットバンドルのコード
	public UILabel alertLb;             // 注意書き

	public void SetActiveSlider(bool isActive)
	{
		slider.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// 0 から 1.
	/// </summary>
	public void SetSliderValue(float val)
	{
		slider.value = val;
	}

	public void SetActivePercentageLabel(bool isActive)
	{
		percentageLb.gameObject.SetActive(isActive);
	}

	public void SetPercentage(string percent)
	{
		// The text is shown as given, so callers add any % sign or rounding.
		percentageLb.text = percent;
	}

	public void SetActiveTextLabel(bool isActive)
	{
		textLb.gameObject.SetActive(isActive);
	}

	public void SetText(string text)
	{
		textLb.text = text;
	}

	public void SetAssetBundleCode(string code)
	{
		assetBundleCodeLb.text = code;
	}

	public void SetAlertLabelText(string text)
	{
		alertLb.text = text;
	}
}
