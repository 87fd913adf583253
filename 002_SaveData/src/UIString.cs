using UnityEngine;

/// <summary>
/// ラベルのローカライズ文字列. GameUIView はドアの文字を設定する前に取り除く.
/// </summary>
public class UIString : MonoBehaviour
{
}
