/*
 * Runs one round of a line game: the player holds a touch to grow a vertical line, and on release
 * that length is laid along the level's contour and graded against star thresholds given as
 * percentages of the contour length. The state goes from eNone to ePrepare on touch down, to
 * eDrawing on release, and to eGameOver when the PolygonLine completes; InitContourLine sets it
 * back to eNone. SetData must run first, because it loads the contour.
 */
using LorviVo;
using Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIPlay : CUIComponent
{
	public enum enState
	{
		eNone,
		ePrepare,
		eDrawing,
		eGameOver,
	}

	CAtlasData _uiAtlas;
	CAtlasData uiAtlas
	{
		get
		{
			if(_uiAtlas == null)
			{
				_uiAtlas = ABMgrImpl.Instance
					.LoadImme(enResTag.ui, enResType.atlas, "assets/bundle/atlas/ui/play.png.prefab").GetAtlas();
			}
			return _uiAtlas;
		}
	}
	enState m_state;
	CLineData m_data;
	PolygonLine m_drawLine;
	float m_drawLineLength;
	conf.t_Level m_lvCfg;
	CUIDrawLine m_hintLine_basic;
	CUIDrawLine m_hintLine01;
	CUIDrawLine m_hintLine02;
	CUIDrawLine m_hintLine03;
	Image m_mainTex;
	UIGameResult m_uiResult;
	conf.t_Setting m_drawLineSpeedCfg;
	CAsset m_sptAsset;
	/// <summary>
	/// Counts down once per finished round; OnPlayComplete uses it to space out interstitial ads.
	/// </summary>
	int m_adCount = 5;
	/// <summary>
	/// nID of the level whose tips line was bought with a rewarded video, or -1 when no tips line
	/// should show.
	/// </summary>
	int m_tipsLvID = -1;

	[NonSerialized]
	public string[] strWords = new string[]{ "Too Bad!", "Too Bad!", "Too Bad!", "Close enough!", "Do Better!", "Brilliant!", "Perfect!" };

	public conf.t_Level lvCfg
	{
		get
		{
			return m_lvCfg;
		}
	}

	public CLineData lineData
	{
		get
		{
			return m_data;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		Singleton<CUIEventManager>.Instance.AddUIEventListener(enUIEventID.CloseForm, OnFormClose);

		Button btnSetting = uiConfig.Get<Button>("@BtnSetting");
		btnSetting.onClick.AddListener(OnSettingClick);
		Button btnTips = uiConfig.Get<Button>("@BtnTips");
		btnTips.onClick.AddListener(OnTipsClick);

		UGUIEvent ugui = uiConfig.Get("@DrawLineTouchBoard").gameObject.AddComponent<UGUIEvent>();
		ugui.onPointerDown += OnDrawLineTouchBegin;
		ugui.onPointerUp += OnDrawLineTouchEnd;

		m_drawLine = uiConfig.Get<PolygonLine>("@DrawLine");
		m_drawLine.onComplete += OnPlayComplete;
		m_hintLine_basic = uiConfig.Get<CUIDrawLine>("@hintLine_basic");
		m_hintLine01 = uiConfig.Get<CUIDrawLine>("@hintLine_01");
		m_hintLine02 = uiConfig.Get<CUIDrawLine>("@hintLine_02");
		m_hintLine03 = uiConfig.Get<CUIDrawLine>("@hintLine_03");
		m_mainTex = uiConfig.Get<Image>("@_MainTex");

		GameObject go = uiConfig.Get("@GameResult").gameObject;
		m_uiResult = go.GetComponent<UIGameResult>();
		m_uiResult.Init(this);
		MathHelper.CustomSetActive(go, false);

		// Setting 1001 gives the growth speed used in CustomUpdate, 1002 the drawn line width, and
		// 1003 a static angle speed shared by every PolygonLine.
		m_drawLineSpeedCfg = GameData.Instance.GetSettingByID(1001);
		conf.t_Setting cfg = GameData.Instance.GetSettingByID(1002);
		m_drawLine.lineRenderer.startWidth = cfg.fVal2;
		m_drawLine.lineRenderer.endWidth = cfg.fVal2;
		cfg = GameData.Instance.GetSettingByID(1003);
		PolygonLine.s_angleSpeed = cfg.fVal2;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		Singleton<CUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.CloseForm, OnFormClose);
		if (m_sptAsset != null)
		{
			m_sptAsset.Release(this);
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		MathHelper.CustomSetActive(uiConfig.Get("@BtnSetting").gameObject, true);
	}

	public override void OnClose()
	{
		base.OnClose();
		StopDraw();
		m_tipsLvID = -1;
	}

	/// <summary>
	/// The settings button is hidden while the settings form is open and is shown again here when
	/// that form closes.
	/// </summary>
	void OnFormClose(CUIEvent uiEvent)
	{
		if(uiEvent.m_srcFormScript.m_formPath == CUIID.Canvas_Setting)
		{
			MathHelper.CustomSetActive(uiConfig.Get("@BtnSetting").gameObject, true);
		}
	}

	/// <summary>
	/// Treats nID as a one-based position in the level list, so lvConfgs[nID] is the level after
	/// this one. Once nID reaches the list count there is no next level, and the form closes.
	/// </summary>
	internal void NextLevel()
	{
		int curNo = m_lvCfg.nID;
		if (curNo >= GameData.Instance.lvConfgs.Count)
		{
			Close();
			return;
		}
		conf.t_Level cfg = GameData.Instance.lvConfgs[curNo];
		SetData(cfg);
	}

	public bool IsLastLv()
    {
		int curNo = m_lvCfg.nID;
		if (curNo >= GameData.Instance.lvConfgs.Count)
		{
			return true;
		}
		return false;
	}

	public void SetData(conf.t_Level lvCfg)
	{
		m_lvCfg = lvCfg;
		m_data = CLineData.LoadData("LineData/" + lvCfg.strLineData + "_1.json");
		uiConfig.Get<Text>("@LevelTitle").text = "Level " + lvCfg.nID;
		InitContourLine();
		if(UIGuide.Instance != null)
        {
			UIGuide.Instance.TriggerNode2(m_lvCfg, m_data);
		}
	}

	/// <summary>
	/// Also hides both result banners and the fireworks. Restoring the music volume to 1 undoes the
	/// 0.9 set in OnPlayComplete.
	/// </summary>
	public void ShowResult(bool bShow)
	{
		MathHelper.CustomSetActive(uiConfig.Get("@LineRoot").gameObject, !bShow);
		MathHelper.CustomSetActive(uiConfig.Get("@TopBG").gameObject, !bShow);
		MathHelper.CustomSetActive(m_uiResult.gameObject, bShow);
		MathHelper.CustomSetActive(uiConfig.Get("@Lost").gameObject, false);
		MathHelper.CustomSetActive(uiConfig.Get("@Win").gameObject, false);
		MathHelper.CustomSetActive(uiConfig.Get("@ef_FireWorks_02").gameObject, false);
		if(!bShow)
        {
			Singleton<AudioMgr>.Instance.SetVolume(ActorAudioType.MainBGM, 1f);
		}
	}

	void OnDrawLineTouchEnd(PointerEventData ped, UGUIEvent sender)
	{
		if (m_state != enState.ePrepare)
		{
			return;
		}
		DoDraw();
	}

	/// <summary>
	/// Walks the contour, taking whole segments while enough length remains, then ends with a
	/// partial point. With points (0,0), (100,0), (100,50) and a length of 120, the path ends at
	/// (100,20). On the last segment the full remainder is used, so an overlong length runs past
	/// the contour's end.
	/// </summary>
	void DoDraw()
	{
		m_state = enState.eDrawing;
		List<Vector3> points = new List<Vector3>();
		float remainDis = m_drawLineLength;
		points.Add(m_data.points[0]);
		for (int i = 1; i < m_data.points.Count; i++)
		{
			Vector3 dir = m_data.points[i] - m_data.points[i-1];
			float mag = dir.magnitude;
			if(remainDis < mag || i == m_data.points.Count - 1)
			{
				points.Add(m_data.points[i - 1] + dir.normalized * remainDis);
				break;
			}else
			{
				points.Add(m_data.points[i]);
				remainDis -= mag;
			}
		}
		m_drawLine.PointGroup = points.ToArray();
		m_drawLine.InitLine();
		m_drawLine.DoDraw();
	}

	void StopDraw()
	{
		m_state = enState.eNone;
		m_drawLine.StopDraw();
	}

	/// <summary>
	/// Only a touch in eNone starts a round, so touches during drawing or after game over are
	/// ignored until InitContourLine resets the state.
	/// </summary>
	void OnDrawLineTouchBegin(PointerEventData ped, UGUIEvent sender)
	{
		if (m_state != enState.eNone)
		{
			return;
		}
		m_state = enState.ePrepare;
		if(UIGuide.Instance != null)
        {
			UIGuide.Instance.GuideDone();
		}
	}

	/// <summary>
	/// The tips line is set up right after the video call, in the same click. It is kept only while
	/// this level stays loaded.
	/// </summary>
	public void OnTipsClick()
	{
		if (!SdkMgr.Instance.isUpltvRewardReady())
		{
			MonoSingleton<UIPopupTips>.Instance.PopupTips("Rewarded Video Not Ready", true);
			return;
		}

		SdkMgr.Instance.ShowRewardedVideo();
		m_tipsLvID = m_lvCfg.nID;
		InitTipsLine();
	}

	public void OnSettingClick()
	{
		if (m_state != enState.eNone)
		{
			return;
		}
		if(UIGuide.Instance != null)
        {
			return;
        }
		MathHelper.CustomSetActive(uiConfig.Get("@BtnSetting").gameObject, false);
		CUIManager.Instance.OpenFormImme(CUIID.Canvas_Setting, false, true, false);
	}

	public void Close()
	{
		ShowResult(false);
		selfFrame.Close();
	}

	public override void CustomUpdate()
	{
		base.CustomUpdate();
		switch (m_state)
		{
			// While the touch is held, the line grows at 340 units per second unless setting 1001
			// gives a speed. Its second point moves straight up from the contour start, using the
			// two-point renderer set up in InitContourLine.
			case enState.ePrepare:
				{
					float speed = 340f;
					if (m_drawLineSpeedCfg != null)
					{
						speed = m_drawLineSpeedCfg.fVal2;
					}
					m_drawLineLength += speed * Time.deltaTime;
					m_drawLine.lineRenderer.SetPosition(1, m_data.points[0] + Vector3.up * m_drawLineLength);
				}
				break;
			case enState.eDrawing:
				break;
		}
	}

	/// <summary>
	/// Resets the round and splits the contour into four hint bands by length. With a total of 1000
	/// and thresholds 50, 70 and 90, the bands run 0–500, 500–700, 700–900 and 900–1000.
	/// </summary>
	public void InitContourLine()
	{
		StopDraw();
		ShowResult(false);
		Color color = m_mainTex.color;
		color.a = 0;
		m_mainTex.color = color;
		m_state = enState.eNone;
		m_drawLineLength = 0;
		m_drawLine.ResetLine();
		m_drawLine.lineRenderer.positionCount = 2;
		m_drawLine.lineRenderer.SetPosition(0, m_data.points[0]);
		m_drawLine.lineRenderer.SetPosition(1, m_data.points[0]);

		float startLen = 0f;
		float endLen = m_data.GetTotalLength() * m_lvCfg.nOneStar * 0.01f;
		// 基准线
		List<Vector3> pointList = GetPoints(m_data, startLen, endLen);
		SetHintLine(m_hintLine_basic, pointList);
		// 1星
		startLen = endLen;
		endLen = m_data.GetTotalLength() * m_lvCfg.nTwoStar * 0.01f;
		pointList = GetPoints(m_data, startLen, endLen);
		SetHintLine(m_hintLine01, pointList);
		// 2星
		startLen = endLen;
		endLen = m_data.GetTotalLength() * m_lvCfg.nThreeStar * 0.01f;
		pointList = GetPoints(m_data, startLen, endLen);
		SetHintLine(m_hintLine02, pointList);
		// 3星
		startLen = endLen;
		endLen = m_data.GetTotalLength();
		pointList = GetPoints(m_data, startLen, endLen);
		SetHintLine(m_hintLine03, pointList);
		Image imgShowAdsTips = uiConfig.Get<Image>("@BtnTips");
		imgShowAdsTips.sprite = uiAtlas[SdkMgr.Instance.isUpltvRewardReady() ? "bg_light_on" : "bg_light_off"];
		InitTipsLine();
	}

	/// <summary>
	/// The tips line rises from the contour start by the contour's total length, the same way the
	/// held line grows, so it shows how far to hold.
	/// </summary>
	void InitTipsLine()
    {
		CUIDrawLine tipsLine = uiConfig.Get<CUIDrawLine>("@hintLine_tips");
		if (m_tipsLvID == m_lvCfg.nID)
        {
			MathHelper.CustomSetActive(tipsLine.gameObject, true);
			float endLen = m_data.GetTotalLength();
			List<Vector3> pointList = new List<Vector3>();
			pointList.Add(m_data.points[0]);
			pointList.Add(m_data.points[0] + Vector3.up * endLen);
			SetHintLine(tipsLine, pointList);
		}
		else
		{
			m_tipsLvID = -1;
			MathHelper.CustomSetActive(tipsLine.gameObject, false);
        }
	}

	public static void SetHintLine(CUIDrawLine line, List<Vector3> points)
	{
		line.SetLineData(points);
		line.SetLineHint();
	}

	/// <summary>
	/// Cuts out the part of the contour between two distances, treating segments[i-1] as the
	/// segment that ends at points[i]. The entry and exit points step back from points[i] along the
	/// tangent by the overshoot. With points (0,0), (100,0), (100,100), unit tangents and a range
	/// of 50 to 150, it returns (50,0), (100,0), (100,50). If endLen is never reached, the last
	/// contour point is added.
	/// </summary>
	public static List<Vector3> GetPoints(CLineData lineData, float startLen, float endLen)
	{
		List<Vector3> ret = new List<Vector3>();
		bool isBegin = false;
		float curPointLen = 0f;
		if (startLen == 0f)
		{
			isBegin = true;
			ret.Add(lineData.points[0]);
		}
		for (int i = 1; i < lineData.points.Count; i++)
		{
			float curSegLen = lineData.segments[i - 1].length;
			Vector3 tangent = lineData.segments[i - 1].tangent;
			if (!isBegin && curPointLen + curSegLen >= startLen)
			{
				isBegin = true;
				ret.Add(lineData.points[i] - tangent * (curPointLen + curSegLen - startLen));
			}
			if (isBegin)
			{
				if (curPointLen + curSegLen >= endLen)
				{
					isBegin = false;
					ret.Add(lineData.points[i] - tangent * (curPointLen + curSegLen - endLen));
					break;
				}
				else
				{
					ret.Add(lineData.points[i]);
				}
			}
			curPointLen += curSegLen;
		}
		if (isBegin)
		{
			ret.Add(lineData.points[lineData.points.Count - 1]);
		}
		return ret;
	}

	/// <summary>
	/// Releases the previously held sprite asset before retaining the new one; OnDestroy releases
	/// the last one held.
	/// </summary>
	Sprite LoadSprite(int nStar)
	{
        if (m_sptAsset != null)
        {
			m_sptAsset.Release(this);
		}
		m_sptAsset = CPlayerData.Instance.GetLevelSprite(lvCfg, nStar);
		m_sptAsset.Retain(this);
		return m_sptAsset.resSprite;
	}

	/// <summary>
	/// Grades the drawn length against the contour total T. With T at 1000 and thresholds 50, 70
	/// and 90: 1010 is more than T+5 and counts as too long, 1003 is within 5 of T and counts as
	/// perfect, 950 gets three stars, 800 two, 600 one, and 400 fails.
	/// </summary>
	void OnPlayComplete()
	{
		m_state = enState.eGameOver;
		enGameResultType retType;
		int nStar;
		float oneStarLen = m_data.GetTotalLength() * m_lvCfg.nOneStar * 0.01f;
		float twoStarLen = m_data.GetTotalLength() * m_lvCfg.nTwoStar * 0.01f;
		float threeStarLen = m_data.GetTotalLength() * m_lvCfg.nThreeStar * 0.01f;
		nStar = 0;
		retType = enGameResultType.eFail;
		// 小于1星
		if (m_drawLineLength > m_data.GetTotalLength() + 5f)
		{
			// 超出终点
			retType = enGameResultType.eTooLong;
		}
		else if(m_drawLineLength >= threeStarLen)
		{
			// 3星
			if(Mathf.Abs(m_drawLineLength - m_data.GetTotalLength()) < 5f)
			{
				retType = enGameResultType.ePerfect;
				nStar = 3;
			}
			else
			{
				retType = enGameResultType.eThreeStar;
				nStar = 3;
			}
		}else if (m_drawLineLength >= twoStarLen)
		{
			// 2星
			retType = enGameResultType.eTwoStar;
			nStar = 2;
		}
		else if (m_drawLineLength >= oneStarLen)
		{
			// 1星
			retType = enGameResultType.eOneStar;
			nStar = 1;
		}else
		{
			retType = enGameResultType.eFail;
		}
		m_mainTex.sprite = LoadSprite(nStar);
		m_mainTex.SetNativeSize();
		Color color = m_mainTex.color;
		color.a = 0;
		m_mainTex.color = color;
		MathHelper.CustomSetActive(m_mainTex.gameObject, true);
		// These comparisons depend on the numeric order of enGameResultType: values from
		// eThreeStar up show fireworks, and values from eOneStar up count as a win.
		MathHelper.CustomSetActive(uiConfig.Get("@ef_FireWorks_02").gameObject, retType >= enGameResultType.eThreeStar);
		MathHelper.CustomSetActive(uiConfig.Get("@LineRoot").gameObject, false);
		m_adCount--;
		m_mainTex.DOFade(1, 0.75f).OnComplete(()=> {
			m_mainTex.DOFade(0, 0.75f).OnComplete(()=> {
				MathHelper.CustomSetActive(m_mainTex.gameObject, false);
				MathHelper.CustomSetActive(uiConfig.Get("@ef_FireWorks_02").gameObject, false);
				DrawEndGrade(retType);
				if (nStar == 0)
                {
					SdkMgr.Instance.ReportEvent(SdkMgr.ProgressionStatus.Fail, "level_" + m_lvCfg.nID, "grade_" + retType);
				}
				else
                {
					SdkMgr.Instance.ReportEvent(SdkMgr.ProgressionStatus.Complete, "level_" + m_lvCfg.nID, "grade_" + retType);
				}
				// Interstitials start only after level 5. The counter resets only when an ad is
				// actually shown; otherwise it stays at or below zero, and the next round tries
				// again.
				if (m_lvCfg.nID > 5 && m_adCount <= 0)
				{
					if (SdkMgr.Instance.upltv.ShowIntersitialAds())
					{
						m_adCount = 5;
					}
				}
			}).Play();
		}).Play();

		Transform uiResult;
		if(retType >= enGameResultType.eOneStar)
		{
			uiResult = uiConfig.Get("@Win");
		}else
		{
			uiResult = uiConfig.Get("@Lost");
		}
		uiResult.Find("txtWords").GetComponent<Text>().text = strWords[(int)retType];
		MathHelper.CustomSetActive(uiResult.gameObject, true);
		MathHelper.CustomSetActive(uiResult.Find("imgTitle").gameObject, true);

		Singleton<AudioMgr>.Instance.SetVolume(ActorAudioType.MainBGM, 0.9f);
		if(nStar == 0)
        {
			Singleton<AudioMgr>.Instance.PlaySounds("lost");
		}else
        {
			Singleton<AudioMgr>.Instance.PlaySounds("win");
		}
	}

	void DrawEndGrade(enGameResultType retType)
	{
		ShowResult(true);
		m_uiResult.SetResult(retType);
	}

}
