/*
 * Runs a two-step tutorial over the level list and the play screens. UIGuide keeps itself in the
 * static Instance and holds one current GuideNode; TriggerNode1 and TriggerNode2 create nodes and
 * call OnEnter, while TriggerNode2 and OnDestroy call OnExit to remove handlers and resources.
 * GuideNode1 raises the first level item and a finger above the guide, and it opens the play
 * screen when the highlighted spot is pressed. GuideNode2 loops a draw-line demonstration: it lays
 * out the star segments, grows a line while a finger presses, replays the full path, then shows
 * the three-star picture and starts over. GuideDone records completion and closes the guide.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using conf;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Rendering;

public class UIGuide : Framework.CUIComponent {
    GuideNode m_curGuideNode;

	UIConfig m_uiConfig = new UIConfig();

	// Use this for initialization
	protected override void Awake() {
		// Instance is set here and cleared in OnDestroy, so the guide nodes can reach the frame's
		// sorting order only while this component exists; the draw-line section stays hidden until
		// GuideNode2 enters.
		Instance = this;
		m_uiConfig.Init(this.transform);
		MathHelper.CustomSetActive( m_uiConfig.Get("@DrawLineGuide").gameObject, false);
	}

	/// <summary>
	/// Exiting the current node detaches its touch handlers from this form's widgets and releases
	/// any canvas or sprite it holds.
	/// </summary>
	protected override void OnDestroy(){
		if (m_curGuideNode != null){
			m_curGuideNode.OnExit();
			m_curGuideNode = null;
		}
		Instance = null;
	}

    /// <summary>
    /// A second trigger while GuideNode1 is current is ignored, so repeated calls don't add
    /// handlers or canvases twice.
    /// </summary>
    public void TriggerNode1(UILevel uiLv, t_Level lvCfg){
        if (m_curGuideNode is GuideNode1)
            return;
        m_curGuideNode = new GuideNode1(uiLv, m_uiConfig, lvCfg);
        m_curGuideNode.OnEnter();
    }

    /// <summary>
    /// Any current node exits first, so its handlers and assets are gone before the demonstration
    /// node starts.
    /// </summary>
    public void TriggerNode2(t_Level lvCfg, CLineData data){
        if (m_curGuideNode != null){
            m_curGuideNode.OnExit();
            m_curGuideNode = null;
        }
        m_curGuideNode = new GuideNode2(m_uiConfig, lvCfg, data);
        m_curGuideNode.OnEnter();
    }

    /// <summary>
    /// Records completion with CPlayerData before closing this guide's frame.
    /// </summary>
    internal void GuideDone() {
        Framework.Singleton<CPlayerData>.Instance.RecordGuide();
        selfFrame.Close();
    }

    public static UIGuide Instance {
        get;
        private set;
    }
}

/// <summary>
/// Lifecycle for one tutorial step: OnEnter runs after construction and OnExit runs when the step
/// is left.
/// </summary>
abstract class GuideNode {
    public abstract void OnEnter();
    public abstract void OnExit();
    public abstract void Update();
}

class GuideNode1 : GuideNode {
    UIConfig m_uiConfig;
    t_Level m_lvCfg;

    Canvas m_canvas;

	public GuideNode1(UILevel uiLv, UIConfig uiConfig, t_Level lvCfg){
        m_lvCfg = lvCfg;
		m_uiConfig = uiConfig;
        // Sorting makes the first item's Unlock/BG draw one order above the guide frame and the
        // finger two above, so both stay visible over the guide; OnExit destroys this added Canvas
        // again.
        m_canvas = uiLv.firstItem.transform.Find("Unlock/BG").gameObject.AddComponent<Canvas>();
        m_canvas.overrideSorting = true;
        m_canvas.sortingOrder = UIGuide.Instance.selfFrame.GetSortingOrder() + 1;

        var  guideFingerCanvas = uiConfig.Get<Canvas>("@GuideFinger");
        guideFingerCanvas.sortingOrder = UIGuide.Instance.selfFrame.GetSortingOrder()+2;
    }

    public override void OnEnter(){
        MathHelper.CustomSetActive(m_uiConfig.Get("@FingerPanel").gameObject, true);
        UGUIEvent evt = m_uiConfig.Get("@GuideLvTouch").gameObject.GetComponent<UGUIEvent>();
        evt.onPointerDown += OnDrawLineTouchBegin;
        evt.onPointerUp += OnDrawLineTouchEnd;
    }

    public override void OnExit(){
        if (m_canvas != null){
            GameObject.Destroy(m_canvas);
            m_canvas = null;
        }
        MathHelper.CustomSetActive(m_uiConfig.Get("@FingerPanel").gameObject, false);
        UGUIEvent evt = m_uiConfig.Get("@GuideLvTouch").gameObject.GetComponent<UGUIEvent>();
        evt.onPointerDown -= OnDrawLineTouchBegin;
        evt.onPointerUp -= OnDrawLineTouchEnd;
    }
    
    public override void Update() {
    }

    /// <summary>
    /// Pressing the highlighted spot opens the play form and hands it this step's level config.
    /// </summary>
    void OnDrawLineTouchBegin(UnityEngine.EventSystems.PointerEventData ped, UGUIEvent sender){
        Framework.Singleton<Framework.CUIManager>.Instance.OpenFormSync(LorviVo.CUIID.Canvas_Play, true, true, uiForm => {
            UIPlay uiPlay = uiForm.GetComponent<UIPlay>();
            uiPlay.SetData(m_lvCfg);
        }, false);
    }
    
    void OnDrawLineTouchEnd(UnityEngine.EventSystems.PointerEventData ped, UGUIEvent sender){
    }
}

partial class GuideNode2 : GuideNode {
    /// <summary>
    /// Two-point buffer reused for every straight line drawn; the constructor fills both slots so
    /// that indexes 0 and 1 exist.
    /// </summary>
    List<Vector3> tmpPoints = new List<Vector3>(2);
    CLineData m_data;

    float m_drawLineLength;
    t_Level m_lvCfg;
    CUIDrawLine m_drawLine;
    CUIDrawLine m_hintLine_basic;
    CUIDrawLine m_hintLine01;
    CUIDrawLine m_hintLine02;
    CUIDrawLine m_hintLine03;
    Image m_mainTex;
    UIGameResult m_uiResult;

    t_Setting m_drawLineSpeedCfg;
    UIConfig m_uiConfig;
    bool bExit = false;
    bool bHasScale;

    /// <summary>
    /// Level sprite retained for the Step2 picture; it is released before reloading and in OnExit.
    /// </summary>
    CAsset m_sptAsset;

    /// <summary>
    /// The draw line gets size 10 and its onComplete is hooked to OnPlayComplete, which keeps the
    /// demo looping; setting 1001 holds the grow speed that PlayTween reads.
    /// </summary>
    public GuideNode2(UIConfig uiConfig, t_Level lvCfg, CLineData data){
        m_lvCfg = lvCfg;
        m_data = data;
        m_uiConfig = uiConfig;
        
        tmpPoints.Add(Vector3.zero);
        tmpPoints.Add(Vector3.zero);
        
        MathHelper.CustomSetActive(m_uiConfig.Get("@FingerPanel").gameObject, false);
        m_drawLine = m_uiConfig.Get<CUIDrawLine>("@DrawLine");
        m_drawLine.lineSize = 10;
        m_drawLine.onComplete += OnPlayComplete;
        m_hintLine_basic = m_uiConfig.Get<CUIDrawLine>("@hintLine_basic");
        m_hintLine01 = m_uiConfig.Get<CUIDrawLine>("@hintLine_01");
        m_hintLine02 = m_uiConfig.Get<CUIDrawLine>("@hintLine_02");
        m_hintLine03 = m_uiConfig.Get<CUIDrawLine>("@hintLine_03");
        m_mainTex = m_uiConfig.Get<Image>("@_MainTex");

        m_drawLineSpeedCfg = Framework.Singleton<GameData>.Instance.GetSettingByID(1001);
        t_Setting angleSpeedCfg = Framework.Singleton<GameData>.Instance.GetSettingByID(1003);
        // Only setting 1003's second value, the fold speed, is applied here.
        PolygonLine.s_angleSpeed = angleSpeedCfg.fVal2;
    }

    /// <summary>
    /// Lays out the star segments before showing the section, then starts the first demonstration.
    /// </summary>
    public override void OnEnter(){
        InitContourLine();
        MathHelper.CustomSetActive(m_uiConfig.Get("@DrawLineGuide").gameObject, true);
        UGUIEvent evt = m_uiConfig.Get("@DrawLineTouchBoard").gameObject.GetComponent<UGUIEvent>();
        evt.onPointerDown += OnDrawLineTouchBegin;
        evt.onPointerUp += OnDrawLineTouchEnd;
        PlayTween();
    }

    public override void OnExit(){
        // bExit stops pending timer callbacks from restarting the demo after exit; the grow tween,
        // tagged with this node, is killed so it draws nothing more.
        bExit = true;
        DOTween.Kill(this);
        UGUIEvent evt = m_uiConfig.Get("@DrawLineTouchBoard").gameObject.GetComponent<UGUIEvent>();
        evt.onPointerDown -= OnDrawLineTouchBegin;
        evt.onPointerUp -= OnDrawLineTouchEnd;
        m_drawLine.onComplete -= OnPlayComplete;
        if (m_sptAsset != null)
            m_sptAsset.Release(this);
    }

    /// <summary>
    /// Hands the whole path to the draw line to play; its onComplete then reaches OnPlayComplete.
    /// </summary>
    void DoDraw() {
        var points = m_data.points;
        m_drawLine.SetLineData(points);
        m_drawLine.DoDraw();
        
    }
    /// <summary>
    /// Collapses the draw line to the first point and splits the path by the level's star
    /// percentages into four hint lines; with total length 1000 and nOneStar 40, nTwoStar 70,
    /// nThreeStar 90, the segments cover 0–400, 400–700, 700–900 and 900–1000.
    /// </summary>
    void InitContourLine(){
        m_drawLineLength = 0;
        
        tmpPoints[0] = m_data.points[0];
        tmpPoints[1] = m_data.points[0];
        UIPlay.SetHintLine(m_drawLine, tmpPoints);
        
        float fromLen = 0;
        float toLen = m_data.GetTotalLength() * m_lvCfg.nOneStar * 0.01f;
        List<Vector3> tmp = UIPlay.GetPoints(m_data, fromLen, toLen);
        UIPlay.SetHintLine(m_hintLine_basic, tmp);
        
        fromLen = toLen;
        toLen = m_data.GetTotalLength() * m_lvCfg.nTwoStar * 0.01f;
        tmp = UIPlay.GetPoints(m_data, fromLen, toLen);
        UIPlay.SetHintLine(m_hintLine01, tmp);

        fromLen = toLen;
        toLen = m_data.GetTotalLength() * m_lvCfg.nThreeStar * 0.01f;
        tmp = UIPlay.GetPoints(m_data, fromLen, toLen);
        UIPlay.SetHintLine(m_hintLine02, tmp);

        fromLen = toLen;
        toLen = m_data.GetTotalLength();
        tmp = UIPlay.GetPoints(m_data, fromLen, toLen);
        UIPlay.SetHintLine(m_hintLine03, tmp);

    }
    
    void OnDrawLineTouchEnd(UnityEngine.EventSystems.PointerEventData ped, UGUIEvent sender){
    }

    Sprite LoadSprite(){
        if (m_sptAsset != null)
            m_sptAsset.Release(this);
        m_sptAsset = Framework.Singleton<CPlayerData>.Instance.GetLevelSprite(m_lvCfg, 3);
        m_sptAsset.Retain(this);
        return m_sptAsset.resSprite;
    }

    /// <summary>
    /// Switches to Step2 with the three-star level picture, then restarts the demonstration after
    /// the 1000 timer delay.
    /// </summary>
    void OnPlayComplete(){
        
        if(bExit){
            return;
        }
        MathHelper.CustomSetActive(m_uiConfig.Get("@Step1").gameObject, false);
        MathHelper.CustomSetActive(m_uiConfig.Get("@Step2").gameObject, true);
        MathHelper.CustomSetActive(m_uiConfig.Get("@LineRoot").gameObject, false);
        MathHelper.CustomSetActive(m_uiConfig.Get("@DrawLine").gameObject, false);
        
        m_mainTex.sprite = LoadSprite();
        m_mainTex.SetNativeSize();
        Framework.Singleton<CTimerManager>.Instance.AddTimer(1000, 1, (_seq)=>{
            PlayTween();
        });
        
    }

    /// <summary>
    /// One demo round: the finger shrinks to 0.75 over 1 second under "Hold!", then the line grows
    /// straight up from the first point to the path's total length; the tips then change to
    /// "Release!", the finger scales back over 1 second, and DoDraw replays the real path.
    /// </summary>
    public void PlayTween(){
        if(bExit){
            return;
        }
        
        MathHelper.CustomSetActive(m_uiConfig.Get("@Step1").gameObject, true);
        MathHelper.CustomSetActive(m_uiConfig.Get("@Step2").gameObject, false);

        MathHelper.CustomSetActive(m_uiConfig.Get("@LineRoot").gameObject, true);
        MathHelper.CustomSetActive(m_uiConfig.Get("@DrawLine").gameObject, true);

        float drawLineLength = 0;
        // The grown length lives in a local captured by both closures, so every round starts from
        // zero.
        DOGetter<float> getter = () => drawLineLength;
        DOSetter<float> setter = f =>{
            drawLineLength = f;
            tmpPoints[0] = m_data.points[0];
            tmpPoints[1] = m_data.points[0] + Vector3.up * drawLineLength;
            UIPlay.SetHintLine(m_drawLine, tmpPoints);
        };

        // Grow speed defaults to 340 length per second unless setting 1001 exists; with total
        // length 680 and speed 340, the grow tween lasts 2 seconds.
        float addLengthSpeed = 340;
        if (m_drawLineSpeedCfg != null)
            addLengthSpeed = m_drawLineSpeedCfg.fVal2;
        // Stops the draw line's current playback, and the next lines reset it to a zero-length
        // line so the previous round's path disappears.
        m_drawLine.StopDraw();

        tmpPoints[0] = m_data.points[0];
        tmpPoints[1] = m_data.points[0];
        UIPlay.SetHintLine(m_drawLine, tmpPoints);
        

        m_uiConfig.Get<Text>("@Step1_Tips").text = "Hold!";
        MathHelper.CustomSetActive(m_uiConfig.Get("@Step1_Ring").gameObject, false);
        var t = m_uiConfig.Get<RectTransform>("@Step1_Finger");
        // Killing tweens on the finger first keeps rounds from stacking scale animations.
        DOTween.Kill(t);
        t.localScale= Vector3.one;
        t.DOScale(Vector3.one*0.75f, 1).SetEase(Ease.Linear).OnComplete(() => {
            MathHelper.CustomSetActive(m_uiConfig.Get("@Step1_Ring").gameObject, true);
            // SetId(this) tags the grow tween with this node, so OnExit can kill it.
            DOTween.To(getter, setter, m_data.GetTotalLength(), m_data.GetTotalLength()/addLengthSpeed).OnComplete(() => {
                MathHelper.CustomSetActive(m_uiConfig.Get("@Step1_Ring").gameObject, false);
                m_uiConfig.Get<Text>("@Step1_Tips").text = "Release!";
                t.DOScale(Vector3.one, 1).SetEase(Ease.Linear).OnComplete(() => {
                    DoDraw();
                }).Play();
            }).SetId(this).Play();
        }).Play();
    }
}
