/*
 * Runs a paged inventory panel. Start subscribes handlers once to every slot button, both page
 * arrows and each action button. setPnl picks a mode, counts the pages, and fills the slots
 * through updateInvBtns from PlayerMgr's list for the current page, mode and part filter. crntEqp
 * holds the selection: setDesTMP sets it and initDesTMP clears it, and the lock, equip, sell,
 * mana, forge and enchant handlers act on it. Each change to an item or its owner is followed by a
 * refresh of the slots or description and a SaveMgr.safeSave call, and closePnl closes an open
 * sub-panel before it closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;

public class InvPnlCtrl : MonoBehaviour
{
    [HideInInspector] public CanvasGroup thisCG;
    [HideInInspector] public Button sortBtn;
    [HideInInspector] public Image ownerImg;
    [HideInInspector] public TextMeshProUGUI mainDesTMP;
    [HideInInspector] public TextMeshProUGUI subDesTMP;
    [HideInInspector] public Button lockBtn;
    [HideInInspector] public TextMeshProUGUI lockTMP;
    [HideInInspector] public Button eqpBtn;
    [HideInInspector] public TextMeshProUGUI eqpTMP;
    [HideInInspector] public Button organizeBtn;
    [HideInInspector] public TextMeshProUGUI organizeTMP;
    [HideInInspector] public Button reinforceBtn;
    [HideInInspector] public TextMeshProUGUI reinforceTMP;
    [HideInInspector] public GameObject organizePnl;
    [HideInInspector] public GameObject reinforcePnl;
    [HideInInspector] public EqpSellBtnCtrl moneyBtn;
    [HideInInspector] public EqpSellBtnCtrl manaBtn;
    [HideInInspector] public EqpForgeBtnCtrl forgeBtn;
    [HideInInspector] public EqpForgeBtnCtrl enchantBtn;

    [HideInInspector] public Transform invBtnParent1;
    [HideInInspector] public Transform invBtnParent2;
    [HideInInspector] public Button LBtn;
    [HideInInspector] public Button RBtn;
    [HideInInspector] public TextMeshProUGUI pageTMP;
    /// <summary>
    /// The item shown in the description area and the target of the action buttons. It is null when
    /// nothing is selected, and hovering over a slot replaces it as well as clicking one.
    /// </summary>
    public EqpAttr crntEqp;
    /// <summary>
    /// Zero-based index of the page. The label shows it plus one, and changeCrntPage wraps it into
    /// the range 0 to maxPage - 1.
    /// </summary>
    public int crntPage;
    /// <summary>
    /// Set only in setPnl, from PlayerMgr.getEqpListMaxPage with invBtns.Count as the page size.
    /// </summary>
    public int maxPage;
    public InvPnlMode crntMode;

    /// <summary>
    /// Filled by resetInspector from the children of both parents. Its order is the slot order, and
    /// its Count is the page size passed to PlayerMgr.
    /// </summary>
    [HideInInspector] public List<InvBtnCtrl> invBtns = new List<InvBtnCtrl>();

    /// <summary>
    /// True while either sub-panel is showing. closePnl uses it to decide whether the back step
    /// closes only the sub-panel or the whole panel.
    /// </summary>
    public bool MenuIsOpen
    {
        get
        {
            return (organizePnl.activeSelf || reinforcePnl.activeSelf);
        }
    }

    private void Start()
    {
        for (int i = 0; i < invBtns.Count; i++)
        {
            // Each lambda needs its own copy of the index. If the handlers captured the shared
            // loop variable, every one of them would read invBtns.Count after the loop ends.
            int temp = i;
            invBtns[temp].OnClick.Subscribe(x =>
            {
                // View and Eqp modes only show the item. Unknown mode opens the identify panel and
                // then clears the selection, so no action button stays aimed at the unidentified
                // item.
                switch (crntMode)
                {
                    case InvPnlMode.View:
                        {
                            setDesTMP(invBtns[temp].crntEqp);
                        }
                        break;
                    case InvPnlMode.Eqp:
                        {
                            setDesTMP(invBtns[temp].crntEqp);
                        }
                        break;
                    case InvPnlMode.Unknown:
                        {
                            SingletonMonoBehaviour<ViewMgr>.Instance.showIdentifyPnl(invBtns[temp].crntEqp);
                            initDesTMP();
                        }
                        break;
                }
            });

            invBtns[temp].OnEnter.Subscribe(x =>
            {
                setDesTMP(invBtns[temp].crntEqp);
            });
        }

        LBtn.OnClickAsObservable().Subscribe(x =>
        {
            changeCrntPage(-1);
        });

        RBtn.OnClickAsObservable().Subscribe(x =>
        {
            changeCrntPage(1);
        });

        lockBtn.OnClickAsObservable().Subscribe(x =>
        {
            // The flag toggles only for an item that is set, but the refresh, menu close and save
            // still run when nothing is selected.
            if (crntEqp != null && crntEqp.IsSet)
            {
                crntEqp.isLocked = !crntEqp.isLocked;
            }

            updateInvBtns();
            hideAllMenuPnl();
            // Calling setDesTMP again redraws the lock label and re-evaluates the organize button,
            // because a locked item cannot be organized.
            setDesTMP(crntEqp);
            SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
        });

        eqpBtn.OnClickAsObservable().Subscribe(x =>
        {
            if (crntEqp != null)
            {
                // An equipped item is never re-equipped here. The alert tells apart the current
                // character and another owner.
                if (crntEqp.HasOwner)
                {
                    if (SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.charUID == crntEqp.crntOwner)
                    {
                        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("alreadyEqp"), 0.5f);
                    }
                    else
                    {
                        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("someoneEqp"), 0.5f);
                    }
                }
                else
                {
                    if (!SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntChar.checkEqpRequirement(crntEqp))
                    {
                        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("notMeetReq"), 0.5f);
                    }
                    else
                    {
                        SingletonMonoBehaviour<PlayerMgr>.Instance.setEqpToCrntChar(crntEqp);
                        SingletonMonoBehaviour<ViewMgr>.Instance.updateCharPnl();
                        SingletonMonoBehaviour<ViewMgr>.Instance.updateFormation();
                        // If a sub-panel is open, closePnl only hides it and the inventory stays
                        // up. Otherwise the whole panel resets and hides after equipping.
                        closePnl();
                        SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
                    }
                }
            }
        });

        organizeBtn.OnClickAsObservable().Subscribe(x =>
        {
            showOrganizeMenuPnl();
            showReinforceMenuPnl(false);
        });

        reinforceBtn.OnClickAsObservable().Subscribe(x =>
        {
            showReinforceMenuPnl();
            showOrganizeMenuPnl(false);
        });

        moneyBtn.OnClick.Subscribe(x =>
        {
            SingletonMonoBehaviour<PlayerMgr>.Instance.sellEqp(crntEqp, true);
            hideAllMenuPnl();
            // The item has left the list, so the pages are counted again.
            setPnl(crntMode);
            SingletonMonoBehaviour<ViewMgr>.Instance.updateInvStats();
            initDesTMP();
            SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
        });

        manaBtn.OnClick.Subscribe(x =>
        {
            // Unlike a sale, the refresh and save happen only when convertMana reports success.
            if (SingletonMonoBehaviour<PlayerMgr>.Instance.convertMana(crntEqp, true))
            {
                hideAllMenuPnl();
                setPnl(crntMode);
                SingletonMonoBehaviour<ViewMgr>.Instance.updateInvStats();
                initDesTMP();
                SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
            }
        });

        forgeBtn.OnClick.Subscribe(x =>
        {
            // The checks run in a fixed order: the player's forge ability, then the item's own
            // forge limit, then payment. A failed payment falls through with no message from this
            // handler.
            if (SingletonMonoBehaviour<PlayerMgr>.Instance.CanForge)
            {
                if(crntEqp.CanForge)
                {
                    if (SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmMoney(crntEqp.getForgeCost(), true))
                    {
                        crntEqp.doForge(1);

                        setDesTMP(crntEqp);
                        updateInvBtns();
                        // Reopening the reinforce panel reloads the forge and enchant costs from
                        // the changed item.
                        showReinforceMenuPnl();
                        SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("forgeDone"), 0.5f);

                        // A worn item changes its owner's numbers. updateEqpStats runs before
                        // calcBattleStats.
                        if (crntEqp.HasOwner)
                        {
                            SingletonMonoBehaviour<PlayerMgr>.Instance.referCharByUID(crntEqp.crntOwner).updateEqpStats();
                            SingletonMonoBehaviour<PlayerMgr>.Instance.referCharByUID(crntEqp.crntOwner).calcBattleStats();
                        }

                        SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
                    }
                }
                else
                {
                    SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("noMoreForge"), 0.5f);
                }
            }
            else
            {
                // The number 3 is inserted into the localized template as its integer argument.
                SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(string.Format(SingletonMonoBehaviour<GameMgr>.Instance.getLang("needCraftLv_int"), 3), 0.5f);
            }
        });

        enchantBtn.OnClick.Subscribe(x =>
        {
            // There is no per-item limit check here, unlike forging. Only the player's enchant
            // ability and the mana payment gate the reroll.
            if (SingletonMonoBehaviour<PlayerMgr>.Instance.CanEnchant)
            {
                if (SingletonMonoBehaviour<PlayerMgr>.Instance.cnsmMana(crntEqp.getEnchantCost(), true))
                {
                    crntEqp.doEnchant();

                    setDesTMP(crntEqp);
                    updateInvBtns();
                    showReinforceMenuPnl();
                    SingletonMonoBehaviour<ViewMgr>.Instance.updateInvStats();
                    SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(SingletonMonoBehaviour<GameMgr>.Instance.getLang("rerollDone"), 0.5f);

                    if (crntEqp.HasOwner)
                    {
                        SingletonMonoBehaviour<PlayerMgr>.Instance.referCharByUID(crntEqp.crntOwner).updateEqpStats();
                        SingletonMonoBehaviour<PlayerMgr>.Instance.referCharByUID(crntEqp.crntOwner).calcBattleStats();
                    }

                    SingletonMonoBehaviour<SaveMgr>.Instance.safeSave();
                }
            }
            else
            {
                // Same alert as for forging, but with 5 as the template argument.
                SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg(string.Format(SingletonMonoBehaviour<GameMgr>.Instance.getLang("needCraftLv_int"), 5), 0.5f);
            }
        });
    }

    /// <summary>
    /// Returns the panel to its resting state and hides it: no selection, no sub-panel, View mode,
    /// no part filter on PlayerMgr, first page. The next setPnl therefore starts from page 1 unless
    /// a caller changes crntPage in between.
    /// </summary>
    public void initPnl()
    {
        initDesTMP();
        hideAllMenuPnl();
        crntMode = InvPnlMode.View;
        SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntEqpPart = EqpPart.None;
        crntPage = 0;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// initEA preselects an item only when it is set. Otherwise the description is cleared, which
    /// also clears crntEqp.
    /// </summary>
    public void setPnl(InvPnlMode mode, EqpAttr initEA=null)
    {
        crntMode = mode;

        if(initEA!=null && initEA.IsSet)
        {
            setDesTMP(initEA);
        }
        else
        {
            initDesTMP();
        }

        // The page count follows the same mode rules as updateInvBtns. Eqp filters by
        // PlayerMgr.mCrntEqpPart, and Unknown passes true as the last argument. If the two
        // disagreed, the page label would not match the slots.
        switch (crntMode)
        {
            case InvPnlMode.View: { maxPage = SingletonMonoBehaviour<PlayerMgr>.Instance.getEqpListMaxPage(EqpPart.None, invBtns.Count, false); }break;
            case InvPnlMode.Eqp: { maxPage = SingletonMonoBehaviour<PlayerMgr>.Instance.getEqpListMaxPage(SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntEqpPart, invBtns.Count, false); }break;
            case InvPnlMode.Unknown: { maxPage = SingletonMonoBehaviour<PlayerMgr>.Instance.getEqpListMaxPage(EqpPart.None, invBtns.Count, true); }break;
        }
        // A page left empty by a sale wraps to the first, as paging does.
        if (crntPage >= maxPage) crntPage = 0;

        // The equip button exists only in Eqp mode. Unknown mode also hides lock, organize and
        // reinforce, leaving slot clicks as the only action.
        eqpBtn.gameObject.SetActive(crntMode == InvPnlMode.Eqp);
        lockBtn.gameObject.SetActive(crntMode != InvPnlMode.Unknown);
        organizeBtn.gameObject.SetActive(crntMode != InvPnlMode.Unknown);
        reinforceBtn.gameObject.SetActive(crntMode != InvPnlMode.Unknown);

        // The panel is activated before the labels and slots are written.
        gameObject.SetActive(true);
        eqpTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("doEqp"));
        lockTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("favorite"));
        organizeTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("organize"));
        reinforceTMP.SetText(SingletonMonoBehaviour<GameMgr>.Instance.getLang("reinforce"));

        updateInvBtns();
        thisCG.interactable = true;
        thisCG.alpha = 1.0f;
    }

    /// <summary>
    /// Back works in two steps: the first call closes an open sub-panel, and the second resets and
    /// hides the panel.
    /// </summary>
    public void closePnl()
    {
        if(MenuIsOpen)
        {
            hideAllMenuPnl();
        }
        else
        {
            initPnl();
        }
    }

    /// <summary>
    /// Fetches only the current page's slice from PlayerMgr. For example, with 10 slots and 4 items
    /// returned, slots 0 to 3 show items and slots 4 to 9 are cleared through initBtn.
    /// </summary>
    public void updateInvBtns()
    {
        // Starting from an empty list means a mode missing from the switch clears every slot.
        List<EqpAttr> tempEqpList = new List<EqpAttr>();

        switch (crntMode)
        {
            case InvPnlMode.View: { tempEqpList = SingletonMonoBehaviour<PlayerMgr>.Instance.referEqpList(crntPage, invBtns.Count, EqpPart.None, false); } break;
            case InvPnlMode.Eqp: { tempEqpList = SingletonMonoBehaviour<PlayerMgr>.Instance.referEqpList(crntPage, invBtns.Count, SingletonMonoBehaviour<PlayerMgr>.Instance.mCrntEqpPart, false); } break;
            case InvPnlMode.Unknown: { tempEqpList = SingletonMonoBehaviour<PlayerMgr>.Instance.referEqpList(crntPage, invBtns.Count, EqpPart.None, true); } break;
        }

        for (int i = 0; i < invBtns.Count; i++)
        {
            if(i < tempEqpList.Count)
            {
                invBtns[i].setBtn(tempEqpList[i]);
            }
            else
            {
                invBtns[i].initBtn();
            }
        }

        // Page 0 of 3 reads "1 / 3".
        pageTMP.SetText(string.Format("{0} / {1}", crntPage + 1, maxPage));
    }

    /// <summary>
    /// num is the step, -1 or 1 from the arrows. With maxPage 3: from page 0, -1 gives -1, which
    /// wraps to 2; from page 2, +1 gives 3, which wraps to 0.
    /// </summary>
    public void changeCrntPage(int num)
    {
        crntPage += num;

        if (crntPage < 0)
        {
            crntPage = maxPage - 1;
        }

        if (crntPage >= maxPage)
        {
            crntPage = 0;
        }

        updateInvBtns();
    }

    /// <summary>
    /// Only the selection, texts and portrait are reset. The lock label and organize button keep
    /// whatever setDesTMP last set.
    /// </summary>
    public void initDesTMP()
    {
        crntEqp = null;
        mainDesTMP.SetText(string.Empty);
        subDesTMP.SetText(string.Empty);
        ownerImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.emptySpr;
    }

    /// <summary>
    /// A null item is ignored, and the previous selection and texts stay.
    /// </summary>
    public void setDesTMP(EqpAttr ea)
    {
        if (ea == null)
        {
            return;
        }

        crntEqp = ea;

        mainDesTMP.SetText(ea.getMainDesStr(false));
        subDesTMP.SetText(ea.getSubDesStr(false));

        if (ea.HasOwner)
        {
            // The owner's portrait comes from the character found by crntOwner UID, through its
            // sprID.
            ownerImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.getCharSpr(SingletonMonoBehaviour<PlayerMgr>.Instance.referCharByUID(ea.crntOwner).sprID);
        }
        else
        {
            ownerImg.sprite = SingletonMonoBehaviour<DBMgr>.Instance.emptySpr;
        }

        lockTMP.SetText(crntEqp.isLocked ? "<sprite=39>" + SingletonMonoBehaviour<GameMgr>.Instance.getLang("unfavorite") : "<sprite=31>" + SingletonMonoBehaviour<GameMgr>.Instance.getLang("favorite"));

        // Only an unlocked item with no owner may be sold or converted. Reinforcing has no such
        // condition here.
        bool organizable = !crntEqp.isLocked && !crntEqp.HasOwner;

        organizeBtn.interactable = organizable;
        // When organizing is not allowed, the label is wrapped in a TextMeshPro color tag.
        string organizeStr = organizable ? "{0}" : "<#444>{0}";
        organizeTMP.SetText(string.Format(organizeStr, SingletonMonoBehaviour<GameMgr>.Instance.getLang("organize")));
    }

    /// <summary>
    /// Opening requires a selection. Without one the call returns and the panel keeps its current
    /// state, while closing always goes through. The sell buttons are loaded with the item's price
    /// and mana value before showing.
    /// </summary>
    public void showOrganizeMenuPnl(bool isOn=true)
    {
        if (isOn)
        {
            if(crntEqp == null)
            {
                return;
            }

            moneyBtn.setBtn(crntEqp.getPrice());
            manaBtn.setBtn(crntEqp.getMana());
        }

        organizePnl.SetActive(isOn);
    }

    /// <summary>
    /// Works like showOrganizeMenuPnl, but loads the forge and enchant costs.
    /// </summary>
    public void showReinforceMenuPnl(bool isOn = true)
    {
        if (isOn)
        {
            if (crntEqp == null)
            {
                return;
            }

            forgeBtn.setBtn(crntEqp.getForgeCost());
            enchantBtn.setBtn(crntEqp.getEnchantCost());
        }

        reinforcePnl.SetActive(isOn);
    }

    public void hideAllMenuPnl()
    {
        if(organizePnl.activeSelf)
        {
            showOrganizeMenuPnl(false);
        }

        if(reinforcePnl.activeSelf)
        {
            showReinforceMenuPnl(false);
        }
    }

    /// <summary>
    /// Run from the component's context menu in the editor. It rebuilds invBtns from the children
    /// of both parents, which sets the slot order and the page size.
    /// </summary>
    [ContextMenu("ResetInspector")] public void resetInspector()
    {
        GameMgr.tSetAllChildToList(new List<Transform> { invBtnParent1, invBtnParent2 }, invBtns);
    }
}
