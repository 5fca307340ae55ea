/*
 * Relays string keys to two callbacks: "1" runs the menu handler, "2" the resume handler, and
 * other keys or unassigned handlers do nothing.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class AlgorPauseEvent : MonoBehaviour
{
    public Action OnClickMenuEvent;
    public Action OnClickResumeEvent;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void BtnEvent(string key)
    {
        switch (key)
        {
            case "1": if (OnClickMenuEvent != null) OnClickMenuEvent(); break;
            case "2": if (OnClickResumeEvent != null) OnClickResumeEvent(); break;
        }
    }
}
