using UnityEngine.EventSystems;

partial class GuideNode2 {
    // The demo runs on tweens and timers.
    public override void Update(){
    }

    /// <summary>
    /// The first press on the guide's board goes on to the play form's board, so the player's
    /// line starts growing; UIPlay's handler then ends the guide.
    /// </summary>
    void OnDrawLineTouchBegin(PointerEventData ped, UGUIEvent sender){
        UIPlay uiPlay = Framework.CUIManager.Instance.GetForm(LorviVo.CUIID.Canvas_Play).GetComponent<UIPlay>();
        uiPlay.uiConfig.Get("@DrawLineTouchBoard").GetComponent<UGUIEvent>().OnPointerDown(ped);
    }
}
