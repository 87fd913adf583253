using UnityEngine;

/// <summary>
/// リザルトのスコア表示
/// </summary>
public class BigRewardScoreView : MonoBehaviour
{
	#region 公開プロパティ
    public GameObject newRecord;
	public GameObject score;
	#endregion

	#region 非公開プロパティ
	UILabel _score;

	const string countScoreSE = "result_count_score";
	const string newrecordSE = "result_newrecord";

	#endregion

    #region 公開メソッド
    /// <summary>
    /// スコア表示を更新
    /// </summary>
    public void UpdateScore()
    {
		// debug
		int scoreValue = UnityEngine.Random.Range (100, 10000);
		// GameState
		scoreValue = GameState.GetInstance().GetPlayer().score;

        // DB
		int bestScoreValue = SaveDataManager.GetInstance().PlayerParams.score;

		// スコア判定
		if(bestScoreValue >= scoreValue){
			// The new-record marker is hidden only here; on a new record it keeps whatever state
			// the scene gave it.
			newRecord.SetActive(false);
		}else{
			// The best score is overwritten in memory before the sound plays, so a second call in
			// the same result would no longer see a new record.
			SaveDataManager.GetInstance().PlayerParams.score = scoreValue;
			QUABERENActionDelay.Action(1f).Play(() => {
				// The sound fires 1 s later, so it is skipped if the view was hidden in the
				// meantime.
				if(gameObject.activeSelf){
					DRAudioManager.GetInstance().PlaySE(newrecordSE);
				}
			});
		}

		_score = score.GetComponent<UILabel>();	
		// The label starts at 0 and is counted up to the score, playing the count sound as it
		// goes.
		_score.text = "0";
		
		_digitEffectScore = score.GetComponent<DigitEffect>();
		_digitEffectScore.UpdateDigit(_score, 0, scoreValue, 0, () => { DRAudioManager.GetInstance().PlaySE(countScoreSE); });
    }
    #endregion

    #region Mono
    private DigitEffect _digitEffectScore;

    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
	void Start()
    {
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        
    }
    #endregion
}
