/*
 * Shows one dungeon map tile as an NGUI sprite. InitTileObject must run first: it spawns the tile
 * prefab, counts the available design variants and records the collider size. SetSpriteWithType
 * then chooses the sprite from the tile type, subtype and design ID. Atlas frames are stepped
 * through in coroutines for the fall, create (fall played backwards) and water loop animations,
 * and GetTileName builds the frame names. Frame sequences end at the first name missing from the
 * atlas, so there is no fixed frame count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TileView : MonoBehaviour
{

    /// <summary>
    /// The two-digit map object ID is appended directly, with no separator: ID 3 loads
    /// "Prefabs/Game/DungeonCommonParts03", and with subID 2 it loads "...03_2".
    /// </summary>
    private const string TILE_PREF_NAME = "Prefabs/Game/DungeonCommonParts";

    public enum eType
    {
        Tile,
        Door,
        Block,
        Water,
        Submerge,
        Ice,
    }

    [SerializeField]
    private UIButtonMessage buttonMessage;
    [SerializeField]
    private int TILE_GUI_DEPTH;

    //現在のタイルのデザインID
    private int tileDesignID;
    //タイルのデザインの最大ID
    private int maxTileDesignID;
    /// <summary>
    /// Holds design IDs that random selection must avoid. The caller's list is kept by reference,
    /// not copied here.
    /// </summary>
    private List<int> ignoreTileDesignIDList;

    //タイルの画像
    private UISprite tileSprite;

    //フェードアウト演出が終わっているかどうか
    private bool isPlayEndHide;

    private eType _type;
    public eType type { get { return _type; } }

    /// <summary>
    /// Compared against "Water", "Submerge" and "Ice" to pick door sprites and frame names; any
    /// other value is treated like no subtype.
    /// </summary>
    private string subType;

    //ループアニメーションを行っているかどうか
    private bool isPlayingLoopAnimation;

    /// <summary>
    /// The running coroutine handles are kept so SetSpriteWithType and StopLoopAnimation can stop
    /// them.
    /// </summary>
    private IEnumerator fallAnimationCoroutine;
    private IEnumerator loopAnimationCoroutine;

    //当たり判定の大きさ（GIZMOサイズ）
    private Vector3 defaultColliderSize;

    //----------------------------------------------------

    //タイル単体のオブジェクトを設定
    public void InitTileObject(int mapObjectID, int subID = 0, List<int> ignoreList = null)
    {

        string tileMapObjectIDString = mapObjectID.ToString("D2");
        if (subID != 0)
        {
            tileMapObjectIDString = tileMapObjectIDString + "_" + subID.ToString();
        }
        string name = TILE_PREF_NAME + tileMapObjectIDString;
        GameObject pref = FileUtility.LoadResource(name) as GameObject;

        // The prefab is parented under this tile at its origin, and its UISprite becomes the tile
        // graphic.
        GameObject obj = NGUITools.AddChild(gameObject, pref);
        obj.transform.localPosition = Vector2.zero;

        tileSprite = obj.GetComponent<UISprite>();
        tileSprite.depth = TILE_GUI_DEPTH;

        isPlayingLoopAnimation = false;

        //タイルのデザインの最大数を割り出す
        maxTileDesignID = 0;
        // Counts consecutive design IDs from 00 that have a "FallNN_0000" sprite, stopping at the
        // first gap. If Fall00 to Fall03 exist, the maximum is 4, which is the exclusive upper
        // bound used by random selection.
        bool isSearch = true;
        while (isSearch)
        {
            if (tileSprite.atlas.GetSprite(string.Format("Fall{0}_0000",
                maxTileDesignID.ToString("D2"))) != null)
            {
                maxTileDesignID++;
            }
            else
            {
                isSearch = false;
            }
        }

        ignoreTileDesignIDList = ignoreList;

        BoxCollider col = gameObject.GetComponent<BoxCollider>();
        // Recorded once so that ResetColliderSize can undo ChangeGoalColliderSize.
        defaultColliderSize = col.size;
    }

    //反応するオブジェクトを設定
    public void SetTouchCallback(GameObject target, string functionName)
    {
        buttonMessage.target = target;
        buttonMessage.functionName = functionName;
    }

    public void SetEnabledTouch(bool enabled)
    {
        // This expects a BoxCollider on the tile; unlike the resize methods, it does not check for
        // null.
        BoxCollider col = gameObject.GetComponent<BoxCollider>();
        col.enabled = enabled;
    }

    public void ResetColliderSize()
    {
        BoxCollider col = gameObject.GetComponent<BoxCollider>();
        if (col != null)
        {
            col.size = defaultColliderSize;
        }
    }

    public void ChangeGoalColliderSize()
    {
        BoxCollider col = gameObject.GetComponent<BoxCollider>();
        if (col != null)
        {
            // All three axes are scaled, so a size of (100, 100, 1) becomes (150, 150, 1.5).
            float rate = 1.5f;
            col.size = defaultColliderSize * rate;
        }
    }

    //タイルのタイプを変える
    public void SetSpriteWithType(eType t, int tid = 0, string st = null)
    {
        if (fallAnimationCoroutine != null)
        {
            // Stops a running fall animation first, so its later frames don't overwrite the sprite
            // chosen here.
            StopCoroutine(fallAnimationCoroutine);
            fallAnimationCoroutine = null;
        }

        _type = t;
        subType = st;

        //タイルのデザインのIDが負の値だったらIDを計算する
        if (tid < 0)
        {
            // A negative tid asks for a random design that respects the ignore list.
            tid = CalculateTileDesignID();
        }
        tileDesignID = tid;

        //タイルのデザインのIDがの画像が見れなかったら０にする
        if (_type != eType.Water && _type != eType.Submerge && subType != "Water" && subType != "Submerge" && subType != "Ice" &&
            tileSprite.atlas.GetSprite(string.Format("Fall{0}_0000", tileDesignID.ToString("D2"))) == null)
        {
            // Water, Submerge and Ice sprites use other naming schemes, so they skip this check.
            // Other types fall back to design 0 when "FallNN_0000" is missing, and this includes
            // Blocks and plain Doors, even though they use their own names.
            Debug.LogWarning(string.Format("TileView SetSpriteWithType tid:{0} is not found.", tid));
            tileDesignID = 0;
        }

        //タイルの画像を差し替え
        string spriteName = string.Empty;
        string tileIDString = tileDesignID.ToString("D2");
        if (_type == eType.Tile)
        {
            spriteName = string.Format("Fall{0}_0000", tileIDString);
        }
        else if (_type == eType.Door)
        {
            // Any subtype other than the three listed uses the plain door sprite, such as
            // "StagePanelDoor03".
            if (string.IsNullOrEmpty(subType) || (subType != "Water" && subType != "Submerge" && subType != "Ice"))
            {
                spriteName = "StagePanelDoor" + tileIDString;
            }
            else if (subType == "Water")
            {
                spriteName = string.Format("WaterPanel{0}_00", tileIDString);
            }
            else if (subType == "Submerge")
            {
                spriteName = string.Format("WaterPanel_FallDoor_00_{0}_00", tileIDString);
            }
            else if (subType == "Ice")
            {
                spriteName = string.Format("IcePanelDoor_00_{0}_00", tileIDString);
            }
        }
        else if (_type == eType.Block)
        {
            spriteName = "Block" + tileIDString;
        }
        else if (_type == eType.Water)
        {
            spriteName = string.Format("WaterPanel{0}_00", tileIDString);
        }
        else if (_type == eType.Submerge)
        {
            spriteName = string.Format("WaterPanel_Fall{0}_0000", tileIDString);
        }
        else if (_type == eType.Ice)
        {
            spriteName = string.Format("Ice{0}_00", tileIDString);
        }

        if (_type != eType.Water && _type != eType.Submerge && _type != eType.Ice)
        {
            tileSprite.depth = TILE_GUI_DEPTH;
        }
        else
        {
            // Water, Submerge and Ice draw one depth step below other tiles, behind anything
            // placed at the tile depth.
            tileSprite.depth = TILE_GUI_DEPTH - 1;
        }

        // The sprite is only reassigned and resized when the name changes, so repeated calls with
        // the same type do not call MakePixelPerfect again.
        if (tileSprite.spriteName != spriteName)
        {
            tileSprite.spriteName = spriteName;
            tileSprite.MakePixelPerfect();
        }
    }

    //タイルのデザインを計算
    //除外リストがある場合はそのタイルのデザインで登場しないように探索
    public int CalculateTileDesignID()
    {
        int id = 0;
        int tryMaxCount = 5;
        // Makes up to five random draws in [0, maxTileDesignID). A draw that matches the ignore
        // list is reset to 0 and drawn again; with no list, the first draw is kept.
        for (int i = 0; i < tryMaxCount; i++)
        {
            bool isEqual = false;

            //ランダム
            id = Random.Range(0, maxTileDesignID);

            if (ignoreTileDesignIDList == null)
            {
                break;
            }
            else
            {
                foreach (int tID in ignoreTileDesignIDList)
                {
                    if (id == tID)
                    {
                        id = 0;
                        isEqual = true;
                    }
                }
            }

            //もし同じじゃなかったら抜ける
            if (isEqual == false)
            {
                break;
            }
        }

        //リストがまだいるっぽかったら
        if (ignoreTileDesignIDList != null)
        {
            //getSpriteに使っているIDが除外リストにある場合
            int eID = ignoreTileDesignIDList.IndexOf(id);
            if (eID >= 0)
            {
                for (int i = 0; i < maxTileDesignID; i++)
                {
                    eID = ignoreTileDesignIDList.IndexOf(i);
                    if (eID < 0)
                    {
                        id = i;
                        break;
                    }
                }
            }
        }

        return id;
    }

    //表示、非表示を切り替える
    public void SetEnabledSprite(bool isEnabled)
    {
        tileSprite.enabled = isEnabled;
    }

    //落下アニメーションを開始
    public void PlayFallAnimation(bool isSkipAnimation = false)
    {

        // Hidden tiles skip the animation and keep their current frame.
        if (!tileSprite.enabled)
        {
            return;
        }

        fallAnimationCoroutine = ExecuteFallAnimation(isSkipAnimation);
        StartCoroutine(fallAnimationCoroutine);
    }

    //落下アニメーションの実行
    private IEnumerator ExecuteFallAnimation(bool isSkipAnimation = false)
    {
        // Frame 0000 is the static tile, so the fall starts at 0001 and runs until the next frame
        // name is missing from the atlas.
        int count = 1;
        bool isPlaying = true;
        while (isPlaying)
        {
            string name = GetTileName(count);

            if (tileSprite.atlas.GetSprite(name) == null)
            {
                isPlaying = false;
                break;
            }
            tileSprite.spriteName = name;
            tileSprite.MakePixelPerfect();

            if (isSkipAnimation == false)
            {
                // Waiting Time.deltaTime gives roughly one frame per rendered frame. With
                // isSkipAnimation, every frame is set in one step and the tile ends on the last
                // one.
                yield return new WaitForSeconds(Time.deltaTime);
            }
            count++;
        }

        // The handle is cleared so SetSpriteWithType does not stop a coroutine that has already
        // finished.
        fallAnimationCoroutine = null;
    }

    //生成アニメーションを開始
    public void PlayCreateAnimation()
    {

        if (!tileSprite.enabled)
        {
            return;
        }

        // Searches downward from frame 30 for the highest frame that exists, so the create
        // animation can play the fall frames in reverse.
        int count = 30;
        bool isPlaying = true;
        while (isPlaying && count >= 0)
        {
            string name = GetTileName(count);

            if (tileSprite.atlas.GetSprite(name) == null)
            {
                count--;
                continue;

            }
            else
            {
                isPlaying = false;
                break;
            }
        }

        StartCoroutine(ExecuteCreateAnimation(count));
    }

    //生成アニメーションの実行
    private IEnumerator ExecuteCreateAnimation(int count)
    {

        bool isPlaying = true;
        while (isPlaying)
        {
            string name = GetTileName(count);

            if (tileSprite.atlas.GetSprite(name) == null)
            {
                isPlaying = false;
                break;
            }
            tileSprite.spriteName = name;
            tileSprite.MakePixelPerfect();
            // Steps one frame down per wait and stops at the first frame name that is missing from
            // the atlas.
            yield return new WaitForSeconds(Time.deltaTime);
            count--;
        }
    }

    private string GetTileName(int count)
    {
        //タイルの名前
        string tileIDString = tileDesignID.ToString("D2");
        string name = null;
        // Ice ignores the design ID and always uses the Ice_Fall00 set; Submerge uses the
        // WaterPanel_Fall set; every other type uses Fall sets. Design 3 at count 12 gives
        // "Fall03_0012".
        if (_type != eType.Submerge)
        {
            if (_type != eType.Ice)
            {
                name = string.Format("Fall{0}_{1}", tileIDString, count.ToString("D4"));
            }
            else
            {
                name = string.Format("Ice_Fall00_{0}", count.ToString("D4"));
            }
        }
        else
        {
            name = string.Format("WaterPanel_Fall{0}_{1}", tileIDString, count.ToString("D4"));
        }
        return name;
    }

    //ループアニメーションを再生
    public void PlayLoopAnimation(SubTypeView subTypeView)
    {
        // The flag is set before the coroutine starts because the loop runs only while it is true.
        isPlayingLoopAnimation = true;

        loopAnimationCoroutine = ExecuteLoopAnimation(subTypeView);
        StartCoroutine(loopAnimationCoroutine);
    }

    //ループアニメーションの実行
    private IEnumerator ExecuteLoopAnimation(SubTypeView subTypeView)
    {
        int count = 1;
        // The design ID is read once, so changing the design during the loop does not affect the
        // frames.
        string tileIDString = tileDesignID.ToString("D2");
        while (isPlayingLoopAnimation)
        {
            string name = null;
            // Only Water tiles or Water-subtype tiles have loop frames. For any other tile the
            // name stays null and the loop ends by clearing the flag. Water frames run
            // "WaterPanel03_01", "_02" and so on, and wrap to "_00" at the first missing frame.
            if (_type == eType.Water || subType == "Water")
            {
                string baseWaterName = "WaterPanel{0}_{1}";
                name = string.Format(baseWaterName, tileIDString, count.ToString("D2"));
                if (tileSprite.atlas.GetSprite(name) == null)
                {
                    count = 0;
                    name = string.Format(baseWaterName, tileIDString, count.ToString("D2"));
                }
            }

            if (string.IsNullOrEmpty(name))
            {
                isPlayingLoopAnimation = false;
                continue;
            }

            tileSprite.spriteName = name;
            tileSprite.MakePixelPerfect();

            if (subTypeView != null)
            {
                // The subtype view is advanced on every tile frame, so the two animations stay in
                // step.
                subTypeView.UpdateSubTypeLoopAnimation();
            }

            // Each loop frame is held for about eight rendered frames.
            yield return new WaitForSeconds(Time.deltaTime * 8f);
            count++;
        }
    }

    //ループアニメーションを止める
    public void StopLoopAnimation()
    {
        if (loopAnimationCoroutine != null)
        {
            StopCoroutine(loopAnimationCoroutine);
        }
        isPlayingLoopAnimation = false;
    }

    //オブジェクト破棄
    void OnDestroy()
    {
        ignoreTileDesignIDList = null;
        tileSprite = null;
        fallAnimationCoroutine = null;
        loopAnimationCoroutine = null;
    }
}
