/*
 * Tracks a skill's cooldown on a floor in turns and saves it as text. The constructor sets the
 * first countdown, UpdateTurn moves it on one turn, and Serialize writes one pipe-separated entry.
 * DeserializeList reads back a string of such entries joined by '*'.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// フロア中のスキル使用情報
/// </summary>
public class FloorSkillInfo
{
    public string skillName{ get; private set; }    // スキル名
    public bool canExecSkill{ get; private set; }   // 実行可能か

    // フロア開始時のインターバル
    private int m_InitialStepTurn;

    // フロア開始時以降のインターバル
    private int m_NextStepTurn;

    // 使用までの残りターン数
    private int m_RestTurn;

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="_skillName">スキル名</param>
    /// <param name="initialStepTurn">フロア開始時のインターバル</param>
    /// <param name="nextStepTurn">フロア開始時以降のインターバル</param>
    /// <param name="restTurn">残りターン数</param>
    /// <param name="_canExecSkill>使用可能か</param>
    public FloorSkillInfo( string _skillName , int initialStepTurn , int nextStepTurn , int restTurn = -1, bool _canExecSkill = false  )
    {
        this.skillName = _skillName;
        this.m_InitialStepTurn = initialStepTurn;
        this.m_NextStepTurn = nextStepTurn;
        // A negative restTurn, such as the default -1, marks a new entry whose countdown starts at
        // initialStepTurn; a saved value of zero or more is restored as it is.
        this.m_RestTurn = restTurn < 0 ? initialStepTurn : restTurn;
        this.canExecSkill = _canExecSkill;
    }

    /// <summary>
    /// ターン経過毎に更新
    /// </summary>
    public void UpdateTurn()
    {
        // The flag is cleared every turn, so it is true only on the one turn the countdown wraps.
        canExecSkill = false;
        m_RestTurn --;
        // With initialStepTurn 2 and nextStepTurn 3 the countdown goes 1, 0 and then -1, so the
        // third call resets it to 3 and sets the flag; after that the flag comes up every fourth
        // turn.
        if( m_RestTurn < 0 )
        {
            m_RestTurn = m_NextStepTurn;
            canExecSkill = true;
        }
    }

    /// <summary>
    /// シリアライズ
    /// </summary>
    public string Serialize()
    {
        // The bool is written as "True" or "False", which bool.Parse reads back; a skill name
        // containing '|' or '*' would break the split.
        return string.Format( "{0}|{1}|{2}|{3}|{4}" , skillName , m_InitialStepTurn , m_NextStepTurn , m_RestTurn , canExecSkill );
    }

    /// <summary>
    /// リスト化
    /// </summary>
    public static List<FloorSkillInfo> DeserializeList( string str )
    {
        List<FloorSkillInfo> list = new List<FloorSkillInfo>();
        string[] c = new string[] { "|" };
        string[] strs = str.Split( '*' );
        if( strs != null )
        {
            foreach( var s in strs )
            {
                // Empty fields are removed, and any entry with fewer than five fields is skipped,
                // including the empty piece left by a trailing '*'.
                string[] subStrs = s.Split( c , StringSplitOptions.RemoveEmptyEntries );
                int numData = 5;
                if( subStrs != null &&
                    subStrs.Length >= numData )
                {
                    // Fields beyond the fifth are ignored; a field that is not a number or a bool
                    // makes Parse throw, and the whole list is lost.
                    var fd = new FloorSkillInfo(
                        subStrs[0] ,
                        int.Parse( subStrs[1] ),
                        int.Parse( subStrs[2] ),
                        int.Parse( subStrs[3] ),
                        bool.Parse( subStrs[4] )
                    );
                    list.Add( fd );
                }
            }
        }
        return list;
    }
}
