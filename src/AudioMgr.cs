/*
 * Plays background music and sound effects, and applies volumes from two optional sliders. A BGM
 * change fades the single music source out over fadeTime, then swaps the clip and restarts it at
 * bgmVol. Effect requests go through a throttled subject and play on the first idle source in the
 * pool. Start wires the sliders, forces BGM 0 when the game starts, asks SaveMgr to load volumes,
 * then copies them into the sliders.
 */
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AudioMgr : SingletonMonoBehaviour<AudioMgr> {
    #region Serialize Fields
    [Header("Audio Clips")]
    [SerializeField]
    AudioClip[] bgms = default;
    [EnumLabel(typeof(SfxType))]
    [SerializeField]
    AudioClip[] sounds = default;

    [Header("Audio Sources")]
    [SerializeField]
    AudioSource bgmAS = default;
    [SerializeField]
    public int crntBgm = 0;
    [SerializeField]
    public int crntSound = 0;
    [SerializeField]
    List<AudioSource> soundASs = new List<AudioSource>();

    [SerializeField, Range (0.0f, 1.0f)]
    private float fadeTime = 0.4f;
    [Range(0.0f, 1.0f)]
    public float bgmVol = 0.5f;
    [Range(0.0f, 1.0f)]
    public float sfxVol = 0.5f;

    public Slider bgmSlider = default;
    public Slider sfxSlider = default;
    #endregion

    #region Private Fields
    Subject<int> sfxSbj = new Subject<int>();
    #endregion

    #region MonoBehaviour
    void Start () {
        // ThrottleFirst keeps only the first request in each 16 ms window. For requests at 0, 5
        // and 20 ms, the 0 ms and 20 ms effects play and the 5 ms one is dropped.
        sfxSbj.ThrottleFirst(TimeSpan.FromMilliseconds(16)).Subscribe(x => { playSfx(x); });
        SingletonMonoBehaviour<GameMgr>.Instance.OnGameStarted.Subscribe(_ => { playBGM(0, true); });
        if(bgmSlider != null)
        {
            bgmSlider.OnValueChangedAsObservable().Subscribe(x => changeBgmVol(x));
            bgmSlider.OnPointerUpAsObservable().Subscribe(x => saveBgmVol());
        }
        if(sfxSlider != null)
        {
            sfxSlider.OnValueChangedAsObservable().Subscribe(x => changeSfxVol(x));
            sfxSlider.OnPointerUpAsObservable().Subscribe(x => saveSfxVol());
        }
        // Loading comes before setSliders so the sliders show the loaded values. Setting a slider
        // value fires OnValueChanged, which pushes the volume into the sources.
        SingletonMonoBehaviour<SaveMgr>.Instance.loadVolumeSetting();
        setSliders();
    }
    #endregion

    #region Play Bgm
    public void playBGM(int bgmID, bool force = false) {
        // Replaying the current track is skipped unless force is true. The game start subscription
        // uses force so the track restarts.
        if (crntBgm == bgmID && force == false)
            return;
        crntBgm = bgmID;
        if (bgms.Length <= bgmID) {
            Debug.Log("wrong bgmID");
            return;
        }
        // After the fade-out, the volume jumps straight back to bgmVol, with no fade-in.
        bgmAS.DOFade(0.0f, fadeTime).OnComplete( () => {
            bgmAS.clip = bgms[bgmID];
            bgmAS.volume = bgmVol;
            bgmAS.Play();
        });
    }

    public void stopBGM() {
        bgmAS.DOFade(0.0f, fadeTime).OnComplete( () => {
            // The volume is restored after stopping so a later Play is not silent.
            bgmAS.volume = bgmVol;
            bgmAS.Stop();
        });
    }
    #endregion

    #region Play SFX
    /// <summary>
    /// With withThrottle false, the effect plays at once and bypasses the 16 ms throttle.
    /// </summary>
    public void requestSfx(int sfxIndex, bool withThrottle = true) {
        if (withThrottle)
        {
            sfxSbj.OnNext(sfxIndex);
        }
        else
        {
            playSfx(sfxIndex);
        }
    }
    public void requestSfx(SfxType sfxType, bool withThrottle = true) {
        requestSfx((int)sfxType, withThrottle); 
    }

    public void requestBtnClick() {
        requestSfx(SfxType.BtnClick);
    }

    void playSfx(int soundIndex) {
        if (soundIndex < 0 || sounds.Length <= soundIndex) {
            Debug.Log("wrong index:" + soundIndex);
            return;
        }
        // If every source is busy, the effect is dropped.
        foreach (var source in soundASs) {
            if (!source.isPlaying) {
                source.PlayOneShot(sounds[soundIndex], sfxVol);
                return;
            }
        }
    }
    #endregion

    #region Volume
    public void changeBgmVol(float vol)
    {
        bgmVol = vol;
        bgmAS.volume = bgmVol;
    }

    public void changeSfxVol(float vol)
    {
        sfxVol = vol;
        foreach(var source in soundASs)
        {
            // PlayOneShot also scales by sfxVol, so at 0.5 an effect plays at 0.5 × 0.5 = 0.25.
            source.volume = sfxVol;
        }
    }

    public void saveBgmVol()
    {
        SingletonMonoBehaviour<SaveMgr>.Instance.saveVolumeSetting();
    }

    public void saveSfxVol()
    {
        SingletonMonoBehaviour<SaveMgr>.Instance.saveVolumeSetting();
        // The click plays after the slider is released, so it sounds at the new volume.
        requestSfx(SfxType.BtnClick);
    }

    public void setSliders()
    {
        if(sfxSlider != null)
        {
            sfxSlider.value = sfxVol;
        }
        if(bgmSlider != null)
        {
            bgmSlider.value = bgmVol;
        }
    }
    #endregion
}
