/*
 * Shows a 30-cell stamp sheet, built from save data and sheet master data, and animates stamping
 * the current cell and revealing its bonus. Init reads the current sheet and stamp, instantiates
 * the grid and prepares the hidden windows. Enter then starts the Update-driven step machine,
 * which runs each step's entry actions once and advances on timers or taps. Taps arrive through
 * OnTouched and the OnSelected_N messages wired to each cell. The owner polls IsFinished or takes
 * onCallbackForFinish, then calls Dispose to destroy the cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class StampSheetView : MonoBehaviour
{
	/// <summary>
	/// 6 rows by 5 columns give stamp ids 0 to 29. These match the 30 OnSelected_N handlers, and
	/// the master's arrBonus must have at least 30 entries.
	/// </summary>
	protected const int MAX_STAMP_LINE = 6;
	protected const int MAX_STAMP_COLUMN = 5;
	/// <summary>
	/// This is the cell spacing in local units. Y is negative so rows run downward.
	/// </summary>
	protected const int STAMP_OFS_X = 34;
	protected const int STAMP_OFS_Y = -34;

	protected const int DROP_ITEM_DIV = 4;

	/// <summary>
	/// The normal order is ENTER, STAMP, STAMP_DONE, REWARD, WAIT, FINISH. STAMP and STAMP_DONE are
	/// skipped when not stamping, and REWARD is skipped when the current cell has no bonus.
	/// </summary>
	protected enum eStep
	{
		NONE,
		ENTER,
		STAMP,
		STAMP_DONE,
		REWARD,
		WAIT,
		FINISH
	}

	public GameObject mainWindow ;
	public GameObject explainWindow ;
	public GameObject rewardWindow ;

	public GameObject bgForAlrelinMenu;

	public UIAtlas itemAtlas;
	public UIAtlas equipAtlas;

	public GameObject stampParentU ;
	public GameObject stampParentL ;

	public GameObject stampMaster ;

	public UISprite rewardIcon;

	public UILabel explainLabel;
	public UILabel rewardLabel;
	public UILabel numStampLabel;
	public UILabel numSheetLabel;

	public float waitForEnter = 0.5f;
	public float waitForStamp = 0.5f;
	public float waitForStampDone = 1.0f;
	public float waitForReward = 1.0f;
	public float waitForExit = 0.5f;

	/// <summary>
	/// True plays the stamp animation. False goes from ENTER straight to WAIT and shows
	/// bgForAlrelinMenu.
	/// </summary>
	private bool m_bStamp ;

	/// <summary>
	/// One-based sheet and stamp numbers: the saved zero-based values plus 1.
	/// </summary>
	private int m_nCurSheetNo ;
	private int m_nCurStampNo ;

	private int m_nTotalSheetNum ;
	private int m_nTotalStampNum ;

	private string m_strBonusItemId;

	private StampSheetMasterData m_oTargetStampMaster ;

	private List<GameObject> m_oListStampObj = new List<GameObject>() ;
	private GameObject m_oTargetStampObj ;
	private GameObject m_oTargetStampBodyObj ;

	/// <summary>
	/// m_eStep is the requested step and m_eStep0 is the step whose entry actions have already run.
	/// A difference makes Update run the entry branch.
	/// </summary>
	private eStep m_eStep = eStep.NONE ;
	private eStep m_eStep0 = eStep.NONE ;

	private float m_fTimePast ;

	/// <summary>
	/// The tap flag and selection are reset at the end of every Update, so input counts only on the
	/// frame it arrives.
	/// </summary>
	private bool m_bIsTouched ;

	private int m_nSelectedId = -1 ;

	private System.Action _onCallbackForFinish;
	public System.Action onCallbackForFinish {
		get { return this._onCallbackForFinish; }
		set { this._onCallbackForFinish = value; }
	}

	public static string[] ARR_BOX_LABEL = new string[]
	{
		"TreasureC0",
		"TreasureS0",
		"TreasureG0",
		"TreasureP0"
	};

	/// <summary>
	/// setupInfo must run first, because the main and reward windows read the sheet master and
	/// bonus id it sets. Each Init adds 30 new cell instances, so Dispose should come between
	/// repeated calls.
	/// </summary>
	public void Init( bool isStamp )
	{
		m_bStamp = isStamp ;

		setupInfo() ;
		setupMainWindow() ;
		setupRewardWindow() ;
		setupExplainWindow() ;

		bgForAlrelinMenu.SetActive(!m_bStamp);

		m_eStep = eStep.NONE ;
		m_eStep0 = eStep.NONE ;
	}

	private void setupInfo()
	{
		SaveData.EventControl eventControl = SaveDataManager.GetInstance().EventControl;

		// For example, curSheet 0 and curStamp 4 give sheet 1 and stamp 5, master key "normal_1"
		// and bonus index 4.
		m_nCurSheetNo = eventControl.curSheet + 1;
		m_nCurStampNo = eventControl.curStamp + 1;

		m_nTotalSheetNum = eventControl.totalSheet + 1;
		m_nTotalStampNum = eventControl.totalStamp + 1;

		m_oTargetStampMaster = StampSheetMasterManager.GetInstance().GetMasterData( "normal_" + m_nCurSheetNo.ToString() );

		m_strBonusItemId = m_oTargetStampMaster.arrBonus[m_nCurStampNo-1];
	}

	private void setupMainWindow()
	{
		numStampLabel.text = string.Format( LocalizedStringManager.GetInstance().getLocalizedString( "STAMP_SHEET_003" ), m_nTotalStampNum.ToString() );
		numSheetLabel.text = string.Format( LocalizedStringManager.GetInstance().getLocalizedString( "STAMP_SHEET_004" ), m_nTotalSheetNum.ToString() );

		stampMaster.SetActive( false );

		for( int y = 0; y < MAX_STAMP_LINE; ++y )
		{
			for( int x = 0; x < MAX_STAMP_COLUMN; ++x )
			{
				GameObject stampObj = GameObject.Instantiate(stampMaster) ;

				GameObject stampParent;
				int ofsY = 0;
				// Rows 3 to 5 go under stampParentL with the row offset reset, so each half starts
				// at its own top. For example, x=2, y=4 gives id 22 and local y -34 plus the
				// template's y.
				if( y >= (MAX_STAMP_LINE/2) )
				{
					stampParent = stampParentL ;
					ofsY = -(MAX_STAMP_LINE/2);
				}
				else
				{
					stampParent = stampParentU;
				}

				m_oListStampObj.Add(stampObj) ;

				Vector3 stampPos = new Vector3(
					STAMP_OFS_X*x,
					STAMP_OFS_Y*(y+ofsY),
					0);

				stampPos.x += stampMaster.transform.localPosition.x;
				stampPos.y += stampMaster.transform.localPosition.y;
				stampPos.z += stampMaster.transform.localPosition.z;

				stampObj.transform.parent = stampParent.transform ;
				stampObj.transform.localPosition = stampPos ;
				stampObj.transform.localScale = new Vector3( 1,1,1) ;

				// The id is row-major, and the button message name "OnSelected_" plus id routes to
				// the matching handler below.
				int stampId = ( x + y*MAX_STAMP_COLUMN );

				stampObj.name = "stamp_" + stampId;

				UIButtonMessage buttonMessage = stampObj.GetComponent<UIButtonMessage>();
				buttonMessage.functionName = "OnSelected_" + stampId;

				for( int i = 0; i < stampObj.transform.childCount; ++i )
				{
					GameObject childObj = stampObj.transform.GetChild(i).gameObject;

					if( childObj.name == "Number" )
					{
						// 連番
						UILabel numLabel = childObj.GetComponent<UILabel>();
						numLabel.text = ( stampId+1 ).ToString();
					}
					else if( childObj.name == "Stamp" )
					{
						// 既にやってるところはスタンプ済みに変更
						if( stampId == m_nCurStampNo-1 )
						{
							m_oTargetStampObj = childObj;
						}
						// Cells before the current one show their stamp. The current cell's stamp
						// is kept as the target and stays hidden until STAMP_DONE.
						childObj.SetActive(stampId < m_nCurStampNo-1 );
					}
					else if( childObj.name == "StampBody" )
					{
						// スタンプが押される小窓
						if( stampId == m_nCurStampNo-1 )
						{
							m_oTargetStampBodyObj = childObj;
						}
						childObj.SetActive(false);
					}
					else if( childObj.name == "Reward" )
					{
						// ドロップアイテムで作り替え
						string itemId = m_oTargetStampMaster.arrBonus[stampId];

						// An empty bonus entry hides the Reward child. Otherwise the atlas follows
						// whether the id is equipment, and the icon is sized to the sprite.
						if( !string.IsNullOrEmpty(itemId) )
						{
							UISprite itemIcon = childObj.GetComponent<UISprite>();
							if (EventSequenceFunctions.GetInstance().ExcuteIsEquipment(itemId))
							{
								itemIcon.atlas = equipAtlas;
							}
							else
							{
								itemIcon.atlas = itemAtlas;
							}
							itemIcon.spriteName = EventSequenceFunctions.GetInstance().ExcuteGetItemIconName(itemId);
							itemIcon.MakePixelPerfect();
							childObj.SetActive(true);
						}
						else
						{
							childObj.SetActive(false);
						}
					}
				}

				stampObj.SetActive(true);
			}
		}

		mainWindow.SetActive(false);
	}

	private void setupRewardWindow()
	{
		// The icon and label are filled only when the current cell has a bonus. The window ends
		// hidden until the REWARD step shows it.
		if( !string.IsNullOrEmpty(m_strBonusItemId) )
		{
			if (EventSequenceFunctions.GetInstance().ExcuteIsEquipment(m_strBonusItemId))
			{
				rewardIcon.atlas = equipAtlas;
			}
			else
			{
				rewardIcon.atlas = itemAtlas;
			}
			rewardIcon.spriteName = EventSequenceFunctions.GetInstance().ExcuteGetItemIconName(m_strBonusItemId);
			rewardIcon.MakePixelPerfect();
			string itemName = EventSequenceFunctions.GetInstance().ExcuteGetItemName(m_strBonusItemId);
			rewardLabel.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("STAMP_SHEET_002"), itemName);
			rewardWindow.SetActive( true );
		}

		rewardWindow.SetActive( false );
	}

	private void setupExplainWindow()
	{
		explainLabel.text = LocalizedStringManager.GetInstance().getLocalizedString("STAMP_SHEET_001");
		explainWindow.SetActive( false );
	}

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
		// This entry branch runs once per step change. The else branch checks the timers on later
		// frames.
		if( m_eStep != m_eStep0 )
		{
			switch( m_eStep )
			{
				case eStep.NONE:
					{
					}
					break;

				case eStep.ENTER:
					{
						mainWindow.SetActive( true );
						startTween( mainWindow, 0 );

						explainWindow.SetActive( true );

						if( m_bStamp )
						{
							DRAudioManager.GetInstance().PlaySE("system_stamp_sheet_enter");
						}
					}
					break;

				case eStep.STAMP:
					{
						m_oTargetStampBodyObj.SetActive( true );

						// The STAMP step plays tween group 2 on the main window; ENTER played
						// group 0.
						startTween( mainWindow, 2 );
					}
					break;

				case eStep.STAMP_DONE:
					{
						// シート自体をスタンプ
						m_oTargetStampObj.SetActive( true );

						DRAudioManager.GetInstance().PlaySE("system_stamp");
					}
					break;

				case eStep.REWARD:
					{
						// 小窓を隠して報酬シートを表示
						m_oTargetStampBodyObj.SetActive( false );

						rewardWindow.SetActive( true );

						DRAudioManager.GetInstance().PlaySE("system_stamp_reward");
					}
					break;

				case eStep.WAIT:
					{
						// 小窓も隠す
						m_oTargetStampBodyObj.SetActive( false );
						rewardWindow.SetActive( false );
					}
					break;

				case eStep.FINISH:
					{
						if (_onCallbackForFinish != null)
							this._onCallbackForFinish();
					}
					break;
			}

			m_eStep0 = m_eStep ;

			// The timer resets here, then the frame's deltaTime is added at the end of this same
			// Update.
			m_fTimePast = 0;
		}
		else
		{
			switch( m_eStep )
			{
				case eStep.NONE:
					{
					}
					break;

				case eStep.ENTER:
					{
						if( m_fTimePast >= waitForEnter )
						{
							if( m_bStamp )
							{
								m_eStep = eStep.STAMP ;
							}
							else
							{
								m_eStep = eStep.WAIT ;
							}
						}
					}
					break;

				case eStep.STAMP:
					{
						if( m_fTimePast >= waitForStamp )
						{
							m_eStep = eStep.STAMP_DONE ;
						}
					}
					break;

				case eStep.STAMP_DONE:
					{
						if( m_fTimePast >= waitForStampDone )
						{
							// An empty bonus id goes straight to WAIT, so no reward window
							// appears.
							if( !string.IsNullOrEmpty(m_strBonusItemId) )
							{
								m_eStep = eStep.REWARD ;
							}
							else
							{
								m_eStep = eStep.WAIT ;
							}
						}
					}
					break;

				case eStep.REWARD:
					{
						if( m_fTimePast >= waitForReward )
						{
							// After waitForReward, either a background tap or a cell selection
							// moves on to WAIT.
							if( m_bIsTouched || m_nSelectedId >= 0 )
							{
								DRAudioManager.GetInstance().PlaySE("system_button_possitive");
								m_eStep = eStep.WAIT ;
							}
						}
					}
					break;

				case eStep.WAIT:
					{
						// After 0.2 s, selecting a cell opens its item detail and stays in WAIT,
						// while a tap elsewhere finishes. A selection past arrBonus's end or on an
						// empty bonus makes CallItemDetail return false, with no sound.
						if( m_fTimePast >= 0.2f )
						{
							if( m_nSelectedId >= 0 )
							{
								string itemId = string.Empty;
								if( m_nSelectedId < m_oTargetStampMaster.arrBonus.Length )
								{
									itemId = m_oTargetStampMaster.arrBonus[m_nSelectedId];
								}
								if (CallItemDetail(itemId))
								{
									DRAudioManager.GetInstance().PlaySE("system_button_possitive");
								}
							}
							else if( m_bIsTouched )
							{
								m_eStep = eStep.FINISH ;
							}
						}
					}
					break;

				case eStep.FINISH:
					{
					}
					break;
			}
		}

		// Input is cleared even in steps that ignore it, so a tap made during an animation is not
		// carried into a later step.
		m_bIsTouched = false ;
		m_nSelectedId = -1 ;
		m_fTimePast += Time.deltaTime ;
	}

	private bool CallItemDetail(string itemId)
	{
		// An empty id opens no window and returns false, so the caller plays no sound.
		if (string.IsNullOrEmpty(itemId))
		{
			return false;
		}

		itemId = EventSequenceFunctions.GetInstance().ConvItemId(itemId);

		bool isEquip = false;

		InventoryItemViewBtns.eItemType itemType = InventoryItemViewBtns.eItemType.Item;
		// This uses the same first-match substring order as the shop detail: Weapon_, Shield_,
		// Armor_, Helmet_. Any other id opens the plain item window without a close callback.
		if( itemId.Contains("Weapon_") )
		{
			itemType = InventoryItemViewBtns.eItemType.Weapon;
			isEquip = true;
		}
		else if( itemId.Contains("Shield_") )
		{
			itemType = InventoryItemViewBtns.eItemType.Shield;
			isEquip = true;
		}
		else if( itemId.Contains("Armor_") )
		{
			itemType = InventoryItemViewBtns.eItemType.Armor;
			isEquip = true;
		}
		else if( itemId.Contains("Helmet_") )
		{
			itemType = InventoryItemViewBtns.eItemType.Helmet;
			isEquip = true;
		}

		if( isEquip )
		{
			RoomViewController.GetInstance().AddEquipmentDetailWindow(itemId, string.Empty, itemType, 0, null, true, false, null);
		}
		else
		{
			RoomViewController.GetInstance().AddItemDetailWindow(itemId, string.Empty, itemType, 0, null, null);
		}
		return true;
	}

	private void startTween( GameObject gameObject, int groupNo )
	{
		// Only tweeners whose tweenGroup equals groupNo are played forward. Others in the
		// hierarchy are left alone.
		UITweener[] tweener = gameObject.GetComponentsInChildren<UITweener>() ;

		if( tweener != null )
		{
			foreach( UITweener t in tweener )
			{
				if( t.tweenGroup == groupNo )
				{
					t.PlayForward() ;
				}
			}
		}
	}

	//=========外部コールバック用=========//
	/**
	 * スタンプを押す
	 */
	public void Enter()
	{
		// This has an effect only after Init. It sets the requested step, and the next Update runs
		// the ENTER entry actions.
		m_eStep = eStep.ENTER ;
	}

	/**
	 * 終わったか
	 */
	public bool IsFinished()
	{
		// This is true only once FINISH's entry actions, including the callback, have run and
		// m_eStep0 has caught up.
		if( (m_eStep == m_eStep0) && ( m_eStep == eStep.FINISH ) )
		{
			return true;
		}
		return false ;
	}

	// 画面のどっか押されたかの検知する用
	// PRESS判定後
	public void OnTouched()
	{
		m_bIsTouched = true ;
	}

	// PRESS判定前
	public void OnSelected()
	{
	}

	/// <summary>
	/// The id is held for one frame only, and Update reads it in the REWARD and WAIT steps.
	/// </summary>
	private void OnSelectedAt( int id )
	{
		m_nSelectedId = id;
	}

	public void OnSelected_0()
	{
		OnSelectedAt( 0 );
	}

	public void OnSelected_1()
	{
		OnSelectedAt( 1 );
	}

	public void OnSelected_2()
	{
		OnSelectedAt( 2 );
	}

	public void OnSelected_3()
	{
		OnSelectedAt( 3 );
	}

	public void OnSelected_4()
	{
		OnSelectedAt( 4 );
	}

	public void OnSelected_5()
	{
		OnSelectedAt( 5 );
	}

	public void OnSelected_6()
	{
		OnSelectedAt( 6 );
	}

	public void OnSelected_7()
	{
		OnSelectedAt( 7 );
	}

	public void OnSelected_8()
	{
		OnSelectedAt( 8 );
	}

	public void OnSelected_9()
	{
		OnSelectedAt( 9 );
	}

	public void OnSelected_10()
	{
		OnSelectedAt( 10 );
	}

	public void OnSelected_11()
	{
		OnSelectedAt( 11 );
	}

	public void OnSelected_12()
	{
		OnSelectedAt( 12 );
	}

	public void OnSelected_13()
	{
		OnSelectedAt( 13 );
	}

	public void OnSelected_14()
	{
		OnSelectedAt( 14 );
	}

	public void OnSelected_15()
	{
		OnSelectedAt( 15 );
	}

	public void OnSelected_16()
	{
		OnSelectedAt( 16 );
	}

	public void OnSelected_17()
	{
		OnSelectedAt( 17 );
	}

	public void OnSelected_18()
	{
		OnSelectedAt( 18 );
	}

	public void OnSelected_19()
	{
		OnSelectedAt( 19 );
	}

	public void OnSelected_20()
	{
		OnSelectedAt( 20 );
	}

	public void OnSelected_21()
	{
		OnSelectedAt( 21 );
	}

	public void OnSelected_22()
	{
		OnSelectedAt( 22 );
	}

	public void OnSelected_23()
	{
		OnSelectedAt( 23 );
	}

	public void OnSelected_24()
	{
		OnSelectedAt( 24 );
	}

	public void OnSelected_25()
	{
		OnSelectedAt( 25 );
	}

	public void OnSelected_26()
	{
		OnSelectedAt( 26 );
	}

	public void OnSelected_27()
	{
		OnSelectedAt( 27 );
	}

	public void OnSelected_28()
	{
		OnSelectedAt( 28 );
	}

	public void OnSelected_29()
	{
		OnSelectedAt( 29 );
	}
	//=========外部コールバック用ここまで=========//

	public void Dispose()
	{
		// This destroys every instantiated cell and starts a fresh list. It also clears the target
		// stamp and finish callback, so a later Init rebuilds from scratch.
		foreach(GameObject obj in m_oListStampObj)
		{
			GameObject.Destroy(obj);
		}
		m_oListStampObj = new System.Collections.Generic.List<GameObject>();
		m_oTargetStampObj = null;
		_onCallbackForFinish = null;
	}

	void OnDestroy()
	{
	}
}
