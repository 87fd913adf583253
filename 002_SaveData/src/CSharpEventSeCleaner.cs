/*
 * Keeps one shared list of sound-effect names, each added once by PushSe, so they can all be
 * stopped or faded out together. StopSe and FadeOutSe act on every name in the list and then empty
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CSharpEventSeCleaner
{
    private static CSharpEventSeCleaner s_instance = null;

    [SerializeField]
    protected List<string> m_strListSe = null;

    public static CSharpEventSeCleaner GetInstance()
    {
        if (s_instance == null)
        {
            s_instance = new CSharpEventSeCleaner();
            s_instance.m_strListSe = new List<string>();
        }

        return s_instance;
    }

    public void Clear()
    {
        m_strListSe.Clear();
    }

    /// <summary>
    /// A name already in the list is ignored, so pushing the same sound twice stops or fades it
    /// only once.
    /// </summary>
    public void PushSe(string se)
    {
        if (m_strListSe.Contains(se) == false)
        {
            m_strListSe.Add(se);
        }
    }

    public void StopSe()
    {
        foreach (string se in m_strListSe)
        {
            DRAudioManager.GetInstance().StopSE(se);
        }

        Clear();
    }

    public void FadeOutSe(float time)
    {
        foreach (string se in m_strListSe)
        {
            DRAudioManager.GetInstance().FadeOutSE(time, se);
        }

        Clear();
    }
}
