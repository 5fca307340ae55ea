/*
 * Test scene for the ad bridge: buttons prepare and show interstitial ads for pid "5", prepare and
 * show video icon ads for pid "6", and forward clicks and installs on the current icon ad. Start
 * wires every handler, and the icon component's OnPlay callback hands over the Java ad object that
 * the click and install buttons and the title texts then use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AlgorAdsDemo : MonoBehaviour
{
    public Button InitAdsBtn;
    public Button ShowNormalAdsBtn;
    public Button ShowStyleAdsBtn;

    public Button InitIconBtn;
    public Button ShowIconBtn;
    public Button HideIconBtn;
    public Text pathTxt;
    public Text title;
    public Text title2;
    public Text testTxt;
    public RawImage img;
    private string path;

    public UnityEngine.Video.VideoPlayer vp;
    public Button imgBtn;
    public Button txtBtn;

    public IconAdComponent iconAdC;

    public AlgorPauseEvent eve;

    AndroidJavaObject ajo;
    void Start()
    {
        eve.OnClickMenuEvent = () => { testTxt.text = "点击菜单"; };
        eve.OnClickResumeEvent = () => { testTxt.text = "点击返回"; };

        // Runs each time an icon video starts playing; ajo is replaced, so the click and install
        // buttons act on the most recently played ad.
        iconAdC.OnPlay = (_ajo) =>
        {
            ajo = _ajo;
            Debug.LogError("ajo geted");
            title.text = AlgorAdsMain.instance.GetIconTitle(ajo);
            title2.text = AlgorAdsMain.instance.GetIconCTAText(ajo);
        };

        InitAdsBtn.onClick.AddListener(InitAds);
        ShowNormalAdsBtn.onClick.AddListener(ShowNormalAds);
        ShowStyleAdsBtn.onClick.AddListener(ShowStyleAds);

        InitIconBtn.onClick.AddListener(() =>
        {
            AlgorAdsMain.instance.AlgorPrepareAD("6");
        });

        ShowIconBtn.onClick.AddListener(ShowIcon);

        imgBtn.onClick.AddListener(() =>
        {
            // Before any icon has played ajo is null, and CallIconClick then does nothing.
            AlgorAdsMain.instance.CallIconClick(ajo);
        });

        txtBtn.onClick.AddListener(() =>
        {
            AlgorAdsMain.instance.CallIconInstall(ajo);
        });

        HideIconBtn.onClick.AddListener(() =>
        {
            vp.gameObject.SetActive(!vp.gameObject.activeSelf);
        });
    }

    private void InitAds()
    {
        AlgorAdsMain.instance.AlgorPrepareAD("5");
    }

    private void ShowNormalAds()
    {
        AlgorAdsMain.instance.AlgorShowAD("5");
    }

    private void ShowStyleAds()
    {
        AlgorAdsMain.instance.AlgorShowADWithStyle("5", 1);
    }

    private void ShowIcon()
    {
        try
        {
            iconAdC.ChangePid("6");
        }
        catch (System.Exception ex)
        {
            // On failure the message is shown; on success path keeps its earlier value, so the
            // label still shows the last error.
            path = ex.Message;
            pathTxt.text = path;
            Debug.LogError(ex);
        }
        pathTxt.text = path;
    }
}
