/*
 * Exposes the debug screen through a static instance that Awake sets and OnDestroy clears, so
 * GetInstance returns null before Awake or after destruction. AddDebugView loads a named resource
 * as a GameObject and adds it as a child of the debug container. SetCameraActive switches the
 * debug camera object on or off.
 */
using UnityEngine;

/// <summary>
/// デバッグ用画面を管理する
/// </summary>
public class DebugViewController : MonoBehaviour {

    // リストアチェック強制発生用フラグ
    public bool isEnableForceRestoreCheckMode;
    public bool isEnableShopRestoreCheckMode = true; // リストアチェックフラグ

    // デバッグ用カメラ格納
    public GameObject camObj;
    //デバッグ用オブジェクトの取得
    public GameObject deubgContainer;

    // Siglton化
    private static DebugViewController instance;

    public static DebugViewController GetInstance()
    {
        return instance;
    }

    //Unityが起動したら最初に呼ばれる関数
    private void Awake()
    {
        // If several instances wake, the last one to run Awake is returned.
        instance = this;
    }

    //--------------------------------
    // デバッグ画面を追加
    //--------------------------------
    public GameObject AddDebugView(string pref)
    {
        //リソース読み込み
        var prefab = FileUtility.LoadResource(pref) as GameObject;
        //生成
        return  NGUITools.AddChild(deubgContainer, prefab);
    }

    //--------------------------------
    // カメラのアクティブ切り替え
    //--------------------------------
    public void SetCameraActive(bool flg)
    {
        camObj.SetActive(flg);
    }

    void OnDestroy()
    {
        instance = null;
    }
}
