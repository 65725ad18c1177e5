/*
 * A toggle-style button whose on state is simply whether isOnImg is active. initBtn clears and
 * hides it; setBtn sets the label, state and interactability, then shows it. Clicks reach OnClick
 * through IPointerClickHandler, and the click notice does not check thisBtn.interactable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using UnityEngine.EventSystems;

public class TglBtnCtrl : MonoBehaviour, IPointerClickHandler {
    public Button thisBtn;
    public GameObject isOnImg;
    public TextMeshProUGUI btnTMP;
    Subject<Unit> onClickSbj = new Subject<Unit>();

    public bool IsOn {
        get { return isOnImg.activeSelf; }
        set { isOnImg.SetActive(value); }
    }

    public void initBtn() {
        IsOn = false;
        btnTMP.SetText(string.Empty);
        thisBtn.interactable = true;
        gameObject.SetActive(false);
    }

    public void setBtn(string str, bool isOn = false, bool isInteractable = true) {
        btnTMP.SetText(str);
        IsOn = isOn;
        thisBtn.interactable = isInteractable;
        gameObject.SetActive(true);
    }

    public IObservable<Unit> OnClick {
        get { return onClickSbj; }
    }

    public void OnPointerClick(PointerEventData ped)
    {
        onClickSbj.OnNext(Unit.Default);
    }
}
