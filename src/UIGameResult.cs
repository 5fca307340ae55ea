/*
 * Shows the end-of-level result panel for a UIPlay screen and routes its buttons back into UIPlay.
 * Init must run first: it stores the UIPlay whose uiConfig supplies every widget, and it wires the
 * replay, exit, stage-clear and next-level buttons. SetResult maps the result type to zero to
 * three stars and saves progress through CPlayerData. It also sets backgrounds, stars, lights and
 * fireworks, and hides the button panel behind a touch mask. A timer later calls OnNextStepClick,
 * which slides the panel up and reveals the buttons that fit the result, while bEnterNextLv, set
 * during scoring, gates the next-level button.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using conf;
using UnityEngine.Rendering;
using DG.Tweening;
using UnityEngine;

public class UIGameResult : MonoBehaviour {
    public Sprite sptWin;
    public Sprite sptLost;
    public Sprite[] m_imgLight;
    public Sprite[] m_resultGB;

    /// <summary>
    /// Owner screen set by Init; every widget lookup and level config goes through it, so nothing
    /// else here works before Init.
    /// </summary>
    UIPlay m_uiPlay;
    enGameResultType m_retType;

    RectTransform bgLight;
    RectTransform perfectLight;

	/// <summary>
	/// Both replay buttons restart the line through UIPlay.InitContourLine, while exit and
	/// stage-clear both close the screen; call this once, since each call adds the listeners again.
	/// </summary>
	internal void Init(UIPlay uiPlay){
		m_uiPlay = uiPlay;
        Button btn = uiPlay.uiConfig.Get<Button>("@BtnReplay");
		btn.onClick.AddListener(OnReplayClick);

        btn = uiPlay.uiConfig.Get<Button>("@BtnExit");
        btn.onClick.AddListener(OnExitClick);

        btn = uiPlay.uiConfig.Get<Button>("@BtnStageClear");
        btn.onClick.AddListener(OnExitClick);

        btn = uiPlay.uiConfig.Get<Button>("@BtnReplay2");
        btn.onClick.AddListener(OnReplayClick);

        btn = uiPlay.uiConfig.Get<Button>("@BtnNextLevel");
        btn.onClick.AddListener(OnNextLevelClick);

        // Cached because SetWinStartByNum spins this light and SetResult swaps its sprite.
        perfectLight = m_uiPlay.uiConfig.Get<RectTransform>("@Light");
    }

    /// <summary>
    /// True only when the last scored result earned at least one star; OnNextLevelClick refuses to
    /// advance otherwise.
    /// </summary>
    bool bEnterNextLv = false;

    /// <summary>
    /// The panel is reset to y = -100 and both fireworks are turned off before the switch, so a
    /// repeated result never keeps the effects or position of the previous one.
    /// </summary>
    public void SetResult(enGameResultType type){
        m_retType = type;
        MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@ButtonPanel").gameObject, false);
		MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@TouchMask").gameObject, true);
        
        Text txtMainTitle = m_uiPlay.uiConfig.Get<Text>("@Words");
        // The enum's integer value indexes strWords, so strWords needs an entry for every result
        // type.
        txtMainTitle.text = m_uiPlay.strWords[(int)type];

        RectTransform tfMainPanel = m_uiPlay.uiConfig.Get<RectTransform>("@MainPanel");
        tfMainPanel.anchoredPosition = new Vector2(0, -100);
        MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@ef_FireWorks").gameObject, false);
        MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@ef_FireWorks_03").gameObject, false);

        // eFail and eTooLong both score 0 stars; eThreeStar and ePerfect both score 3 and differ
        // only in the firework effect and the light sprite, with ePerfect also saving the perfect
        // flag.
        switch (m_retType) {
            case enGameResultType.eFail:
                SetWinStartByNum(0);
                break;
            case enGameResultType.eTooLong:
                SetWinStartByNum(0);
                break;
            case enGameResultType.eOneStar:
                SetWinStartByNum(1);
                break;
            case enGameResultType.eTwoStar:
                SetWinStartByNum(2);
                break;
            case enGameResultType.eThreeStar:
                SetWinStartByNum(3);
                MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@ef_FireWorks_03").gameObject, true);
                perfectLight.GetComponent<Image>().sprite = m_imgLight[0];
                break;
            case enGameResultType.ePerfect:
				Framework.Singleton<CPlayerData>.Instance.SetLvPrefect(m_uiPlay.lvCfg.nID);
                SetWinStartByNum(3);
                MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@ef_FireWorks").gameObject, true);
                perfectLight.GetComponent<Image>().sprite = m_imgLight[1];
                break;
        }

		// After the 1000 timer delay, OnNextStepClick runs on its own, so no press is needed to
		// reveal the button panel.
		Framework.Singleton<CTimerManager>.Instance.AddTimer(1000, 1, (_seq)=>{
            OnNextStepClick();
        });
    }
    /// <summary>
    /// Applies a star count: saves it with SetLvMaxStar, shows the Win or Lost halves of all three
    /// star slots and picks the result background; for any stars it also marks the level passed and
    /// lights the earned stars one by one.
    /// </summary>
    void SetWinStartByNum(int nStar){
        Framework.Singleton<CPlayerData>.Instance.SetLvMaxStar(m_uiPlay.lvCfg.nID, nStar);
        MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@PrefectFlag").gameObject, m_retType == enGameResultType.ePerfect);
        MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@LostBG").gameObject, nStar == 0);

        for (int i = 1; i <= 3; i++) {
            Transform tf = m_uiPlay.uiConfig.Get("@Star" + i);
            // Every slot shows Win or Lost together; the inner Win/Win image starts hidden so the
            // timers below can pop in the earned ones.
            MathHelper.CustomSetActive(tf.Find("Win").gameObject, nStar != 0);
            MathHelper.CustomSetActive(tf.Find("Lost").gameObject, nStar == 0);
            MathHelper.CustomSetActive(tf.Find("Win/Win").gameObject, false);
        }
        MathHelper.CustomSetActive(perfectLight.gameObject, nStar != 0);
        if (nStar > 0){
            bEnterNextLv = true;
            Framework.Singleton<CPlayerData>.Instance.SetMaxPassLevel(m_uiPlay.lvCfg.nID);
            // Killing earlier tweens on perfectLight first keeps repeated results from stacking
            // rotations; the new one turns 360 degrees every 18 seconds, forever.
            DOTween.Kill(perfectLight);
            perfectLight.DOLocalRotate(new Vector3(0, 0, 360), 18, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).Play();
            // The light ends up shown only for three stars; the background uses m_resultGB index 2
            // for three stars, 1 for one or two, and 0 for none, so m_resultGB needs at least
            // three sprites.
            if (nStar == 3){
                MathHelper.CustomSetActive(perfectLight.gameObject, true);
                m_uiPlay.uiConfig.Get<Image>("@Result_BG").sprite = m_resultGB[2];
            }
            else{
                MathHelper.CustomSetActive(perfectLight.gameObject, false);
                m_uiPlay.uiConfig.Get<Image>("@Result_BG").sprite = m_resultGB[1];
            }
            for (int i = 1; i <= nStar; i++) {
                Transform tf = m_uiPlay.uiConfig.Get("@Star" + i);
                Transform img = tf.Find("Win/Win");
                // Delays of (i-1)*250 stagger the stars: for nStar 3, star 1 fires at 0, star 2 at
                // 250 and star 3 at 500.
                Framework.Singleton<CTimerManager>.Instance.AddTimer((i-1) * 250, 1, (_seq) =>
                {
                    MathHelper.CustomSetActive(img.gameObject, true);
                });
            }
        }
        else{
            bEnterNextLv = false;
            m_uiPlay.uiConfig.Get<Image>("@Result_BG").sprite = m_resultGB[0];
        }
        Image starIcon = m_uiPlay.uiConfig.Get<Image>("@Icon");
        // SetNativeSize resizes the icon to the new sprite, which can differ per star count.
        starIcon.sprite = LoadSprite(nStar);
        starIcon.SetNativeSize();
    }
    CAsset m_sptAsset;
    /// <summary>
    /// Releases the previously retained level sprite before retaining the new one, so this
    /// component holds at most one retain at a time.
    /// </summary>
    Sprite LoadSprite(int nStar){
        if (m_sptAsset != null)
            m_sptAsset.Release(this);
        m_sptAsset = Framework.Singleton<CPlayerData>.Instance.GetLevelSprite(m_uiPlay.lvCfg, nStar);
        m_sptAsset.Retain(this);
        return m_sptAsset.resSprite;
    }
    void OnReplayClick(){
		m_uiPlay.InitContourLine();
    }
    void OnExitClick(){
		m_uiPlay.Close();
    }
    /// <summary>
    /// The panel starts at y = -100 and moves up by 160 over 0.25 seconds, ending at y = 60; the
    /// buttons appear only when the move completes.
    /// </summary>
    void OnNextStepClick(){
        RectTransform tfMainPanel = m_uiPlay.uiConfig.Get<RectTransform>("@MainPanel");
        tfMainPanel.anchoredPosition = new Vector2(0, -100);
        tfMainPanel.DOBlendableLocalMoveBy(new Vector3(0f, 160, 0), 0.25f).SetEase(Ease.Linear).OnComplete(() => {
            MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@ButtonPanel").gameObject, true);
            MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@TouchMask").gameObject, false);
            RectTransform tfNextBtn = m_uiPlay.uiConfig.Get<RectTransform>("@BtnNextLevel");
            // Old scale tweens on the next button are killed before its look is chosen, so pulses
            // never stack.
            DOTween.Kill(tfNextBtn);
            if (m_uiPlay.IsLastLv()){
                MathHelper.CustomSetActive(tfNextBtn.gameObject, false);
                MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@BtnStageClear").gameObject, true);
                // On the last level, stage clear replaces next level; both need a result at or
                // above eOneStar in the enum order, so failures show only replay and exit.
                MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@BtnStageClear").gameObject, m_retType >= enGameResultType.eOneStar);
                MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@BtnNextLevel").gameObject, false);
            }
            else{
                MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@BtnStageClear").gameObject, false);
                MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@BtnNextLevel").gameObject, m_retType >= enGameResultType.eOneStar);
                switch(m_retType){
                    case enGameResultType.eOneStar:
                    case enGameResultType.eTwoStar:
                        tfNextBtn.localScale = Vector3.one;
                        break;
                    case enGameResultType.eThreeStar:
                    case enGameResultType.ePerfect:
                        // For three stars or perfect, the button starts at 0.9 and yo-yos by +0.2,
                        // pulsing between 0.9 and 1.1 with one second per leg.
                        tfNextBtn.localScale = Vector3.one * 0.9f;
                        tfNextBtn.DOBlendableScaleBy(Vector3.one * 0.2f, 1).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).Play();
                        break;
                    default:
                        tfNextBtn.localScale = Vector3.one;
                        break;
                }
            }
        }).Play();
    }

    /// <summary>
    /// Refuses to advance after a no-star result, even if the button receives a click.
    /// </summary>
    void OnNextLevelClick(){
        if (!bEnterNextLv)
            return;
        m_uiPlay.NextLevel();
    }

    /// <summary>
    /// Performs the same button reveal as the OnNextStepClick completion, without the slide.
    /// </summary>
    void ShowButtonPanel(){
        MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@ButtonPanel").gameObject, true);
        MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@TouchMask").gameObject, false);
        RectTransform tfNextBtn = m_uiPlay.uiConfig.Get<RectTransform>("@BtnNextLevel");
        DOTween.Kill(tfNextBtn);
        if (m_uiPlay.IsLastLv()){
            MathHelper.CustomSetActive(tfNextBtn.gameObject, false);
            MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@BtnStageClear").gameObject, true);
            MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@BtnStageClear").gameObject, m_retType >= enGameResultType.eOneStar);
            MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@BtnNextLevel").gameObject, false);
        }
        else{
            MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@BtnStageClear").gameObject, false);
            MathHelper.CustomSetActive(m_uiPlay.uiConfig.Get("@BtnNextLevel").gameObject, m_retType >= enGameResultType.eOneStar);
            switch(m_retType){
                case enGameResultType.eOneStar:
                case enGameResultType.eTwoStar:
                    tfNextBtn.localScale = Vector3.one;
                    break;
                case enGameResultType.eThreeStar:
                case enGameResultType.ePerfect:
                    tfNextBtn.localScale = Vector3.one * 0.9f;
                    tfNextBtn.DOBlendableScaleBy(Vector3.one * 0.2f, 1).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).Play();
                    break;
                default:
                    tfNextBtn.localScale = Vector3.one;
                    break;
            }
        }
    }
}
