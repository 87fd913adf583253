/*
 * Connects skill logic to the game state and views. Each public method takes target strings and
 * treats the literal "Player" as the player and any other value as a monster key, or sometimes a
 * trap key. It then either reads damage, drop or type data from the GameState singleton or drives
 * animations, effects, particles, moves and screen filters through GameViewController. Lookups
 * that find nothing usually fall back to a default or do nothing. Methods whose work ends later
 * call ResetCompleteFunction first and OnCompleteFunction when the animation, effect or coroutine
 * finishes. Members marked DoNotToLua stay out of the SLua bindings and are reached only through
 * public wrappers.
 */
using SLua;
using System.Collections;
using UnityEngine;

/// <summary>
/// スキルから使用するにはメモリ増大の可能性があるので、
/// 本スクリプトはLuaにエクスポートしたくないものに限定
/// </summary>
public partial class GameSkillFunctions : MonoBehaviour
{
    //--------------------------------------

    /// <summary>
    /// ダメージダメージ情報(ダメージ量の算出)を取得
    /// 現在は、Playerか、MonsterID限定
    /// </summary>
    /// <param name="target">ダメージ情報を取得するターゲット</param>
    /// <returns>ダメージ量</returns>
    public int GetDamageInfoValue(string target)
    {
        // Stays 0 when the target is not "Player" and no floor monster status is found for it.
        int ret = 0;
        if (target == "Player")
        {
            ret = GameState.GetInstance().GetPlayer().status.damageInfo.value;
        }
        else
        {
            // Any string other than "Player" is treated as a floor monster key; traps and other
            // objects are not looked up here.
            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
            if (status != null)
            {
                ret = status.damageInfo.value;
            }
        }

        return ret;
    }

    /// <summary>
    /// ダメージダメージ情報(属性)を取得
    /// 現在は、Playerか、MonsterID限定
    /// </summary>
    /// <param name="target">ダメージ情報を取得するターゲット</param>
    /// <returns>ダメージ属性</returns>
    public string GetDamageInfoAttribute(string target)
    {
        // None is the fallback for a monster key with no status.
        SkillMasterData.eAttribute ret = SkillMasterData.eAttribute.None;
        if (target == "Player")
        {
            ret = GameState.GetInstance().GetPlayer().status.damageInfo.attribute;
        }
        else
        {
            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
            if (status != null)
            {
                ret = status.damageInfo.attribute;
            }
        }

        // ToString on the enum gives the caller the member name, not its numeric value.
        return ret.ToString();
    }

    /// <summary>
    /// ダメージダメージ情報(エレメント)を取得
    /// 現在は、Playerか、MonsterID限定
    /// </summary>
    /// <param name="target">ダメージ情報を取得するターゲット</param>
    /// <returns>ダメージエレメント</returns>
    public string GetDamageInfoElement(string target)
    {
        // Same lookup as the attribute getter; an unknown monster yields the name of
        // ElementMasterData.eType.None.
        ElementMasterData.eType ret = ElementMasterData.eType.None;
        if (target == "Player")
        {
            ret = GameState.GetInstance().GetPlayer().status.damageInfo.element;
        }
        else
        {
            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
            if (status != null)
            {
                ret = status.damageInfo.element;
            }
        }

        return ret.ToString();
    }

    /// <summary>
    /// ダメージダメージ情報(方向)を取得
    /// 現在は、Playerか、MonsterID限定
    /// </summary>
    /// <param name="target">ダメージ情報を取得するターゲット</param>
    /// <returns>方向(N/Wなどの文字列)</returns>
    public string GetDamageInfoDirection(string target)
    {
        // The literal "None" is the fallback; a found target returns the name of its direction
        // enum instead.
        string ret = "None";
        if (target == "Player")
        {
            ret = GameState.GetInstance().GetPlayer().status.damageInfo.direction.ToString();
        }
        else
        {
            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
            if (status != null)
            {
                ret = status.damageInfo.direction.ToString();
            }
        }

        return ret;
    }

    /// <summary>
    /// ダメージダメージ情報(レンジ)を取得
    /// 現在は、Playerか、MonsterID限定
    /// </summary>
    /// <param name="target">ダメージ情報を取得するターゲット</param>
    /// <returns>どのレンジでヒットしたか</returns>
    public string GetDamageInfoRange(string target)
    {
        // The range is already stored as a string, so a found target returns it unchanged,
        // including null if that is what is stored.
        string ret = "None";
        if (target == "Player")
        {
            ret = GameState.GetInstance().GetPlayer().status.damageInfo.range;
        }
        else
        {
            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
            if (status != null)
            {
                ret = status.damageInfo.range;
            }
        }

        return ret;
    }

    /// <summary>
    /// Idleアニメーション名を取得する
    /// </summary>
    /// <param name="target">ターゲット</param>
    public string GetIdleAnimationName(string target)
    {
        // Null tells the caller that a monster target has no view on the map.
        string ret = null;

        if (target == "Player")
        {
            // The player branch does not consult the player view; it always returns the name of
            // PlayerView.eAnim.Idle.
            ret = PlayerView.eAnim.Idle.ToString();
        }
        else
        {
            MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            if (monsterView != null)
            {
                // Monsters report whatever idle animation their view currently holds.
                ret = monsterView.GetIdleAnimation().ToString();
            }
        }

        return ret;
    }

    /// <summary>
    /// ドラグ済のPitfallをもとに描画されるトラップの位置から割り出し、
    /// 穴は空いているのかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsOpenPitfall()
    {
        // Integer division groups drag columns in blocks of three, and the parity of the block
        // decides the result: columns 0 to 2 give block 0 (false), 3 to 5 give block 1 (true), 6
        // to 8 give block 2 (false).
        return ((GameState.GetInstance().currentPlayerDragColum / 3) % 2 != 0);
    }

    public string GetDropInfoValue(string target)
    {
        // Null when no monster status or drop info is found; "Player" is not special-cased and
        // goes through the monster lookup.
        string ret = null;

        GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
        if (status != null)
        {
            MonsterDropInfo dropInfo = status.dropInfo;
            if (dropInfo != null)
            {
                ret = dropInfo.dropValue;
            }
        }

        return ret;
    }

