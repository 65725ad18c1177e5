/*
 * Drives the hero detail panel: Start wires every button once through UniRx subscriptions, and
 * most handlers change the hero held in PlayerMgr.Instance.mCrntChar and then call
 * updateStatsInfoPnl to redraw. setPnl must run before any handler fires, because it sets
 * mCrntChar and crntCharIndex to the shown hero; initPnl clears both shared fields in PlayerMgr
 * and hides the panel. updateStatsInfoPnl fills the portrait, header texts, level-up buttons and
 * stat lists, then calls updateEqpInfo and updateSklInfo. Many actions persist their change right
 * away with SaveMgr.Instance.safeSave.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using UniRx;
using Google2u;

public class CharPnlCtrl : MonoBehaviour
{
    [HideInInspector] public Image charImg;
    [HideInInspector] public Button charLBtn;
    [HideInInspector] public Button charRBtn;

    [HideInInspector] public Transform infoParent;
    public TextMeshProUGUI powNumTMP;
    public Button statsChangeBtn;
    public GameObject stats1;
    public GameObject stats2;
    [HideInInspector] public Button autoEqpBtn;
    [HideInInspector] public Button getPSklBtn;
    [HideInInspector] public BadgeCtrl pSklBadge;
    [HideInInspector] public TextMeshProUGUI aSklDesTMP;
    [HideInInspector] public ASklSelPnlCtrl aSklSelPnl;

    [HideInInspector] public Button nameEditBtn;
    [HideInInspector] public CanvasGroup nameEditPnl;
    [HideInInspector] public Image renameCharImg;
    [HideInInspector] public TMP_InputField nameInput;
    [HideInInspector] public Button nameChangeBtn;

    public DismissBtnCtrl dismissBtn;
    public DismissPnlCtrl dismissPnl;

    [HideInInspector] public Button lvUpBtn;
    [HideInInspector] public CanvasGroup lvUpPnl;
    [HideInInspector] public TextMeshProUGUI lvOneUpTMP;
    [HideInInspector] public Button lvOneUpBtn;
    [HideInInspector] public TextMeshProUGUI lvTenUpTMP;
    [HideInInspector] public Button lvTenUpBtn;

    [HideInInspector] public TextMeshProUGUI sklPointTMP;


    [HideInInspector] public int crntPage;
    [HideInInspector] public int maxPage;

    /// <summary>
    /// Position of the shown hero in PlayerMgr.Instance.charList. setPnl sets it with FindIndex,
    /// which gives -1 when the hero is not in the list, and changeCrntCharIndex moves it with
    /// wrap-around.
    /// </summary>
    [HideInInspector] int crntCharIndex;

    [HideInInspector] public List<StatsViewCtrl> infoViewList = new List<StatsViewCtrl>();
    /// <summary>
    /// updateStatsInfoPnl writes slots 0 to 3 as class name, hero name, level and next-level
    /// experience, so this list needs at least four entries.
    /// </summary>
    [HideInInspector] public List<TextMeshProUGUI> infoTMPList = new List<TextMeshProUGUI>();


    /// <summary>
    /// Paired by index with tabPnls. showTabPnl loops over tabPnls and indexes this list too, so it
    /// needs at least as many entries.
    /// </summary>
    [HideInInspector] public List<TglBtnCtrl> tabBtns = new List<TglBtnCtrl>();
    [HideInInspector] public List<CanvasGroup> tabPnls = new List<CanvasGroup>();

    /// <summary>
    /// Each stat list maps its index onto an enum value: basic starts at MainStatsType 0, battle at
    /// MainStatsType.MHP, weapon mastery at SubStatsType 0, resistance at SubStatsType.rSlash.
    /// </summary>
    [HideInInspector] public List<Transform> basicStatsParents = new List<Transform>();
    [HideInInspector] public List<StatsViewCtrl> basicStatsList = new List<StatsViewCtrl>();
    [HideInInspector] public List<Transform> battleStatsParents = new List<Transform>();
    [HideInInspector] public List<StatsViewCtrl> battleStatsList = new List<StatsViewCtrl>();
    [HideInInspector] public List<Transform> weaponMasteryStatsParents = new List<Transform>();
    [HideInInspector] public List<StatsViewCtrl> weaponMasteryStatsList = new List<StatsViewCtrl>();
    public List<Transform> resistanceStatsParents = new List<Transform>();
    public List<StatsViewCtrl> resistanceStatsList = new List<StatsViewCtrl>();

    /// <summary>
    /// Class views are indexed like the hero's classLv array and ClassData rows. The other stats
    /// list holds four fixed entries: balance, rebirth count, HitNumUp and LessCD.
    /// </summary>
    public List<Transform> classLvStatsParents = new List<Transform>();
    public List<StatsViewCtrl> classLvStatsList = new List<StatsViewCtrl>();
    public List<Transform> otherStatsParents = new List<Transform>();
    public List<StatsViewCtrl> otherStatsList = new List<StatsViewCtrl>();


    /// <summary>
    /// Indexed in parallel by equipment slot, and the index is cast to EqpPart. lockBtns and
    /// removeBtns need at least eqpBtns.Count entries.
    /// </summary>
    [HideInInspector] public List<InvBtnCtrl> eqpBtns = new List<InvBtnCtrl>();
    public List<Button> lockBtns = new List<Button>();
    [HideInInspector] public List<Button> removeBtns = new List<Button>();
    [HideInInspector] public List<ASklEqpBtnCtrl> aSklEqpBtns = new List<ASklEqpBtnCtrl>();
    [HideInInspector] public List<SklBtnCtrl> pSklBtns = new List<SklBtnCtrl>();


    /// <summary>
    /// True shows stats1 and false shows stats2. setPnl resets it to true.
    /// </summary>
    [HideInInspector] public bool isMainStats = true;





    private void Start()
    {
        for (int i = 0; i < tabBtns.Count; ++i)
        {
            // Each lambda captures its own copy of the index. Capturing the loop variable instead
            // would give every handler its final value.
            int temp = i;
            tabBtns[temp].OnClick.Subscribe(x => showTabPnl(temp));
        }

        for (int i = 0; i < aSklEqpBtns.Count; ++i)
        {
            int temp = i;
            // Every active-skill button opens the same selection panel.
            aSklEqpBtns[temp].OnClick.Subscribe(x => aSklSelPnl.setPnl());
        }

        for (int i = 0; i < pSklBtns.Count; ++i)
        {
            int temp = i;
            pSklBtns[temp].OnClick.Subscribe(x => {
                // A button past the hero's number of passive skills does nothing.
                if (temp < PlayerMgr.Instance.mCrntChar.pSklList.Count)
                {
                    ViewMgr.Instance.sklDesPnl.setPnl(PlayerMgr.Instance.mCrntChar.pSklList[temp].getSklDes(), temp, true);
                }
            });
        }

        for (int i = 0; i < eqpBtns.Count; ++i)
        {
            int temp = i;

            eqpBtns[temp].OnClick.Subscribe(x => {
                // The button index becomes the selected EqpPart, so button order must follow the
                // enum order. The inventory then opens in Eqp mode with the slot's current item.
                PlayerMgr.Instance.mCrntEqpPart = (EqpPart)System.Enum.ToObject(typeof(EqpPart), temp);
                ViewMgr.Instance.showInvPnl(InvPnlMode.Eqp, eqpBtns[temp].crntEqp);
            });

            // Toggles the lock of this slot on the current hero, then redraws and saves.
            lockBtns[temp].OnClickAsObservable().Subscribe(x => {
                PlayerMgr.Instance.mCrntChar.switchEqpLockFlg(temp);
                updateStatsInfoPnl();
                SaveMgr.Instance.safeSave();
            });

            removeBtns[temp].OnClickAsObservable().Subscribe(x =>
            {
                PlayerMgr.Instance.mCrntChar.removeEqpByIndex(temp);
                updateStatsInfoPnl();
                SaveMgr.Instance.safeSave();
            });
        }

        // The arrows step through all heroes with wrap-around and redraw for the newly selected
        // one.
        charLBtn.OnClickAsObservable().Subscribe(x => {
            changeCrntCharIndex(-1);
            updateStatsInfoPnl();
        });
        charRBtn.OnClickAsObservable().Subscribe(x => {
            changeCrntCharIndex(1);
            updateStatsInfoPnl();
        });

        statsChangeBtn.OnClickAsObservable().Subscribe(x => changeStats());

        nameEditBtn.OnClickAsObservable().Subscribe(x => showNameEditPnl());

        dismissBtn.OnClick.Subscribe(x =>
        {
            // When dismissal is not allowed, a localized alert shows for 0.5 seconds instead of
            // the dismiss panel.
            if (PlayerMgr.Instance.CanDismiss)
            {
                showDismissPnl();
            }
            else
            {
                ViewMgr.Instance.showAlartMsg(GameMgr.Instance.getLang("sevenDismiss"), 0.5f);
            }
        });

        lvUpBtn.OnClickAsObservable().Subscribe(x => showLvUpPnl());
        nameChangeBtn.OnClickAsObservable().Subscribe(x => changeCharName());
        lvOneUpBtn.OnClickAsObservable().Subscribe(x => {
            // Level-up costs the mana for one level. Only if cnsmMana succeeds does the hero get
            // exactly the experience that level needs. The redraw runs in either case.
            int manaReq = PlayerMgr.Instance.mCrntChar.getManaToLvUp(1);
            if (PlayerMgr.Instance.cnsmMana(manaReq))
            {
                PlayerMgr.Instance.addExpToCrntChar(PlayerMgr.Instance.mCrntChar.getExpToLvUp(1));
            }
            updateStatsInfoPnl();
        });

        // Same as the one-level button, with the cost and experience for ten levels.
        lvTenUpBtn.OnClickAsObservable().Subscribe(x => {
            int manaReq = PlayerMgr.Instance.mCrntChar.getManaToLvUp(10);
            if (PlayerMgr.Instance.cnsmMana(manaReq))
            {
                PlayerMgr.Instance.addExpToCrntChar(PlayerMgr.Instance.mCrntChar.getExpToLvUp(10));
            }
            updateStatsInfoPnl();
        });

        // Plays the equip sound, lets PlayerMgr pick the best equipment for the hero, then
        // redraws. This handler does not save.
        autoEqpBtn.OnClickAsObservable().Subscribe(x => {
            AudioMgr.Instance.requestSfx(SfxType.Equip);
            PlayerMgr.Instance.setBestEqpToCrntChar();
            updateStatsInfoPnl();
        });

        getPSklBtn.OnClickAsObservable().Subscribe(x => {
            // A hero holds at most 8 passive skills, and each one costs 10 skill points. The
            // points are checked first but spent only after addPSklToChar returns true, so a
            // failed add keeps them.
            if (PlayerMgr.Instance.mCrntChar.pSklList.Count < 8)
            {
                if (PlayerMgr.Instance.mCrntChar.checkSklPoint(10))
                {
                    if (PlayerMgr.Instance.addPSklToChar())
                    {
                        PlayerMgr.Instance.mCrntChar.cnsmSklPoint(10);
                        updateStatsInfoPnl();
                        SaveMgr.Instance.safeSave();
                    }
                }
                else
                {
                    ViewMgr.Instance.showAlartMsg(GameMgr.Instance.getLang("noSP"), 0.5f);
                }
            }
            else
            {
                ViewMgr.Instance.showAlartMsg(GameMgr.Instance.getLang("noMorePSkl"), 0.5f);
            }
        });
    }

    /// <summary>
    /// Clears the current hero and equipment part shared through PlayerMgr, resets the portrait and
    /// badge, and hides the panel.
    /// </summary>
    public void initPnl()
    {
        charImg.sprite = DBMgr.Instance.emptySpr;
        PlayerMgr.Instance.mCrntChar = null;
        PlayerMgr.Instance.mCrntEqpPart = EqpPart.None;
        pSklBadge.showBadge(false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// mCrntChar must be set before updateStatsInfoPnl runs, because that method reads it. The
    /// name-edit panel is closed and the main stats page is restored on every open.
    /// </summary>
    public void setPnl(CharAttr ca)
    {
        isMainStats = true;
        stats1.SetActive(true);
        stats2.SetActive(false);
        showNameEditPnl(false);

        PlayerMgr.Instance.mCrntChar = ca;
        crntCharIndex = PlayerMgr.Instance.charList.FindIndex(x => x == ca);
        updateStatsInfoPnl();

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows only the tab at index and hides the rest by active state, alpha and raycast blocking.
    /// An index outside the range hides every tab.
    /// </summary>
    public void showTabPnl(int index)
    {
        for (int i = 0; i < tabPnls.Count; ++i)
        {
            if(i == index)
            {
                tabBtns[i].IsOn = true;
                if (!tabPnls[i].gameObject.activeSelf)
                {
                    tabPnls[i].gameObject.SetActive(true);
                }
                tabPnls[i].alpha = 1.0f;
                tabPnls[i].blocksRaycasts = true;
            }
            else
            {
                tabBtns[i].IsOn = false;
                if (tabPnls[i].gameObject.activeSelf)
                {
                    tabPnls[i].gameObject.SetActive(false);
                }
                tabPnls[i].alpha = 0.0f;
                tabPnls[i].blocksRaycasts = false;
            }
        }
    }

    public void updateStatsInfoPnl()
    {
        // With no current hero, an alert shows and nothing is redrawn.
        if(PlayerMgr.Instance.mCrntChar == null)
        {
            ViewMgr.Instance.showAlartMsg("Char is null", 0.5f);
            return;
        }

        charImg.sprite = DBMgr.Instance.getCharSpr(PlayerMgr.Instance.mCrntChar.sprID);
        // Converts the sprite's pixel pivot into a normalized RectTransform pivot. For example, a
        // pivot of (64, 0) on a 128x256 sprite gives (0.5, 0), so the image lines up on the
        // sprite's own anchor point.
        charImg.GetComponent<RectTransform>().pivot = new Vector2(charImg.sprite.pivot.x / charImg.sprite.rect.width, charImg.sprite.pivot.y / charImg.sprite.rect.height);

        infoTMPList[0].SetText(PlayerMgr.Instance.mCrntChar.getClassName());
        infoTMPList[1].SetText(PlayerMgr.Instance.mCrntChar.charName);
        infoTMPList[2].SetText("Lv " + PlayerMgr.Instance.mCrntChar.getCrntLvStr());
        infoTMPList[3].SetText("Next " + PlayerMgr.Instance.mCrntChar.getExpStr());
        
        powNumTMP.SetText(PlayerMgr.Instance.mCrntChar.getTotalPower());

        // The one-level button needs at least 1 level left before maxCharLv, and the ten-level
        // button needs at least 10. For example, maxCharLv 100 and crntLv 91 leaves 9, so only +1
        // is enabled.
        lvOneUpBtn.interactable = (PlayerMgr.Instance.maxCharLv - PlayerMgr.Instance.mCrntChar.crntLv) > 0;
        // The label shows an inline TextMeshPro sprite tag followed by the mana cost.
        lvOneUpTMP.SetText("+1Lv\n<size=75%><sprite=20>" + PlayerMgr.Instance.mCrntChar.getManaToLvUp(1));

        lvTenUpBtn.interactable = (PlayerMgr.Instance.maxCharLv - PlayerMgr.Instance.mCrntChar.crntLv) > 9;
        lvTenUpTMP.SetText("+10Lv\n<size=75%><sprite=20>" + PlayerMgr.Instance.mCrntChar.getManaToLvUp(10));

        for (int i = 0; i < basicStatsList.Count; ++i)
        {
            MainStatsType type = GameMgr.tIntToEnum<MainStatsType>(i);
            basicStatsList[i].setView(PlayerMgr.Instance.tGetStatsStr(type.ToString()), PlayerMgr.Instance.mCrntChar.getStats(type));
        }

        for (int i = 0; i < battleStatsList.Count; ++i)
        {
            // The offset maps view 0 to MHP, view 1 to the next MainStatsType value, and so on.
            MainStatsType type = GameMgr.tIntToEnum<MainStatsType>(i + (int)MainStatsType.MHP);
            battleStatsList[i].setView(PlayerMgr.Instance.tGetStatsStr(type.ToString()), PlayerMgr.Instance.mCrntChar.getStats(type));
        }

        for (int i = 0; i < weaponMasteryStatsList.Count; ++i)
        {
            SubStatsType type = GameMgr.tIntToEnum<SubStatsType>(i);
            weaponMasteryStatsList[i].setView(PlayerMgr.Instance.tGetStatsStr(type.ToString()), PlayerMgr.Instance.mCrntChar.getSubStatsStr(type));
        }

        for (int i = 0; i < resistanceStatsList.Count; ++i)
        {
            // The offset maps view 0 to rSlash and the following resistance types after it.
            SubStatsType type = GameMgr.tIntToEnum<SubStatsType>(i + (int)SubStatsType.rSlash);
            resistanceStatsList[i].setView(PlayerMgr.Instance.tGetStatsStr(type.ToString()), PlayerMgr.Instance.mCrntChar.getSubStatsStr(type));
        }


        for (int i = 0; i < classLvStatsList.Count; ++i)
        {
            // A class the hero has levels in shows its localized name from ClassData row i. Any
            // other class shows a grey placeholder.
            if (PlayerMgr.Instance.mCrntChar.classLv[i] > 0)
            {
                classLvStatsList[i].setView(ClassData.Instance.Rows[i]._name[GameMgr.Instance.getLangIndex()], PlayerMgr.Instance.mCrntChar.classLv[i]);
            }
            else
            {
                classLvStatsList[i].setView("<#888>???", "<#888>0");
            }
        }

        otherStatsList[0].setView(PlayerMgr.Instance.tGetStatsStr("Balance"), PlayerMgr.Instance.mCrntChar.getBalanceStr());
        otherStatsList[1].setView(PlayerMgr.Instance.tGetStatsStr("RebirthCount"), PlayerMgr.Instance.mCrntChar.rebirthNum);
        otherStatsList[2].setView(PlayerMgr.Instance.tGetStatsStr(SubStatsType.HitNumUp.ToString()), PlayerMgr.Instance.mCrntChar.getSubStatsStr(SubStatsType.HitNumUp));
        otherStatsList[3].setView(PlayerMgr.Instance.tGetStatsStr(SubStatsType.LessCD.ToString()), PlayerMgr.Instance.mCrntChar.getSubStatsStr(SubStatsType.LessCD));

        updateEqpInfo();
        updateSklInfo();

        // The badge is on while the hero has skill points.
        pSklBadge.showBadge(PlayerMgr.Instance.mCrntChar.HasSklPoint);
    }

    /// <summary>
    /// Swaps between the two stat pages.
    /// </summary>
    public void changeStats()
    {
        isMainStats = !isMainStats;
        stats1.SetActive(isMainStats);
        stats2.SetActive(!isMainStats);
    }

    public void changeCharName()
    {
        // Only an empty string is rejected.
        if(nameInput.text == string.Empty)
        {
            ViewMgr.Instance.showAlartMsg(GameMgr.Instance.getLang("nameIsEmpty"), 0.1f);
        }
        else
        {
            // Applies the new name, clears the visible input text, refreshes the character panel
            // through ViewMgr, closes the editor and saves.
            PlayerMgr.Instance.mCrntChar.charName = nameInput.text;
            nameInput.textComponent.text = string.Empty;
            ViewMgr.Instance.updateCharPnl();
            showNameEditPnl(false);
            SaveMgr.Instance.safeSave();
        }
    }

    /// <summary>
    /// Opening clears the input and shows the current hero's portrait. Closing swaps in the empty
    /// sprite. This reads mCrntChar, so it needs a current hero when opening.
    /// </summary>
    public void showNameEditPnl(bool isOn = true)
    {
        nameEditPnl.gameObject.SetActive(isOn);
        nameEditPnl.alpha = isOn ? 1.0f : 0.0f;
        nameEditPnl.blocksRaycasts = isOn;
        if (isOn)
        {
            nameInput.text = string.Empty;
            nameInput.textComponent.text = string.Empty;
            renameCharImg.sprite = DBMgr.Instance.getCharSpr(PlayerMgr.Instance.mCrntChar.sprID);
        }
        else
        {
            renameCharImg.sprite = DBMgr.Instance.emptySpr;
        }
    }

    public void showDismissPnl()
    {
        dismissPnl.setPnl();
    }

    /// <summary>
    /// Only closing triggers a save. The level-up handlers in Start do not save by themselves.
    /// </summary>
    public void showLvUpPnl(bool isOn = true)
    {
        lvUpPnl.gameObject.SetActive(isOn);
        lvUpPnl.alpha = isOn ? 1.0f : 0.0f;
        lvUpPnl.blocksRaycasts = isOn;
        if (!isOn)
        {
            SaveMgr.Instance.safeSave();
        }
    }

    public void updateEqpInfo()
    {
        for (int i = 0; i < eqpBtns.Count; ++i)
        {
            // A slot counts as filled only when its item exists and IsSet is true.
            if (PlayerMgr.Instance.mCrntChar.eqpList[i] != null && PlayerMgr.Instance.mCrntChar.eqpList[i].IsSet)
            {
                eqpBtns[i].setBtn(PlayerMgr.Instance.mCrntChar.eqpList[i]);
                eqpBtns[i].lockImg.SetActive(PlayerMgr.Instance.mCrntChar.eqpLock[i]);
            }
            else
            {
                // An empty slot shows the grey localized part name from the StatsStr row keyed by
                // the EqpPart name. The hero's lock flag for that slot is also cleared, so an
                // empty slot never stays locked.
                string str = ((EqpPart)System.Enum.ToObject(typeof(EqpPart), i)).ToString();
                str = StatsStr.Instance.GetRow(str)._name[GameMgr.Instance.getLangIndex()];

                eqpBtns[i].emptyBtn("<#888>" + str);
                eqpBtns[i].lockImg.SetActive(false);
                PlayerMgr.Instance.mCrntChar.setEqpLockFlg(i, false);
            }
        }
    }

    public void updateSklInfo()
    {
        // Only the first active-skill button is filled, with the hero's equipped active skill, and
        // its long description goes to aSklDesTMP.
        aSklEqpBtns[0].setBtn(PlayerMgr.Instance.mCrntChar.getCrntEqpedASkl());
        aSklDesTMP.SetText(PlayerMgr.Instance.mCrntChar.getCrntEqpedASkl().getLDesStr());

        for(int i = 0; i < pSklBtns.Count; ++i)
        {
            string sklUID = string.Empty;
            string sklName = "---";

            // Buttons past the hero's passive count get an empty UID and the name "---".
            if (i < PlayerMgr.Instance.mCrntChar.pSklList.Count)
            {
                sklUID = PlayerMgr.Instance.mCrntChar.pSklList[i].sklUID;
                sklName = PlayerMgr.Instance.mCrntChar.pSklList[i].getSklName();
            }

            pSklBtns[i].setBtn(sklUID, sklName);
        }

        sklPointTMP.SetText(string.Format("SP : {0}", PlayerMgr.Instance.mCrntChar.sklPoint));
    }

    /// <summary>
    /// Wraps at both ends of the hero count. For example, with 5 heroes, index 4 plus 1 becomes 0,
    /// and index 0 minus 1 becomes 4. The hero at the new index then becomes mCrntChar.
    /// </summary>
    public void changeCrntCharIndex(int num)
    {
        crntCharIndex += num;
        if (crntCharIndex < 0)
        {
            crntCharIndex = PlayerMgr.Instance.getCharCount() - 1;
        }
        else if(crntCharIndex >= PlayerMgr.Instance.getCharCount())
        {
            crntCharIndex = 0;
        }
        PlayerMgr .Instance.mCrntChar = PlayerMgr.Instance.referCharByIndex(crntCharIndex);
    }

    public void closePnl()
    {
        // Formation is refreshed before initPnl clears the shared current hero.
        ViewMgr.Instance.updateFormation();
        initPnl();
    }

    /// <summary>
    /// Editor context-menu action that refills resistanceStatsList from the children of
    /// resistanceStatsParents.
    /// </summary>
    [ContextMenu("ResetInspector")]
    public void resetInspector()
    {
        GameMgr.tSetAllChildToList<StatsViewCtrl>(resistanceStatsParents, resistanceStatsList);
    }
}
