using UnityEngine;

/// <summary>
/// メニュー - 倉庫  
/// </summary>
public class SokoBtns : BaseMenuBtns {
}
