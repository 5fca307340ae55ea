using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A one-line tip drawn above every form.
/// </summary>
public class UIPopupTips : Framework.MonoSingleton<UIPopupTips>
{
    Text m_text;
    int m_hideTimer;

    public void PopupTips()
    {
        PopupTips("Level Locked", true);
    }

    public void PopupTips(string text, bool autoHide)
    {
        if (m_text == null)
        {
            gameObject.AddComponent<Canvas>().sortingOrder = 10000;
            GameObject tips = new GameObject("Tips");
            tips.transform.SetParent(transform, false);
            m_text = tips.AddComponent<Text>();
        }
        m_text.text = text;
        MathHelper.CustomSetActive(m_text.gameObject, true);
        // Only the latest tip's timer hides it, so an earlier timer cannot cut a newer tip short.
        m_hideTimer = autoHide ? Framework.Singleton<CTimerManager>.Instance.AddTimer(2000, 1, seq =>
        {
            if (seq == m_hideTimer)
                MathHelper.CustomSetActive(m_text.gameObject, false);
        }) : 0;
    }
}
