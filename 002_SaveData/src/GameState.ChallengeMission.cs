/*
 * Tracks whether the current challenge mission is still in progress, failed or succeeded, and also
 * tests whether an integer line segment touches a rectangle. SetAddChallengeMisson loads the
 * mission data and resets the result to ChallengeIn. The event handlers can only move it to
 * Failure. UpdateChallengeMissionResult then promotes a result still at ChallengeIn to Success
 * once the target floor is reached.
 */
using UnityEngine;

public partial class GameState : StateMachine
{
    //陣地変更フェーズが追加された時のチャレンジミッションの成否
    private void UpdateChallengeMissionResultWhenAddPhaseChange(string phaseChangeName)
    {
        // Each handler ignores missions of other types, so one mission only reacts to its own kind
        // of event.
        if (_currentChallengeMissionData.type != ChallengeMissionMasterData.eType.AvoidPhaseChanges)
        {
            return;
        }

        //失敗条件検索
        if (_currentChallengeMissionData.IsContainsParam("All", false) || _currentChallengeMissionData.IsContainsParam(phaseChangeName, false))
        {
            // A parameter of "All" fails the mission on any phase change; otherwise only a listed
            // phase name fails it.
            challengeMissionResult = eChallengeMissionResult.Failure;
        }
    }
    //ゴールド変更時のチャレンジミッションの成否
    public void UpdateChallengeMissionResultWhenUpdateGold(int prev, int next)
    {
        if (_currentChallengeMissionData.type != ChallengeMissionMasterData.eType.KeepGold)
        {
            return;
        }

        //失敗条件検索
        if (prev > next && next <= 0)
        {   //	0以下になったら失敗
            // Failure needs a drop that ends at zero or below: prev 10 and next 0 fails, while
            // prev 0 and next 0 does not, because prev > next is false.
            challengeMissionResult = eChallengeMissionResult.Failure;
        }
    }
    //成否確認  ここで判定
    public void UpdateChallengeMissionResult()
    {
        if (_currentChallengeMissionData.type == ChallengeMissionMasterData.eType.BeatMonsters ||
            _currentChallengeMissionData.type == ChallengeMissionMasterData.eType.RescueMonster)
        {
            if (currentMonsterStatusArray != null && currentMonsterStatusArray.Length > 0)
            {
                if (_currentChallengeMissionData.IsContainsParam("All", false))
                {
                    // Under "All", any remaining monster that is not an obstacle counts; the first
                    // match is enough, hence the break.
                    foreach (GameEnemyStatus lGameEnemyStatus in currentMonsterStatusArray)
                    {   //対象のモンスターが存在したら失敗
                        if (lGameEnemyStatus.isObstacle == false)
                        {
                            challengeMissionResult = eChallengeMissionResult.Failure;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (GameEnemyStatus lGameEnemyStatus in currentMonsterStatusArray)
                    {   //対象のモンスターが存在したら失敗
                        if (_currentChallengeMissionData.IsContainsParam(lGameEnemyStatus.monsterID, false))
                        {
                            challengeMissionResult = eChallengeMissionResult.Failure;
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            UpdateChallengeMissionResultWhenChangeChargePlayerState(true);
        }


        if (challengeMissionResult == eChallengeMissionResult.ChallengeIn)
        {
            // Success is checked after the failure tests, so a mission already marked Failure on
            // this call stays failed.
            if (player.GetCurrentFloor() >= GetCurrentFloorMax())
            {   //	現在フロアが目標フロア以上なら成功
                challengeMissionResult = eChallengeMissionResult.Success;
            }
        }
    }


    public void SetAddChallengeMisson(string challengeMissionID)
    {
        _currentChallengeMissionData = ChallengeMissionMasterManager.GetInstance().GetMasterData(challengeMissionID);
        // Resetting here lets a newly added mission start from ChallengeIn, whatever the previous
        // mission's result was.
        _challengeMissionResult = eChallengeMissionResult.ChallengeIn;

        _addChallengeMissionID = challengeMissionID;
    }


    private bool IsCrossDiagonal( int x, int y, int x1, int y1, int x2, int y2 )
    {
        // Cramer's rule solves (x,y) = v1·(x1,y1) + v2·(x2,y2). A zero determinant means the two
        // diagonal vectors are parallel, and the test gives false.
        float a = ( x1 * y2 ) - ( x2 * y1 );
        if( a == 0 ) { return false; }

        float v1 = ( x * y2 - x2 * y ) / a;
        float v2 = ( x * y1 - x1 * y ) / -a;

        // With v1 and v2 both at least 0 and their sum at least 1, the segment reaches the
        // diagonal's line inside the cone the diagonal spans. For direction (4,0) with ends (2,-1)
        // and (2,1), a=4 and v1=v2=1, so it crosses.
        if( v1 < 0 || 0 > v2 ) { return false; }
        if( 1 > ( v1 + v2 ) ) { return false; }

        return true;
    }

    private bool IsOverlappedPointToRect( int px, int py, int x, int y, int w, int h )
    {
        if( px < x ) { return false; }
        if( py < y ) { return false; }

        // The rectangle is half-open: with x=0 and w=4, px=4 lies outside.
        if( px >= x + w ) { return false; }
        if( py >= y + h ) { return false; }

        return true;
    }

    //	重なっているか
    public bool IsOverlappedLineSegmentToRect( int x1, int y1, int x2, int y2, int x, int y, int w, int h )
    {
        if( IsOverlappedPointToRect( x1, y1, x, y, w, h ) == true )
        {
            return true;
        }
        if( IsOverlappedPointToRect( x2, y2, x, y, w, h ) == true )
        {
            return true;
        }


        // All coordinates are made relative to the segment start (x1,y1). This call tests the
        // diagonal from the bottom-left to the top-right corner; the next call tests the other
        // diagonal.
        if( IsCrossDiagonal( ( x2 - x1 ), ( y2 - y1 ), ( x - x1 ), ( ( y + h ) - y1 ), ( ( x + w ) - x1 ), ( y - y1 ) ) == true )
        {
            return true;
        }
        if( IsCrossDiagonal( ( x2 - x1 ), ( y2 - y1 ), ( x - x1 ), ( y - y1 ), ( ( x + w ) - x1 ), ( ( y + h )- y1 ) ) == true )
        {
            return true;
        }

        return false;
    }
}