    /// <summary>
    /// モンスターのサブタイプ取得
    /// </summary>
    /// <param name="target">ターゲット</param>
    public string GetSubType(string target)
    {
        string ret = null;
        // Typed as the shared base status so the player and monster branches can feed one null
        // check and one read.
        GameBaseStatus status = null;
        if (target == "Player")
        {
            status = GameState.GetInstance().GetPlayer().status;
        }
        else
        {
            status = GameState.GetInstance().GetFloorMonsterStatus(target);
        }
        if (status != null)
        {
            ret = status.subType;
        }

        return ret;
    }

    /// <summary>
    /// 指定したターゲットが擬態しているかどうか
    /// </summary>
    /// <param name="target">ターゲット</param>
    public bool IsMimicry(string target)
    {
        bool ret = false;

        // The player is never reported as mimicking.
        if (target != "Player")
        {
            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
            MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            // A monster counts as mimicking when its view's default animation differs from the
            // battle idle animation in its status; both the status and the view must exist.
            if (status != null && monsterView != null && monsterView.GetDefaultAnimation() != status.battleIdleAnim)
            {
                ret = true;
            }
        }

        return ret;
    }

    /// <summary>
    /// Matches by substring, not equality, and returns the first status in array order whose
    /// monsterID contains findID; returns null when the array is null or empty or nothing matches.
    /// </summary>
    public string FindMonsterID(string findID)
    {
        GameEnemyStatus[] statusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
        if (statusArray != null && statusArray.Length > 0)
        {
            foreach (GameEnemyStatus status in statusArray)
            {
                if (status.monsterID.Contains(findID))
                {
                    return status.monsterID;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same substring search as FindMonsterID, but returns the matching monster's floorMonsterID,
    /// which is the key that PlayDefaultAnim and PlayEffectWithMonsterID pass on to the view
    /// lookups.
    /// </summary>
    public string GetFloorMonsterID(string findID)
    {
        GameEnemyStatus[] statusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
        if (statusArray != null && statusArray.Length > 0)
        {
            foreach (GameEnemyStatus status in statusArray)
            {
                if (status.monsterID.Contains(findID))
                {
                    return status.floorMonsterID;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 指定したアニメーション（テンプレートコマンドなどを想定)を再生
    /// </summary>
    /// <param name="target">ターゲット</param>
    /// <param name="animName">アニメーション名</param>
    public void PlaySingleAnim(string target, string animName, string range = null, string directionString = null, bool isForce = false)
    {
        // Direction stays None when no direction string is given; "Random" is not parsed as an
        // enum name but is caught first and turned into the isRandom flag.
        BaseSSCharacterView.eDirection direction = BaseSSCharacterView.eDirection.None;
        bool isRandom = false;
        if (string.IsNullOrEmpty(directionString) == false)
        {
            if (directionString != "Random")
            {
                // Enum.Parse with this overload is case-sensitive and throws for a name that is
                // not a member of eDirection.
                direction = (BaseSSCharacterView.eDirection)System.Enum.Parse(typeof(BaseSSCharacterView.eDirection), directionString);
            }
            else
            {
                isRandom = true;
            }
        }

        if (target == "Player")
        {
            // While the player has the Iron phase change, nothing is played for the player.
            if (GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron))
            {

            }
            else
            {
                // The player path ignores isRandom; only the monster views receive it.
                PlayerView.eAnim anim = (PlayerView.eAnim)System.Enum.Parse(typeof(PlayerView.eAnim), animName);
                GameViewController.GetInstance().GetPlayerView().PlayAnimation(anim, null, false, direction, false, isForce);
            }
        }
        else
        {
            // The animation name is parsed before any target is resolved, so an invalid name
            // throws even when no monster would have been animated.
            MonsterView.eAnim anim = (MonsterView.eAnim)System.Enum.Parse(typeof(MonsterView.eAnim), animName);
            // Monster targets are expanded through range, so one call can animate several
            // monsters; each status's floorUniqueID is the view key, and statuses without a view
            // are skipped.
            GameBaseStatus[] targetAll = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence(range, target);
            foreach (GameBaseStatus status in targetAll)
            {
                if (status != null)
                {
                    MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorUniqueID);
                    if (monsterView != null)
                    {
                        monsterView.PlayAnimation(anim, null, false, direction, false, isForce, isRandom);
                    }
                }
            }
        }
    }

    /// <summary>
    /// アニメーションスピード変更
    /// </summary>
    /// <param name="target">ターゲット</param>
    /// <param name="speed">アニメーションスピード</param>
    public void SetTargetAnimationSpeed(string target, float speed)
    {
        // Fetched as the common base type so the player and monster cases share one call; an
        // unknown monster key leaves it null and nothing changes.
        BaseSSCharacterView view = null;
        if (target == "Player")
        {
            view = GameViewController.GetInstance().GetPlayerView();
        }
        else
        {
            view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
        }

        if (view != null)
        {
            view.SetAnimationSpeed(speed);
        }
    }

    /// <summary>
    /// Counterpart of SetTargetAnimationSpeed with the same target resolution; the view restores
    /// its own speed rather than receiving a value.
    /// </summary>
    public void ResetTargetAnimationSpeed(string target)
    {
        BaseSSCharacterView view = null;
        if (target == "Player")
        {
            view = GameViewController.GetInstance().GetPlayerView();
        }
        else
        {
            view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
        }

        if (view != null)
        {
            view.ResetAnimationSpeed();
        }
    }

    /// <summary>
    /// デフォルトのアニメーションを再生
    /// </summary>
    /// <param name="target">ターゲット</param>
    public void PlayDefaultAnim(string target)
    {
        if (target == "Player")
        {
            // Same Iron phase change guard as PlaySingleAnim: the player's default animation is
            // not replayed while it is active.
            if (GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron))
            {

            }
            else
            {
                GameViewController.GetInstance().GetPlayerView().PlayDefaultAnimation();
            }
        }
        else
        {
            // Unlike PlaySingleAnim, monsters are resolved through CalculateTargetMonster and
            // looked up by floorMonsterID rather than floorUniqueID.
            GameEnemyStatus[] targetAll = CalculateTargetMonster(target);
            if (targetAll != null && targetAll.Length > 0)
            {
                foreach (GameEnemyStatus status in targetAll)
                {
                    if (status != null)
                    {
                        //存在しない（倒されたなど）は、アニメーションの再生は行わない
                        MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
                        if (monsterView != null)
                        {
                            monsterView.PlayDefaultAnimation();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 前のアニメーションを再生
    /// </summary>
    /// <param name="target">ターゲット</param>
    public void PlayPrevAnim(string target)
    {
        // Only the player is handled; any other target does nothing.
        if (target == "Player")
        {
            if (GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron))
            {

            }
            else
            {
                GameViewController.GetInstance().GetPlayerView().PlayPrevAnimation();

            }
        }
    }

    // 一回限りのエフェクトを再生

    /// <summary>
    /// 単体一回限りのエフェクト再生
    /// </summary>
    /// <param name="target">ターゲット指定文字列 0_0_M0 などの形式</param>
    /// <param name="prefName">エフェクトプレファブ名</param>
    /// <param name="animName">エフェクト内アニメーション名</param>
    /// <param name="range">範囲</param>
    /// <param name="layer">どのレイヤーに表示するか</param>
    public void PlaySingleTargetEffect(string target, string prefName, string animName, string range = null, string layer = "Top", string targetTypeString = "All", string caller = null, string reuseFlyEffectTarget = null)
    {
        // Forwards with an added render queue of 0, passing every other argument through
        // unchanged.
        PlaySingleTargetEffectWithAddRenderQ(target, prefName, animName, 0, range, layer, targetTypeString, caller, reuseFlyEffectTarget);
    }

    /// <summary>
    /// 受けたモンスターIDを含むものに対してエフェクト再生
    /// </summary>
    /// <param name="mID">モンスターID</param>
    /// <param name="animName">エフェクト内アニメーション名</param>
    /// <param name="layer">どのレイヤーに表示するか</param>
    public void PlayEffectWithMonsterID(string mID, string prefName, string animName, string layer = "Top", string targetTypeString = "All", string caller = null)
    {
        // Every enemy whose monsterID contains mID gets its own effect, so a short mID can match
        // several monsters.
        GameEnemyStatus[] enemys = GameState.GetInstance().GetCurrentMonsterStatusArray();
        if (enemys != null)
        {
            foreach (GameEnemyStatus enemy in enemys)
            {
                if (enemy != null && enemy.monsterID.Contains(mID))
                {
                    // Range is forced to "Single" so each matched monster gets one effect at its
                    // own floorMonsterID; reuseFlyEffectTarget is left at its default.
                    PlaySingleTargetEffect(enemy.floorMonsterID, prefName, animName, "Single", layer, targetTypeString, caller);
                }
            }
        }
    }

    /// <summary>
    /// 範囲上でのエフェクト再生(基点から近い順に再生）
    /// </summary>
    /// <param name="caller">基点となるキャラクター</param>
    /// <param name="prefName">エフェクトプレファブ名</param>
    /// <param name="animName">エフェクト内アニメーション名</param>
    public void PlayRangeEffect(string caller, string prefName, string animName, string range = null, string layer = "Top", float wait = 0.0f, string effectSEName = null)
    {
        // A null or empty layer becomes "Top", the same value the default parameter gives.
        if (string.IsNullOrEmpty(layer))
        {
            layer = "Top";
        }

        // FindRange resolves the tile indices covered by range around caller; a null result means
        // no coroutine is started.
        Vector2[] indexArray = GameState.GetInstance().FindRange(range, caller);
        if (indexArray != null)
        {
            // The rings run in a coroutine on this component so that a wait can separate them
            // across frames.
            StartCoroutine(ExecuteRangeEffect(caller, prefName, animName, indexArray, layer, wait, effectSEName));
        }
    }

    /// <summary>
    /// DoNotToLua keeps this coroutine out of the SLua bindings; scripts reach it only through
    /// PlayRangeEffect.
    /// </summary>
    [DoNotToLua]
    IEnumerator ExecuteRangeEffect(string caller, string prefName, string animName, Vector2[] indexArray, string layer = "Top", float wait = 0.0f, string effectSEName = null)
    {
        TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
        // The number of rings tried equals the map's first dimension, so tiles farther from the
        // pivot than that count are never played.
        int rowMax = mapData.GetLength(0);

        // Pivot stays at index (0,0) when a monster caller has no status, so rings are then
        // measured from there.
        Vector2 pivot = Vector2.zero;
        if (caller == "Player")
        {
            pivot = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
        }
        else
        {
            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(caller);
            if (status != null)
            {
                pivot = status.GetCurrentIndex();
            }
        }

        // Records whether the sound has played during this call, which limits it when there is no
        // wait.
        bool isSEPlayed = false;
        for (int i = 0; i < rowMax; ++i) //四方に伸びていくので1ループあたり4つ出す
        {
            // Set when at least one tile lies on the current ring; empty rings neither play a
            // sound nor wait, so gaps in the range add no delay.
            bool isPlay = false;
            foreach (Vector2 idx in indexArray)
            {
                //左右（真ん中はArrayにいったん登録されていない)
                if ((pivot.x - i == idx.x && idx.y >= pivot.y - i && idx.y <= pivot.y + i) ||
                    (pivot.x + i == idx.x && idx.y >= pivot.y - i && idx.y <= pivot.y + i) ||
                    (pivot.y - i == idx.y && idx.x >= pivot.x - i && idx.x <= pivot.x + i) ||
                    (pivot.y + i == idx.y && idx.x >= pivot.x - i && idx.x <= pivot.x + i))
                {
                    // Reaching here means idx lies on the border of the square of half-width i
                    // around the pivot: for pivot (2,2) and i = 1, tiles (1,1) to (3,3) except
                    // (2,2) match. A corner tile passes two of the four tests but plays once
                    // because they are joined by ||. The tile position is requested with y first,
                    // then x.
                    Vector2 pos = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)idx.y, (int)idx.x);
                    PlaySingleEffect(prefName, pos, animName, layer);
                    isPlay = true;
                }
            }

            if (isPlay)
            {
                if (string.IsNullOrEmpty(effectSEName) == false)
                {
                    // With no wait every ring is played in the same frame, so the sound is limited
                    // to the first ring that is shown to avoid stacking. With a wait it plays on every
                    // ring that is shown.
                    if (wait > 0.0f || isSEPlayed == false)
                    {
                        DRAudioManager.GetInstance().PlaySE(effectSEName);
                        isSEPlayed = true;
                    }
                }

                if (wait > 0.0f)
                {
                    // The wait follows only rings that played, so the spacing between visible
                    // rings equals wait.
                    yield return new WaitForSeconds(wait);
                }
            }
        }
    }

    /// <summary>
    /// 指定位置にエフェクトを再生
    /// 再生後はエフェクト自体を破棄する
    /// </summary>
    /// <param name="prefName">エフェクトプレファブ名</param>
    /// <param name="animName">エフェクト内アニメーション名</param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void PlayEffect(string prefName, string animName, int x = 0, int y = 0, string direction = null)
    {
        //おおよそ被らないものを入れるように
        EffectParentView effectParent = GameViewController.GetInstance().GetEffectParentView();
        // Starts from the bare prefab name and appends _1, _2 and so on until EffectParentView
        // holds nothing under that key: if "Hit" and "Hit_1" exist, the new key is "Hit_2".
        string key = prefName;
        int count = 0;
        while (effectParent.IsContainsKey(key))
        {
            ++count;
            key = string.Format("{0}_{1}", prefName, count.ToString());
        }

        // The integer x and y become the effect's position, with z fixed at 0.
        effectParent.AddEffect(key, prefName, new Vector3(x, y, 0.0f));
        // No completion callback is given, unlike the flying effect in
        // ExecutePlayMoveToEffectAnimation, which removes its effect by key itself.
        effectParent.PlayEffect(key, animName, true, 1, null, direction);
    }

    /// <summary>
    /// 攻撃アニメーション
    /// </summary>
    /// <param name="caller"></param>
    /// <param name="target"></param>
    /// <param name="name"></param>
    /// <param name="isLoop"></param>
    public void PlayAttackAnimation(string caller, string target, string name, bool isLoop = false)
    {
        // The facing is computed once from caller and target and used by either branch; the target
        // itself is not animated.
        BaseSSCharacterView.eDirection callerDirection = GameState.GetInstance().GetAttackDirection(caller, target);
        if (caller == "Player")
        {
            // Names are parsed against the caller's own enum, so the same name must exist in
            // PlayerView.eAnim or MonsterView.eAnim depending on who attacks.
            PlayerView.eAnim anim = (PlayerView.eAnim)System.Enum.Parse(typeof(PlayerView.eAnim), name);
            GameViewController.GetInstance().GetPlayerView().PlayAnimation(anim, null, false, callerDirection);
        }
        else
        {
            MonsterView.eAnim anim = (MonsterView.eAnim)System.Enum.Parse(typeof(MonsterView.eAnim), name);
            // A monster caller without a view is skipped, but only after its name has been parsed,
            // so a bad name still throws.
            MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);
            if (monsterView != null)
            {
                monsterView.PlayAnimation(anim, null, false, callerDirection);
            }
        }
    }

    /// <summary>
    /// アイテム使用アニメ
    /// </summary>
    /// <param name="caller"></param>
    public void PlayUseItemIconAnimation(string caller)
    {
        if (caller == "Player")
        {
            // Only the player has a temporary item view here; other callers do nothing.
            GameViewController.GetInstance().GetPlayerView().GetTempItemView().PlayUseAnimation(1);
        }
    }

    /// <summary>
    /// マップのの上下左右にシェイクさせる
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="time"></param>
    public void PlayShakeMapAnimation(float x, float y, float time)
    {
        // Offsets and duration go to the map view unchanged.
        GameViewController.GetInstance().GetMapView().PlayShakeMapAnimation(x, y, time);
    }

    /// <summary>
    /// With animation false the trap view is just activated; with animation true it is not
    /// activated here, and the Show trap influence is played for the tile at the trap's stored row
    /// and column instead.
    /// </summary>
    public void ShowTrap(string target, bool animation = false)
    {
        MapItemView mapItem = GameViewController.GetInstance().GetMapView().GetMapTrapView(target);
        if (mapItem != null)
        {
            if (animation)
            {
                MapObjectInfo mapTrapInfo = GameViewController.GetInstance().GetMapView().GetMapTrapInfo(target);
                if (mapTrapInfo != null)
                {
                    TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
                    // mapData is indexed [row, col], the same order in which PlayTrapInfluence
                    // receives them.
                    TileInfo tileInfo = mapData[mapTrapInfo.row, mapTrapInfo.col];
                    GameState.GetInstance().PlayTrapInfluence(SkillMasterData.eAttackTrapInfluence.Show, tileInfo, mapTrapInfo.row, mapTrapInfo.col);
                }
            }
            else
            {
                mapItem.SetActive(true);
            }
        }
    }


    /// <summary>
    /// トラップのアニメーション再生
    /// </summary>
    /// <param name="target"></param>
    /// <param name="name"></param>
    /// <param name="playEndHide"></param>
    public void PlayTrapAnimation(string target, string name, bool playEndHide = false)
    {
        MapItemView mapItem = GameViewController.GetInstance().GetMapView().GetMapTrapView(target);
        if (mapItem != null)
        {
            // Parsed only after the trap view is found, so a bad name for a missing trap does not
            // throw.
            MapItemView.eAnim anim = (MapItemView.eAnim)System.Enum.Parse(typeof(MapItemView.eAnim), name);
            mapItem.PlayAnimation(anim, null, playEndHide);
        }
    }

    /// <summary>
    /// パーティクルを付ける
    /// </summary>
    /// <param name="target">キャラ指定</param>
    /// <param name="name">アニメーション</param>
    public void AddParticle(string target, string name)
    {
        if (target == "Player")
        {
            //プレイヤー
            GameViewController.GetInstance().GetPlayerView().AddParticle(name);
        }
        else
        {
            //モンスター
            MonsterView mView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            // The monster lookup does not end the method: the same string is then also tried as a
            // trap index string, so both kinds of view can receive the particle.
            if (mView != null)
            {
                mView.AddParticle(name);
            }
            //トラップ
            MapItemView trapView = GetMapItemViewFromIndexStr(target);
            if (trapView != null)
            {
                trapView.AddParticle(name);
            }
        }
    }

    /// <summary>
    /// パーティクルを消す
    /// </summary>
    /// <param name="target">キャラ指定</param>
    public void RemoveParticle(string target, float delay = 0.0f)
    {
        if (target == "Player")
        {
            // The player removes with a second delay of 0, while monsters and traps pass three
            // quarters of delay: delay 2.0 gives 1.5.
            GameViewController.GetInstance().GetPlayerView().RemoveParticle(delay, 0.0f);
        }
        else
        {
            MonsterView mView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            if (mView != null)
            {
                mView.RemoveParticle(delay, delay * 0.75f);
            }
            MapItemView trapView = GetMapItemViewFromIndexStr(target);
            if (trapView != null)
            {
                trapView.RemoveParticle(delay, delay * 0.75f);
            }
        }
    }

    /// <summary>
    /// 指定したキャラクター位置の指定したターゲット地点まで移動させる
    /// </summary>
    /// <param name="caller"></param>
    /// <param name="target"></param>
    /// <param name="type"></param>
    /// <param name="time"></param>
    public void PlayMoveToAnimation(string caller, string target, string type, float time)
    {
        // The string must be an exact iTween.EaseType member name, such as linear or easeInCubic,
        // or Enum.Parse throws before anything moves.
        iTween.EaseType easeType = (iTween.EaseType)System.Enum.Parse(typeof(iTween.EaseType), type);

        // Stays at (0,0) when the target monster has no view, so the caller would then move toward
        // the origin.
        Vector2 targetPosition = Vector2.zero;
        if (target == "Player")
        {
            targetPosition = GameViewController.GetInstance().GetPlayerView().GetPosition();
        }
        else
        {
            MonsterView mView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            if (mView != null)
            {
                targetPosition = mView.GetPosition();
            }
        }

        if (caller == "Player")
        {
            // The move uses view positions, not tile indices, and no status is updated here.
            GameViewController.GetInstance().GetPlayerView().MoveTo(targetPosition, null, easeType, time, false);
        }
        else
        {
            MonsterView callerView = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);
            if (callerView != null)
            {
                callerView.MoveTo(targetPosition, null, easeType, time, false);
            }
        }
    }
    /// <summary>
    ///  指定したキャラクター位置の指定した地点まで移動させる
    /// </summary>
    /// <param name="target"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="time"></param>
    /// <param name="type"></param>
    public void PlayMoveToCurrentPositionAnimation(string target, float x, float y, float time, string type = "linear")
    {
        // Null or empty falls back to linear, the same as the default parameter.
        if (string.IsNullOrEmpty(type))
        {
            type = "linear";
        }
        BaseSSCharacterView view = null;
        if (target == "Player")
        {
            view = GameViewController.GetInstance().GetPlayerView();
        }
        else
        {
            view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
        }

        if (view != null)
        {
            iTween.EaseType easeType = (iTween.EaseType)System.Enum.Parse(typeof(iTween.EaseType), type);
            // The current position is captured before the view is teleported to (x, y) and then
            // tweened back to it, so (x, y) is a start point from which the character slides into
            // place: a view at (0, 0) called with x = 100, y = 0 starts at (100, 0) and ends at
            // (0, 0).
            Vector2 targetPosition = view.GetPosition();

            view.SetPosition(new Vector2(x, y));
            view.MoveTo(targetPosition, null, easeType, time, false, false, true);
        }
    }

    public void CreatePrefabObject(string path, float time, string target = null, string direction = null, bool useUICamera = false, string range = null, bool ignoreObstacle = false)
    {
        // Null fills the argument slot between useUICamera and range; all other arguments reach
        // GameState unchanged.
        GameState.GetInstance().CreatePrefabObject(path, time, target, direction, useUICamera, null, range, ignoreObstacle);
    }

    /// <summary>
    /// デフォルトのアニメーションから指定の地点まで一回エフェクトを再生
    /// </summary>
    /// <param name="caller"></param>
    /// <param name="target"></param>
    /// <param name="prefName"></param>
    /// <param name="animName"></param>
    /// <param name="time"></param>
    /// <param name="delay"></param>
    public void PlayMoveToEffectAnimation(string caller, string target, string prefName, string animName, float time = 0.0f, float delay = 0.0f,
        float darknessCircleRange = 0.0f, float removeDelayCircleTime = 0.0f, string easeType = "easeInCubic", int addRenderQueue = 0, bool isNotRotation = false)
    {
        // This entry fixes callback to null, hitDelayTime to 0 and ignoreDistance to false, so
        // completion goes through OnCompleteFunction, no hit action runs and time is always scaled
        // by distance.
        ExecutePlayMoveToEffectAnimation(caller, target, prefName, animName, time, delay, darknessCircleRange, removeDelayCircleTime, easeType, null, 0.0f, false, addRenderQueue, isNotRotation);
    }

    /// <summary>
    /// Kept out of the SLua bindings; Lua reaches it only through PlayMoveToEffectAnimation.
    /// </summary>
    [DoNotToLua]
    void ExecutePlayMoveToEffectAnimation(string caller, string target, string prefName, string animName, float time = 0.0f, float delay = 0.0f, 
        float darknessCircleRange = 0.0f, float removeDelayCircleTime = 0.0f, string easeType = "easeInCubic", System.Action callback = null, float hitDelayTime = 0.0f, bool ignoreDistance = false, int addRenderQueue = 0, bool isNotRotation = false)
    {
        if (string.IsNullOrEmpty(easeType))
        {
            easeType = "easeInCubic";
        }

        Vector2 callerPosition = Vector2.zero;
        Vector2 targetPosition = Vector2.zero;
        string attachParts = null;
        Transform callerTransform = null;

        // A caller of the form "SubParts=<caller>|<part>" makes the effect start from a named
        // child part: "SubParts=Player|Hand" yields caller "Player" and attachParts "Hand". After
        // the prefix is removed, the split must leave two non-empty pieces or work[1] throws.
        string SubPartsStr = "SubParts=";
        if (caller.StartsWith(SubPartsStr))
        {
            string fixData = caller.Replace(SubPartsStr, string.Empty);
            string[] work = fixData.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
            caller = work[0];
            attachParts = work[1];
        }
        if (caller == "Player")
        {
            callerPosition = GameViewController.GetInstance().GetPlayerView().GetPosition();
            callerTransform = GameViewController.GetInstance().GetPlayerView().transform;
        }
        else
        {
            // Without a caller view, the start stays (0,0) and callerTransform stays null, which
            // also skips the part attachment below.
            MonsterView callerView = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);
            if (callerView != null)
            {
                callerPosition = callerView.GetPosition();
                callerTransform = callerView.transform;
            }
        }

        if (string.IsNullOrEmpty(target))
        {
            // With no target the effect flies to a random point on the edge of a square centred at
            // the origin; dimension 1 of the map is used with integer division, so 7 gives (7+1)/2
            // = 4 tile widths and 6 gives 3.
            int rowMax = GameState.GetInstance().GetCurrentMapData().GetLength(1);
            Vector2 tileSize = MapView.GetTileSize();
            float range = tileSize.x;
            range = ((rowMax + 1) / 2) * range;

            // Random.Range with int bounds excludes the maximum, so flag and each sign pick are 0
            // or 1: flag 0 fixes x at plus or minus range with y random in between, and flag 1
            // swaps the axes.
            int flag = UnityEngine.Random.Range(0, 2);
            if (flag == 0)
            {
                targetPosition.x = range;
                targetPosition.x = targetPosition.x * (UnityEngine.Random.Range(0, 2) != 0 ? -1 : 1);
                targetPosition.y = UnityEngine.Random.Range(-range, range);
            }
            else
            {
                targetPosition.y = range;
                targetPosition.y = targetPosition.y * (UnityEngine.Random.Range(0, 2) != 0 ? -1 : 1);
                targetPosition.x = UnityEngine.Random.Range(-range, range);
            }

        }
        else if (target == "Player")
        {
            targetPosition = GameViewController.GetInstance().GetPlayerView().GetPosition();
        }
        else
        {
            MonsterView mView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            if (mView != null)
            {
                targetPosition = mView.GetPosition();
            }
        }

        // The key is caller plus prefab name with no counter, unlike PlayEffect, and the same key
        // later finds and removes this effect.
        string key = string.Format("{0}_{1}", caller, prefName);
        EffectParentView effectView = GameViewController.GetInstance().GetEffectParentView();
        effectView.AddEffect(key, prefName, new Vector3(callerPosition.x, callerPosition.y, 0.0f));

        if (string.IsNullOrEmpty(attachParts) == false && callerTransform != null)
        {
            // To locate the part, the effect's holder is parented to it, zeroed to its local
            // origin and returned to its old parent; SetParent keeps world position by default, so
            // the holder stays at the part. That world point is converted into the caller's local
            // space and added to the start.
            EffectView attackEffect = effectView.GetEffectView(key);
            Transform attachPartsTransform = GameState.GetInstance().GetChildPartsTransformByName(callerTransform, attachParts);
            var parent = attackEffect.transform.parent.parent; //EffectViewの親はscale1.0が入ってるEffectのGameObject, また親はEffectParentView
            attackEffect.transform.parent.SetParent(attachPartsTransform);
            attackEffect.transform.parent.localPosition = Vector3.zero;
            attackEffect.transform.parent.SetParent(parent);
            Vector3 offset = callerTransform.InverseTransformPoint(attackEffect.transform.parent.position);
            callerPosition += new Vector2(offset.x, offset.y);
        }

        if (ignoreDistance == false)
        {
            // time is treated as seconds per tile width: time 0.1 over a flight of three tile
            // widths takes 0.3 seconds.
            time = time * ((targetPosition - callerPosition).magnitude / MapView.GetTileSize().x);
        }

        if (darknessCircleRange > 0.0f)
        {
            //暗闇状態でなければ
            if (GameState.GetInstance().isDarknessFloor == false)
            {
                // A zero range is passed on to PlayEffect whenever the floor is not dark, whatever
                // the caller asked for.
                darknessCircleRange = 0.0f;
            }

        }

        if (callback == null)
        {
            // Only the default completion path is reset; a supplied callback handles its own
            // completion.
            ResetCompleteFunction();
        }
        // On completion the effect is removed by key before OnCompleteFunction or the supplied
        // callback runs; the rotation flag is passed as the inverse of isNotRotation.
        effectView.PlayEffect(key, animName, false, 0, () =>
        {
            effectView.RemoveEffect(key);
            if (callback == null)
            {
                OnCompleteFunction();
            }
            else
            {
                callback();
            }
        }, null, null, EffectParentView.eMode.Top, callerPosition, targetPosition, time, delay, false, !isNotRotation, darknessCircleRange, removeDelayCircleTime, easeType,
        hitDelayTime, new System.Action(delegate
        {
            // Acts only when hitDelayTime is positive: it waits 90 percent of the already
            // distance-scaled time, e.g. 0.45 seconds for 0.5, then plays the barrier break sound
            // and the Barrier effect on target.
            if (hitDelayTime > 0)
            {
                QUABERENActionDelay.Action(time * 0.9f).Play(
                () =>
                {
                    DRAudioManager.GetInstance().PlaySE("dungeon_barrier_break");
                    PlaySingleTargetEffect(target, "Effect_19", "Barrier");
                });
            }}), addRenderQueue);
    }

    /// <summary>
    /// 暗闇時の灯り有効無効
    /// </summary>
    /// <param name="active"></param>
    public void SetActiveDarknessCircle(bool active)
    {
        GamePlayer player = GameState.GetInstance().GetPlayer();
        DungeonsMasterData dungeonData = PlayerParamsManager.GetInstance().getDungeonMaster();
        // Returns early unless the dungeon master marks the player's current floor as dark and the
        // darkness count is not zero, so the light is never toggled on normal floors.
        if (dungeonData.IsDarkness(player.GetCurrentFloor(), player.floorType, player.specialFloorID) == false
            || GameState.GetInstance().IsDarknessCountZero())
        {
            return;
        }
        DarknessFloorView darknessFloor = GameViewController.GetInstance().GetDarknessFloorView();

        //暗闇状態でなければ灯りは処理しない
        if (darknessFloor != null)
        {
            darknessFloor.SetActiveDarknessCircle(active);
            if (active)
            {
                // Turning the light on also redraws the circle and asks GameState to update it
                // with a 0.2 argument; turning it off only deactivates it.
                darknessFloor.RedrawDarknessCircle();
                GameState.GetInstance().UpdateDarknessCircle(null, 0.2f);
            }
        }

    }

    /// <summary>
    /// アイドルアニメーションを変更する
    /// </summary>
    /// <param name="target"></param>
    /// <param name="animName"></param>
    public void SetIdleAnimation(string target, string animName)
    {
        // The player's name becomes its default animation directly; for a monster the name is
        // parsed only once its view is found, stored as its idle animation, and then
        // ResetDefaultAnimation is called.
        if (target == "Player")
        {
            PlayerView.eAnim anim = (PlayerView.eAnim)System.Enum.Parse(typeof(PlayerView.eAnim), animName);
            GameViewController.GetInstance().GetPlayerView().SetDefaultAnimation(anim);
        }
        else
        {
            MonsterView mView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            if (mView != null)
            {
                MonsterView.eAnim anim = (MonsterView.eAnim)System.Enum.Parse(typeof(MonsterView.eAnim), animName);
                mView.SetIdleAnimation(anim);
                mView.ResetDefaultAnimation();
            }
        }
    }


    /// <summary>
    /// ローリングアニメーションを再生する
    /// </summary>
    public void PlayRollAnimation(string caller, string target, int count, float time, float radius)
    {
        // The caller is placed on the target's position, rolls there, and is put back at its
        // original position in the completion callback, which then calls OnCompleteFunction.
        PlayerView player = GameViewController.GetInstance().GetPlayerView();
        Vector2 callerPosition = Vector2.zero;
        Vector2 targetPosition = Vector2.zero;

        // Target position stays (0,0) when a monster target has no view.
        if (target == "Player")
        {
            targetPosition = player.GetPosition();
        }
        else
        {
            MonsterView mView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            if (mView != null)
            {
                targetPosition = mView.GetPosition();
            }
        }

        if (caller == "Player")
        {
            callerPosition = player.GetPosition();
            ResetCompleteFunction();
            player.SetPosition(targetPosition);
            player.PlayRollAnimation(count, time, radius, () => {

                player.SetPosition(callerPosition);
                OnCompleteFunction();
            });
        }
        else
        {
            // If the monster caller has no view, neither ResetCompleteFunction nor
            // OnCompleteFunction is called.
            MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);
            if (view != null)
            {
                callerPosition = view.GetPosition();
                ResetCompleteFunction();
                view.SetPosition(targetPosition);
                view.PlayRollAnimation(count, time, radius, () => {

                    view.SetPosition(callerPosition);
                    OnCompleteFunction();
                });
            }
        }
    }

    /// <summary>
    /// Darknessのイテレータで出したGameObjectをさらに別の影（円みたいなもの）として
    /// はっつけるものを作成する
    /// </summary>
    /// <param name="target"></param>
    /// <param name="prefName"></param>
    /// <param name="isPlayStartAnim"></param>
    /// <param name="animPositionX"></param>
    /// <param name="animPositionY"></param>
    /// <param name="animScale"></param>
    /// <param name="animTime"></param>
    public void CreateDarknessOverlayObject(string target, string prefName
        , bool isPlayStartAnim = false, float animPositionX = 0.0f, float animPositionY = 0.0f, float animScale = 0.0f, float animTime = 0.0f)
    {
        // The player and monster views share a base class, so one call creates the overlay;
        // animScale fills x and y with z kept at 1, so 0.5 gives (0.5, 0.5, 1).
        BaseSSCharacterView fromView = null;
        if (target == "Player")
        {
            fromView = GameViewController.GetInstance().GetPlayerView();
        }
        else
        {
            fromView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
        }

        if (fromView != null)
        {
            fromView.CreateDarknessOverlayObject(prefName, isPlayStartAnim, new Vector3(animPositionX, animPositionY, 0.0f),
                                                        new Vector3(animScale, animScale, 1.0f), animTime);
        }
    }

    /// <summary>
    /// Darknessのイテレータで出したGameObjectをさらに別の影（円みたいなもの）で削除
    /// </summary>
    /// <param name="target"></param>
    /// <param name="isPlayStartAnim"></param>
    /// <param name="animPositionX"></param>
    /// <param name="animPositionY"></param>
    /// <param name="animScale"></param>
    /// <param name="animTime"></param>
    public void RemoveDarknessOverlayObject(string target
        , bool isPlayStartAnim = false, float animPositionX = 0.0f, float animPositionY = 0.0f, float animScale = 0.0f, float animTime = 0.0f)
    {
        // Same target resolution and vector packing as CreateDarknessOverlayObject; nothing
        // happens when the monster view is missing.
        BaseSSCharacterView fromView = null;
        if (target == "Player")
        {
            fromView = GameViewController.GetInstance().GetPlayerView();
        }
        else
        {
            fromView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
        }

        if (fromView != null)
        {
            fromView.RemoveDarknessOverlayObject(isPlayStartAnim, new Vector3(animPositionX, animPositionY, 0.0f),
                                                        new Vector3(animScale, animScale, 1.0f), animTime);
        }
    }

    /// <summary>
    /// Monsters take precedence: when a monster view exists the trap lookup is skipped, and a trap
    /// view is toggled as a whole object rather than just its sprite.
    /// </summary>
    public void SetActiveSprite(string target, bool active)
    {
        if (target == "Player")
        {
            GameViewController.GetInstance().GetPlayerView().SetActiveSprite(active);
        }
        else
        {
            MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            if (monsterView != null)
            {
                monsterView.SetActiveSprite(active);
                return;
            }

            MapItemView trapView = GameViewController.GetInstance().GetMapView().GetMapTrapView(target);
            if (trapView != null)
            {
                trapView.SetActive(active);
                return;
            }
        }
    }

    /// <summary>
    /// ワープエフェクトをロードさせておく
    /// </summary>
    public void LoadWarpEffect()
    {
        GameState.GetInstance().LoadWarpEffect();
    }

    /// <summary>
    /// シネスコ演出
    /// </summary>
    /// <param name="top"></param>
    /// <param name="bottom"></param>
    /// <param name="animationTime"></param>
    /// <param name="waitTime"></param>
    public void PlayCuttingScreenAnimation(float top, float bottom, float animationTime, float waitTime)
    {
        // Null fills the first argument; the bar sizes and times are forwarded unchanged.
        GameState.GetInstance().PlayCuttingScreenAnimation(null, top, bottom, animationTime, waitTime);
    }

    /// <summary>
    /// シネスコ演出のエフェクトをロードさせておく
    /// </summary>
    public void LoadCuttingScreenEffect()
    {
        GameState.GetInstance().LoadCuttingScreenEffect();
    }

    /// <summary>
    /// オーバーレイの色変更アニメーション
    /// </summary>
    /// <param name="r"></param>
    /// <param name="g"></param>
    /// <param name="b"></param>
    /// <param name="animationTime"></param>
    /// <param name="waitTime"></param>
    public void PlayOverlayAnimation(float r, float g, float b, float animationTime, float waitTime)
    {
        GameState.GetInstance().PlayOverlayAnimation(r, g, b, animationTime, waitTime);
    }

    public void PlayTransformAnimation(string target)
    {
        // Resets completion first, then makes sure OnCompleteFunction is reached: directly for the
        // player or a missing monster view, otherwise handed to the view to call when the
        // transform animation ends.
        ResetCompleteFunction();

        if (target != "Player")
        {
            MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            if (monsterView != null)
            {
                monsterView.PlayTransformAnimation(OnCompleteFunction);
            }
            else
            {
                OnCompleteFunction();
            }
        }
        else
        {
            OnCompleteFunction();
        }
    }

    public void SetActiveMonsterUI(string target, bool isActive)
    {
        if (target != "Player")
        {
            MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            if (monsterView != null)
            {
                // Only a monster's HP info is toggled; the player is ignored.
                monsterView.SetActiveHPInfo(isActive);
            }
        }
    }

    /// <summary>
    /// サイケエフェクト開始
    /// </summary>
    /// <param name="animationTime"></param>
    public void PlayStartTrickTripEffect(float animationTime, float startFadeInTime)
    {
        ResetCompleteFunction();
        // Setup must happen before the coroutine starts: the overlay begins black at alpha 0, and
        // the TrickTripEffect added to the main camera is the one the coroutine fetches with
        // GetComponent.
        GameViewController.GetInstance().GetGameUIView().AddOverlay(null, 50);
        GameViewController.GetInstance().GetGameUIView().SetOverlayColor(Color.black, 0.0f);
        GameViewController.GetInstance().GetGameMainCameraObject().AddComponent<TrickTripEffect>();
        StartCoroutine(ExecutePlayStartTrickTripEffect(OnCompleteFunction, animationTime, startFadeInTime));
    }

    [DoNotToLua]
    IEnumerator ExecutePlayStartTrickTripEffect(System.Action callback, float animationTime, float startFadeInTime)
    {
        TrickTripEffect effect = GameViewController.GetInstance().GetGameMainCameraObject().GetComponent<TrickTripEffect>();

        float time = 0.0f;
        // Ten full turns over the animation, while the radius grows from 0.1 to animationRadius.
        const float animationAngle = 360 * 10;
        const float animationRadius = 0.7f;

        while (time < animationTime)
        {
            // Each step waits about one frame before drawing, and time advances by that frame's
            // deltaTime afterwards.
            yield return new WaitForSeconds(Time.deltaTime);

            // With animationTime 2 and time 1.5 the progress is 0.75, giving angle 2700 and radius
            // 0.1 + 0.6 * 0.75 = 0.55.
            float angle = Mathf.Lerp(0.0f, animationAngle, time / animationTime);
            float radius = Mathf.Lerp(0.1f, animationRadius, time / animationTime);

            float alpha = 0.0f;
            // Black fades in only after startFadeInTime: with animationTime 2 and startFadeInTime
            // 1, time 1.5 gives alpha 0.5. If startFadeInTime is not below animationTime, alpha
            // stays 0 inside the loop.
            if (time >= startFadeInTime)
            {
                alpha = Mathf.Lerp(0.0f, 1.0f, (time - startFadeInTime) / (animationTime - startFadeInTime));
            }

            effect.SetAngle(angle);
            effect.SetRadius(radius);
            GameViewController.GetInstance().GetGameUIView().SetOverlayColor(Color.black, alpha);

            // Clamping to animationTime ends the loop exactly at the end time; an animationTime of
            // zero or less skips the loop entirely.
            time = Mathf.Min(time + Time.deltaTime, animationTime);
        }

        // The final values are set here because the last loop step draws with a time just short of
        // animationTime.
        effect.SetAngle(animationAngle);
        effect.SetRadius(animationRadius);
        GameViewController.GetInstance().GetGameUIView().SetOverlayColor(Color.black, 1.0f);

        // The start method passes OnCompleteFunction, so completion is signalled only once the
        // screen is fully black.
        if (callback != null)
        {
            callback();
        }
    }


    /// <summary>
    /// サイケエフェクト終了
    /// </summary>
    /// <param name="animationTime"></param>
    public void PlayFinishTrickTripEffect(float animationTime, float fadeOutTime)
    {
        // Mirrors the start method: completion is reset here and OnCompleteFunction is handed to
        // the finishing coroutine.
        ResetCompleteFunction();
        StartCoroutine(ExecutePlayFinishTrickTripEffect(OnCompleteFunction, animationTime, fadeOutTime));
    }
}
