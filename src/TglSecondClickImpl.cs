/*
 * Reports each press and release on a Toggle through OnSecondClick. It emits true when the toggle
 * was already on at press time, and false otherwise. Awake must run first to fetch the Toggle from
 * the same object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;

// 按鈕第二次點，執行另一Func。
public class TglSecondClickImpl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    Toggle thisTgl;
    bool isSecondClick;
    private Subject<bool> secondClickSbj = new Subject<bool>();

    void Awake()
    {
        thisTgl = gameObject.GetComponent<Toggle>();
    }

    public UniRx.IObservable<bool> OnSecondClick
    {
        get {return secondClickSbj;}
    }

    public void switchTglFlag(bool isOn)
    {
        this.thisTgl.isOn = isOn;
    }

    public void OnPointerDown(PointerEventData ped)
    {
        // first, or second click.
        isSecondClick = thisTgl.isOn;
    }

    public void OnPointerUp(PointerEventData ped)
    {
        // A non-interactable toggle emits nothing, although the press still recorded its state.
        if(!thisTgl.interactable) return;
        secondClickSbj.OnNext(isSecondClick);
    }
}
