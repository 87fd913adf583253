/*
 * Shows the result panel for a completed equipment set, and handles sharing that panel to Twitter
 * or Facebook from a screen capture. UpdateView fills in the rarity sprite, the title, the message
 * and an optional new badge. Each share path locks both share buttons and prepares the capture
 * once. After a 0.2 s delay it opens the Twitter post view or the Facebook share.
 * TweetCloseCallback is what unlocks the buttons and allows closing after a tweet. OnClose may
 * first show an alert for a match-equipment collection reward, and then asks RoomViewController to
 * destroy the equipment-set event.
 */
using System;
using UnityEngine;


[UnityEngine.RequireComponent(typeof(ScreenCpaturedSprite))]
public class EquipmentSetView : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject rarerityTitle;

    public UnityEngine.GameObject setEquipTitle;

    public UnityEngine.GameObject newIcon;

    public UnityEngine.GameObject messObj;

    public UnityEngine.GameObject twBtnObj;

    public UnityEngine.GameObject twBtnPresentPopupObj;

    public UnityEngine.GameObject fbBtnObj;

    /// <summary>
    /// Locks both share buttons against repeated taps. It is cleared on entering either share path,
    /// and set again when the Facebook delay finishes or the tweet view closes.
    /// </summary>
    private bool _isSocialBtnEnabled = true;

    /// <summary>
    /// Starts true, so the first share adds ScreenCpaturedSprite and every later share skips adding
    /// it.
    /// </summary>
    private bool _isCaptured = true;

    /// <summary>
    /// OnClose does nothing while this is false. It starts false, and within this class only
    /// TweetCloseCallback sets it true; OnTwitter clears it.
    /// </summary>
    public bool isCloseOk = false;

    private static Action bdr;

    private void Awake()
    {
        // Stays hidden until UpdateView supplies a sprite name for it.
        rarerityTitle.SetActive(false);
        newIcon.SetActive(false);
        UpdateTweetPresentPouup();
    }


    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// rare is used directly as a sprite name, title goes through the Lua string converter, and
    /// mess is shown as given. newIcon is only ever switched on here, never off.
    /// </summary>
    public void UpdateView(string rare, string title, string mess, bool isNew = false)
    {
        rarerityTitle.GetComponent<UISprite>().spriteName = rare;
        setEquipTitle.GetComponent<UILabel>().text = QUABERENLuaManager.LuaToCSharpStringConverter(title);
        messObj.GetComponent<UILabel>().text = mess;

        rarerityTitle.SetActive(true);

        if (isNew)
        {
            newIcon.SetActive(true);
        }
    }

    private void DoScreenCapture(bool isTwitter = false)
    {
        if (_isCaptured)
        {
            gameObject.AddComponent<ScreenCpaturedSprite>();
            _isCaptured = false;
        }
    }

    /// <summary>
    /// Twitterボタン押下時の処理
    /// </summary>
    public void OnTwitter()
    {
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

        Debug.Log("EquipmentSetView OnTwitter _isSocialBtnEnabled:" + _isSocialBtnEnabled);
        // A tap made before TweetCloseCallback runs is dropped here, but the button sound above
        // has already played.
        if (!_isSocialBtnEnabled) return;

        _isSocialBtnEnabled = false;
        isCloseOk = false;

        // metaps用共有タグ設定
        PlayerParamsManager.GetInstance().SetSnsShareTagForMetaps("珍コレ");

        // twitter投稿確認画面デリゲートIOS用
        PlayerParamsManager.GetInstance().SetTwitterDoneActionForIOS(TweetCloseCallback);

        string shareText;

        if (RegionInfo.IsRegionJP)
        {
            shareText = LocalizedStringManager.GetInstance().getLocalizedString("EquipCollection_ShareText_REGION_JP");
        }
        else
        {
            shareText = LocalizedStringManager.GetInstance().getLocalizedString("EquipCollection_ShareText_REGION_OTHER");
        }

        // Hidden before DoScreenCapture runs. UpdateTweetPresentPouup sets it again from bonus
        // eligibility when the tweet view closes.
        twBtnPresentPopupObj.SetActive(false);

        DoScreenCapture();
        QUABERENActionDelay.Action(0.2f)
	    .Play(() =>
	    {
            PostTwitterView view = RoomViewController.GetInstance().AddPostToTwitterView();
            // The same callback is registered above for the iOS confirmation, so either close
            // route resets the flags.
            view.OnCloseAction = TweetCloseCallback;
	        view.Setup(shareText, null, FileUtility.GetScreenCaptureFilePathForShared("screen.png"));
        });
    }

    /// <summary>
    /// Facebookボタン押下時の処理
    /// </summary>
    public void OnFaceBook()
    {
        if (!_isSocialBtnEnabled) return;

        _isSocialBtnEnabled = false;

        DoScreenCapture();
        QUABERENActionDelay.Action(0.2f)
        .Play(() =>
        {
            bool facebookEnabled = QUABERENSocial.CanShareWithFacebook();
            if (facebookEnabled)
            {
                QUABERENSocial.ShareWithFacebook(string.Empty, FileUtility.GetScreenCaptureFilePathForShared("screenfb.png"), null);
            }
            // Runs whether or not Facebook sharing is available, so the buttons always unlock
            // after the delay. isCloseOk is left unchanged.
            _isSocialBtnEnabled = true;
        });
    }

    /// <summary>
    /// 閉じるボタン押下時の処理
    /// </summary>
    public void OnClose()
    {
        if (!isCloseOk) return;

        bool isEnabledMatchEquipment = DRMasterManager.GetInstance().IsEnabledMatchEquipmentReward();
        if (isEnabledMatchEquipment)
        {
            int matchEquipmentCount = DRMasterManager.GetInstance().GetMatchEquipmentCount();
            int rewardedCount = SaveDataManager.GetInstance().PlayerParams.lastReceiveMatchEquipmentRewardCount;
            // The count of rewards already claimed selects the next tier. For example, a tier at
            // 10 with 12 matches shows the alert, while 9 matches closes straight away.
            CollectionRewardMasterData nextReward = CollectionRewardMasterManager.GetInstance().GetNextReward(CollectionRewardType.MatchEquipment, rewardedCount);
            if (nextReward != null && nextReward.collectionCount <= matchEquipmentCount)
            {
                string message = LocalizedStringManager.GetInstance().getLocalizedString("MatchEquipmentReward_CanReceivePresent");
                // The modal is removed in the window's callback just before the event is
                // destroyed, so teardown waits until the alert is dismissed.
                DialogController.GetInstance().dialogUI.AddModal(false, false, true);
                UnityEngine.GameObject alertPrefab = RoomViewController.GetInstance().roomAlertPannelPref;
                DialogController.GetInstance().ShowCommonWindow(alertPrefab, message, "center", 0, () =>
                {
                    DialogController.GetInstance().dialogUI.RemoveModal();
                    DialogController.GetInstance().HideCommonWindow();
                    RoomViewController.GetInstance().DestroyEquipmentSetEvent();

                }, false, true, true);
                return;
            }
        }

        RoomViewController.GetInstance().DestroyEquipmentSetEvent();
    }

    /// <summary>
    /// ツイート購入プレゼントポップアップの更新
    /// </summary>
    private void UpdateTweetPresentPouup()
    {
        // The popup is shown only while the equip-category tweet bonus can still be received.
        twBtnPresentPopupObj.SetActive(TweetBonusPresentUtility.CanReciveTweerBonusPresent(TweetBonusPresentCategory.Equip));
    }

    /// <summary>
    /// ツイート閉じた際のコールバック
    /// </summary>
    private void TweetCloseCallback(bool isPosted)
    {
        // The bonus is granted only when the tweet was actually posted and is still eligible. In
        // that case the flags are reset inside the grant's completion callback, so the buttons
        // stay locked while it runs.
        if (isPosted && TweetBonusPresentUtility.CanReciveTweerBonusPresent(TweetBonusPresentCategory.Equip))
        {
            TweetBonusPresentUtility.TweetBonusPresent(TweetBonusPresentCategory.Equip, null, null, () =>
            {
                UpdateTweetPresentPouup();

                _isSocialBtnEnabled = true;
                isCloseOk = true;
            });
        }
        else
        {
            UpdateTweetPresentPouup();

            _isSocialBtnEnabled = true;
            isCloseOk = true;
        }
    }

}
