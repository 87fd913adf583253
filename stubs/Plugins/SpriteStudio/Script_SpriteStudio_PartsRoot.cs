// Stand-in for SpriteStudio's parts root: plays an animation of its data by frames on the engine's time and calls FunctionPlayEnd when done.
using UnityEngine;
using Library_SpriteStudio;

public class Script_SpriteStudio_PartsRoot : MonoBehaviour
{
	public enum PlayStyle
	{
		NO_CHANGE
	}

	public DataReferenced SpriteStudioDataReferenced = new DataReferenced();
	public Material[] TableMaterial = new Material[0];
	public FunctionCallBackPlayEnd FunctionPlayEnd;
	public float RateTimeAnimation = 1f;

	// Times the animation plays before it ends (0: for ever).
	public int PlayTimes = 1;

	const float c_framesPerSecond = 30f;

	int mAnimationNo = -1;
	bool mPlaying;
	bool mPaused;
	float mTime;
	int mTimesPlayed;
	int mFrameEnd;

	public int AnimationNo
	{
		get { return mAnimationNo; }
	}

	public AnimationInformationPlay[] ListInformationPlay
	{
		get { return SpriteStudioDataReferenced.ListInformationAnimation; }
	}

	// The data comes with the object's prefab, which is blank: a blank one-frame animation stands in for each name asked.
	public int AnimationGetIndexNo(string name)
	{
		if (string.IsNullOrEmpty(name)) {
			return -1;
		}
		AnimationInformationPlay[] list = SpriteStudioDataReferenced.ListInformationAnimation;
		for (int i = 0; i < list.Length; i++) {
			if (list[i].Name == name) {
				return i;
			}
		}
		AnimationInformationPlay[] grown = new AnimationInformationPlay[list.Length + 1];
		list.CopyTo(grown, 0);
		grown[list.Length] = new AnimationInformationPlay { Name = name };
		SpriteStudioDataReferenced.ListInformationAnimation = grown;
		return list.Length;
	}

	// The language's own version ("name_lang") when the data has one, else the animation itself.
	public int AnimationGetLocalizedIndexNo(string name, string lang)
	{
		string localized = name + "_" + lang;
		foreach (AnimationInformationPlay info in SpriteStudioDataReferenced.ListInformationAnimation) {
			if (info.Name == localized) {
				return AnimationGetIndexNo(localized);
			}
		}
		return AnimationGetIndexNo(name);
	}

	// A negative playTimes or a zero rateTime keeps the present setting; frames run from 0 to the animation's FrameEnd.
	public bool AnimationPlay(int no, int playTimes = -1, int frameInitial = -1, float rateTime = 0f, PlayStyle kindStylePlay = PlayStyle.NO_CHANGE,
		string labelStart = "", int frameOffsetStart = int.MinValue, string labelEnd = "", int frameOffsetEnd = int.MaxValue)
	{
		AnimationInformationPlay[] list = ListInformationPlay;
		if (no < 0 || no >= list.Length) {
			return false;
		}
		mAnimationNo = no;
		if (playTimes >= 0) {
			PlayTimes = playTimes;
		}
		if (rateTime > 0f) {
			RateTimeAnimation = rateTime;
		}
		mFrameEnd = list[no].FrameEnd;
		mTime = System.Math.Clamp(frameInitial, 0, mFrameEnd) / c_framesPerSecond;
		mTimesPlayed = 0;
		mPaused = false;
		mPlaying = true;
		return true;
	}

	public void AnimationStop()
	{
		mPlaying = false;
	}

	public void AnimationPause(bool pause)
	{
		mPaused = pause;
	}

	public bool AnimationCheckPlay()
	{
		return mPlaying;
	}

	void Update()
	{
		if (!mPlaying || mPaused) {
			return;
		}
		float length = (mFrameEnd + 1) / c_framesPerSecond;
		mTime += Time.deltaTime * RateTimeAnimation;
		while (mTime >= length) {
			mTime -= length;
			mTimesPlayed++;
			if (PlayTimes > 0 && mTimesPlayed >= PlayTimes) {
				mPlaying = false;
				if (FunctionPlayEnd != null && !FunctionPlayEnd(gameObject)) {
					Destroy(gameObject);
				}
				return;
			}
		}
	}
}
