/*
 * Shows a countdown to a finish time and switches to a finished state once that time passes.
 * SetRestTime turns a count of seconds into an absolute finish time on the local clock and starts
 * a coroutine. The coroutine redraws the digits and blinks the colon about once per second. When
 * the loop ends, the countdown roots are hidden and the finish root is shown, and Show restores
 * the counting state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DungeonDetailTimeLimitView : MonoBehaviour
{
    [SerializeField]
    private GameObject  m_RestTimeRoot;
    [SerializeField]
    private GameObject  m_TimeLimitRoot;
    [SerializeField]
    private GameObject  m_FinishRoot;
    
    [SerializeField]
    private UILabel     m_RestTimeLabel1;
    [SerializeField]
    private UILabel     m_RestTimeLabel2;
    [SerializeField]
    private UILabel     m_RestTimeLabel_Colon;
    [SerializeField]
    private UILabel     m_RestTimeLabel3;
    [SerializeField]
    private UILabel     m_RestTimeLabel4;

    // 終了日時
    private DateTime    m_FinishDateTime = new DateTime();


    //  表示
    public void Show()
    {
        this.m_RestTimeRoot.SetActive( true );
        this.m_TimeLimitRoot.SetActive( true );
        this.m_FinishRoot.SetActive( false );
    }

    // 残り時間を設定する
    public void SetRestTime( long restTimeSec )
    {
        this.m_FinishDateTime = DateTime.Now;
        this.m_FinishDateTime = this.m_FinishDateTime.AddSeconds( restTimeSec );

        base.StartCoroutine( this.RestTimeUpdate() );
    }

    // 残り時間を更新
    private IEnumerator RestTimeUpdate()
    {
        while( this.m_FinishDateTime >= DateTime.Now )
        {
            TimeSpan ts = ( this.m_FinishDateTime - DateTime.Now );

            // 表示する
            var min = Mathf.FloorToInt( ( float )ts.TotalMinutes ).ToString( "D2" );
            var sec = Mathf.FloorToInt( ( float )ts.Seconds ).ToString( "D2" );

            this.m_RestTimeLabel1.text = min.Substring( 0, min.Length - 1 );
            this.m_RestTimeLabel2.text = min.Substring( min.Length - 1, 1 );
            this.m_RestTimeLabel_Colon.text = ":";
            this.m_RestTimeLabel3.text = sec.Substring( 0, 1 );
            this.m_RestTimeLabel4.text = sec.Substring( 1, 1 );

            // The colon is shown for 0.65 seconds and blank for 0.35, so each pass takes about one
            // second.
            yield return new WaitForSeconds( 0.65f );
            this.m_RestTimeLabel_Colon.text = string.Empty;
            yield return new WaitForSeconds( 0.35f );
        }

        this.m_RestTimeRoot.SetActive( false );
        this.m_TimeLimitRoot.SetActive( false );
        this.m_FinishRoot.SetActive( true );
    }
    
    // ポップアップを閉じる
    public void Close()
    {   
        this.gameObject.SetActive(false);
    }
}
