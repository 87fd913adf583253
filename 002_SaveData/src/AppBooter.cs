/*
 * Boots the app on Android: Start picks a full-screen render resolution by scaling the device
 * screen toward a 640×1136 reference, and Update then works in steps of just over 0.1 s, first
 * starting the Game Center plugin's API services and on a later step loading the "druyoro" level.
 * Update does nothing until the flag set in Awake is true, and the two call flags make each step
 * run once, in that order.
 */
using UnityEngine;

public class AppBooter : MonoBehaviour{
    private bool        m_bOddDownloaded;
    private bool        m_bLoadLevelCalled;
    private bool        m_bStartCheckPermissionCalled;
    private bool        m_bStartApiServicesCalled;

    private float       m_fWaitTime;

    private void Awake(){
        m_bOddDownloaded = true;
    }

	void Start(){
        ScreenUtility.UpdateOriginalScreenSize();

        Debug.Log("@@@ [Android] AppBooter.Start()");

        m_fWaitTime = 0.0f;

        // The scale is the smaller of the two ratios, so the whole screen fits inside 640×1136.
        // For example, 1080×1920 gives about 0.592 and about 639×1136; the width rounds down to
        // 632, so the low-resolution path is taken.
        float wRatio = 640f / ScreenUtility.OriginalScreenWidth;
        float hRatio = 1136f / ScreenUtility.OriginalScreenHeight;
        float fScreenRate;
        if(wRatio < hRatio){
            fScreenRate = wRatio;
        }
        else{
            fScreenRate = hRatio;
        }
        Debug.Log("debug3 >>> ScreenUtility.OriginalAspectRatio = "+ScreenUtility.OriginalAspectRatio);
        // When the screen is reported as 4:3, the larger ratio is used instead.
        if(ScreenUtility.OriginalAspectRatio == ScreenUtility.AspectRatio.RATIO_4_3){
            if(wRatio < hRatio){
                fScreenRate = hRatio;
            }
            else{
                fScreenRate = wRatio;
            }
        }

        // The resolution is never scaled above the native size.
        if(fScreenRate > 1.0f){
            fScreenRate = 1.0f;
        }

        int nWidth = (int)(ScreenUtility.OriginalScreenWidth * fScreenRate);
        int nHeight = (int)(ScreenUtility.OriginalScreenHeight * fScreenRate);


        int nTestHeight = 2 * nHeight / 3;
        // Screens wide enough are cut to 960 tall, keeping their aspect. For example, 1536×2048 on
        // the 4:3 branch gives 852×1136, which becomes 720×960.
        if(nWidth >= nTestHeight && ScreenUtility.OriginalScreenHeight >= 960){
            nWidth = nWidth * 960 / nHeight;
            nHeight = 960;
        }
        
        // Both sides are rounded down to multiples of 8.
        int nScreenWidth = (int)(nWidth / 8) * 8;
        int nScreenHeight = (int)(nHeight / 8) * 8;
        Debug.Log("@@@ [Android] ScreenWidth=" + ScreenUtility.OriginalScreenWidth + ", ScreenHeight=" + ScreenUtility.OriginalScreenHeight + ", screenRate=" + fScreenRate);
        Debug.Log("@@@ [Android] SetResolution: width=" + nScreenWidth + "(" + nWidth + "), height=" + nScreenHeight + "(" + nHeight + ")");
        if (nScreenWidth < 640 || nScreenHeight < 960)
        {
            Vector2 screenSizeLow = ScreenUtility.CalculateScreenSizeForLowResolutionDevice();
            nScreenWidth = (int)screenSizeLow.x;
            nScreenHeight = (int)screenSizeLow.y;
        }

        Screen.SetResolution(nScreenWidth, nScreenHeight, true, 30);
	}
	
	// Update is called once per frame
	void Update (){
        if(!m_bOddDownloaded){
            return;
        }

        m_fWaitTime += Time.deltaTime;
        // Each step waits just over 0.1 s, so the API services start on one step and the level
        // loads on a later one, never in the same frame.
        if(m_fWaitTime > 0.1f){
            if(!m_bStartApiServicesCalled){
                Debug.Log("@@@ [Android] START API SERVICES!!");
                GameCenterPlugin.StartApiServicesForAndroid();
                m_bStartApiServicesCalled = true;
                
            }
            else{
                if(!m_bLoadLevelCalled){
                    Debug.Log("@@@ [Android] LOAD GAME LEVEL!!");
                    Application.LoadLevel("druyoro");
                    m_bLoadLevelCalled = true;
                }
            }
            
            m_fWaitTime = 0.0f;
        }
	}
}
