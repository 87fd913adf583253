/*
 * Runs one C# event at a time on a singleton GameObject created on first use. A caller stores a
 * type and options with ReserveEvent; CheckThenStartEvent then removes the current event, adds the
 * matching event component, hands it the options, clears the reservation, calls OnInit, and starts
 * OnEnter as a coroutine. It also keeps credit-roll flags for other code to read.
 */
using UnityEngine;

/// <summary>
/// C#のイベントマネージャー
/// </summary>
public class CSharpEventManager : MonoBehaviour
{
    protected static CSharpEventManager instance = null;
    protected static GameObject s_ObjParent = null;

    public int m_nOptionReserved = 0;
    public CSharpEvent.eCS_EVENT_TYPE m_eTypeReserved = CSharpEvent.eCS_EVENT_TYPE.INVALID;
    public string m_strOptionReserved = "";

    public CSharpEvent m_curEvent = null;
    protected Coroutine m_curEventCoroutine = null;

    /// <summary>
    /// イベントの終了時のコールバック
    /// </summary>
    public System.Action m_eventCompleteCallback = null;

    protected bool m_bIsCreditActive = false;
    protected string m_strCurCreditStepTag = "";

    public CSharpEventManager() { }

    /// <summary>
    /// Creates the host GameObject and component on the first call; OnDestroy clears instance, so a
    /// later call builds a new pair.
    /// </summary>
    public static CSharpEventManager GetInstance()
    {
        if (instance == null)
        {
            s_ObjParent = new GameObject("CSharpEventManager");
            instance = s_ObjParent.AddComponent<CSharpEventManager>();
            instance.ClearCredit();
        }
        return instance;
    }

    public GameObject GetParentGameObject()
    {
        return s_ObjParent;
    }

    /// <summary>
    /// Only the last reservation is kept, and nothing starts until CheckThenStartEvent is called.
    /// </summary>
    public void ReserveEvent(CSharpEvent.eCS_EVENT_TYPE type, string strOption = "", int numOption = 0)
    {
        m_eTypeReserved = type;
        m_strOptionReserved = strOption;
        m_nOptionReserved = numOption;
    }

    public bool CheckThenStartEvent()
    {
        if (m_eTypeReserved == CSharpEvent.eCS_EVENT_TYPE.INVALID)
        {
            return false;
        }

        // An event that is already running is stopped and destroyed first, so only one event
        // component is live at a time.
        RemoveEvent();

        switch (m_eTypeReserved)
        {
            case CSharpEvent.eCS_EVENT_TYPE.HARAHERI_ADVENTURER_ENTER:
                {
                    m_curEvent = s_ObjParent.AddComponent<CSharpEventHaraheriAdventurerEnter>();
                }
                break;
            case CSharpEvent.eCS_EVENT_TYPE.HARAHERI_ADVENTURER_EXIT:
                {
                    m_curEvent = s_ObjParent.AddComponent<CSharpEventHaraheriAdventurerExit>();
                }
                break;
            case CSharpEvent.eCS_EVENT_TYPE.HARAHERI_ADVENTURER_DUNGEON:
                {
                    m_curEvent = s_ObjParent.AddComponent<CSharpEventHaraheriAdventurerDungeon>();
                }
                break;
            case CSharpEvent.eCS_EVENT_TYPE.CREDIT:
                {
                    m_curEvent = s_ObjParent.AddComponent<CSharpEventCredit>();
                }
                break;
            // Types with no case of their own get the plain CSharpEvent component.
            default:
                {
                    m_curEvent = s_ObjParent.AddComponent<CSharpEvent>();
                }
                break;
        }

        // Only the type and the string option are cleared afterwards; m_nOptionReserved keeps its
        // value until the next ReserveEvent call.
        m_curEvent.SetProperty(m_eTypeReserved, m_strOptionReserved, m_nOptionReserved);
        m_eTypeReserved = CSharpEvent.eCS_EVENT_TYPE.INVALID;
        m_strOptionReserved = "";

        // OnInit runs before the coroutine starts, so the actors it creates already exist when
        // OnEnter begins.
        m_curEvent.OnInit();
        m_curEventCoroutine = StartCoroutine(m_curEvent.OnEnter());
        return true;
    }

    public void RemoveEvent()
    {
        if (m_curEvent != null)
        {
            // Stopping the coroutine means the event's OnEnter never reaches its own OnExit call,
            // so the completion callback does not fire for that event.
            if (m_curEventCoroutine != null)
            {
                StopCoroutine(m_curEventCoroutine);
                m_curEventCoroutine = null;
            }
            Object.Destroy(m_curEvent);
            m_curEvent = null;
        }
    }

    public void ClearCredit()
    {
        m_bIsCreditActive = false;
        m_strCurCreditStepTag = "";
    }

    public void SetCreditActive(bool flag)
    {
        m_bIsCreditActive = flag;
    }

    public bool IsCreditActive()
    {
        return m_bIsCreditActive;
    }

    public void SetCreditStepTag(string tag)
    {
        m_strCurCreditStepTag = tag;
    }

    public string GetCreditStepTag()
    {
        return m_strCurCreditStepTag;
    }

    private void OnDestroy()
    {
        instance = null;
    }
}
