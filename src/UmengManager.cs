/*
 * Keeps one object alive across scene loads to report analytics sessions: a session start on wake,
 * then each pause callback reports pause or resume as the state it is given, and quit
 * reports process end.
 */
using UnityEngine;

public class UmengManager : MonoBehaviour
{
    bool isPause = true;
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
    }
    void OnApplicationPause(bool pauseStatus)
    {
        isPause = pauseStatus;
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
        }
    }
    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}
