/*
 * Builds a debug panel of buttons at startup, one for each method of this class marked with the
 * nested Test attribute, so each SDK call can be fired by hand. Awake scans this class's own
 * methods by reflection, clones the hidden template button beside it, labels each clone with the
 * attribute's text and binds the method as its click handler. The handlers forward to services
 * held by the SdkMgr singleton or call the Facebook SDK directly. A close button shuts the owning
 * CUIFrame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Framework;
using GooglePlayGames;
using Facebook.Unity;
using System.Reflection;


/// <summary>
/// 测试框架
/// </summary>
public class UITest : MonoBehaviour
{
    public Button btnClose;
    /// <summary>
    /// Template for the generated buttons; its parent receives every clone.
    /// </summary>
    public GameObject prefabButton;

    void Awake()
    {
        btnClose.onClick.AddListener(() =>
        {
            GetComponent< CUIFrame>().Close();
        });

        // Hiding the template keeps it out of the list; clones made from it start inactive too
        // until switched on below.
        MathHelper.CustomSetActive(prefabButton, false);
        Type t = this.GetType();
        // DeclaredOnly skips inherited MonoBehaviour members, and NonPublic is needed because
        // every test method is private.
        MethodInfo[] mis = t.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
        foreach (MethodInfo mi in mis)
        {
            if (mi.IsDefined(typeof(TestAttribute), true))
            {
                TestAttribute attribute = mi.GetCustomAttributes(typeof(TestAttribute), true)[0] as TestAttribute;
                // Binding by name to UnityAction requires a parameterless void method, so a marked
                // method with any other signature makes CreateDelegate throw here.
                UnityEngine.Events.UnityAction action = System.Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), this, mi.Name) as UnityEngine.Events.UnityAction;

                GameObject go = GameObject.Instantiate(prefabButton);
                // Passing false keeps the clone's local layout under the shared parent instead of
                // preserving its world position.
                go.transform.SetParent(prefabButton.transform.parent, false);
                MathHelper.CustomSetActive(go, true);
                // Assumes the template holds a Text child and a Button component; a null from
                // either lookup would throw.
                go.GetComponentInChildren<Text>().text = attribute.name;

                go.GetComponent<Button>().onClick.AddListener(action);
            }
        }
    }

    #region test1
    [Test("对接全屏广告")]
    private void FuckAds()
    {
        Singleton<SdkMgr>.Instance.algor.ShowNormalAds();
    }

    [Test("对接全屏广告style=1")]
    private void FuckAds2()
    {
        Singleton<SdkMgr>.Instance.algor.ShowStyleAds();
    }
    #endregion

    #region test2
    [Test("FB Init")]
    private void FBInit()
    {
        Singleton<SdkMgr>.Instance.facebook.Init();
    }

    [Test("FB登录")]
    private void FBLogin()
    {
        Singleton<SdkMgr>.Instance.facebook.Login();
    }

    [Test("FB分享Link")]
    private void FBShare()
    {
        FB.ShareLink(new System.Uri("http://www.share-host.example/share/1200x628_house_share.jpg"), string.Empty, string.Empty);
    }

    [Test("FB分享Link")]
    private void FBShare1()
    {
        // File under the writable folder, passed as the image URI of the shared link.
        string path = GameUtility.WritablePath + "uimain_snashoot.png";
        Singleton<SdkMgr>.Instance.facebook.ShareLink(new System.Uri("https://developers.facebook.com/"), "分享图片", "主题", new System.Uri(path));
    }

    [Test("FB分享图片")]
    private void FBShare2()
    {
        string path = GameUtility.WritablePath + "uimain_snashoot.png";
        // Captures the UI camera at 375 by 667 pixels; the texture is destroyed once encoded
        // because only the PNG bytes are uploaded.
        var texture = GameUtility.Snapshoot(Singleton<CUIManager>.Instance.uiCamera, 375, 667);
        var encodedImage = texture.EncodeToPNG();
        UnityEngine.Object.Destroy(texture);

        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", encodedImage, "screenshot.png");
        // Sends the PNG as the multipart field "image" in a POST to the me/photos Graph path.
        FB.API("me/photos", HttpMethod.POST, (IGraphResult result) =>
        {

        }, wwwForm);
    }
    #endregion


    #region 
    private static Facebook.Unity.FacebookDelegate<IGraphResult> gi;
    #endregion

    #region test5
    [Test("Google Init")]
    private void GPInit()
    {
        Singleton<SdkMgr>.Instance.google.Init();
    }

    [Test("Google Rank")]
    private void GPRank()
    {
        Singleton<SdkMgr>.Instance.google.ShowLeaderboard("YOUR_LEADERBOARD_ID");
    }

    [Test("Google 上传分数")]
    private void GPUploadRank()
    {
        Singleton<SdkMgr>.Instance.google.PostScore(100, "YOUR_LEADERBOARD_ID");
    }
    #endregion

    #region
    [Test("AdInit")]
    private void ADInit()
    {
        Singleton<SdkMgr>.Instance.upltv.Init();
    }

    [Test("展示横幅广告")]
    private void AdShow1()
    {
        Singleton<SdkMgr>.Instance.upltv.ShowBannerAds();
    }

    [Test("插屏广告")]
    private void AdShow2()
    {
        Singleton<SdkMgr>.Instance.upltv.ShowIntersitialAds();
    }

    [Test("奖励视频广告")]
    private void AdShow3()
    {
        Singleton<SdkMgr>.Instance.upltv.ShowRewardedVideo();
    }
    #endregion


    [Test("GA Init")]
    private void GAInit()
    {
        Singleton<SdkMgr>.Instance.ga.Init();
    }

    [Test("GA Report")]
    private void GAReport()
    {
        Singleton<SdkMgr>.Instance.ga.ReportEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "test start");
    }

    [Test("Firebase Init")]
    private void FirebaseInit()
    {
        Singleton<SdkMgr>.Instance.gaFirebase.Init();
    }

    [Test("Firebase Report")]
    private void FirebaseReport()
    {
        Singleton<SdkMgr>.Instance.gaFirebase.AnalyticsLogin();
    }

    #region
    /// <summary>
    /// Attribute read by Awake; name becomes the button label and duplicates simply yield two
    /// buttons with the same text.
    /// </summary>
    public class TestAttribute : System.Attribute
    {
        public string name;
        public TestAttribute(string strName)
        {
            this.name = strName;
        }
    }
    #endregion
}
