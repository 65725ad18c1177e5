/*
 * Holds references to the game's panels and menus and gives other code one entry point to them;
 * the public methods forward to panel methods. The bottom menu toggles drive showMenu, which shows
 * one canvas group and swaps the background. showPopupOnChar places popup text at a player or
 * enemy battle button through EntityMgr and BattleMgr.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manages all UI and FX in game.
/// </summary>

public class ViewMgr : SingletonMonoBehaviour<ViewMgr> {
	[HideInInspector] public LootPnlCtrl lootPnl;
	[HideInInspector] public SkipPnlCtrl skipPnl;
	[HideInInspector] public RareLootPnlCtrl rareLootPnl;
	[HideInInspector] public CharPnlCtrl charPnl;
	[HideInInspector] public HirePnlCtrl hirePnl;
	[HideInInspector] public RebirthPnlCtrl rebirthPnl;
	[HideInInspector] public CharSelPnlCtrl charSelPnl;
	[HideInInspector] public InvPnlCtrl invPnl;
	[HideInInspector] public IdentifyPnlCtrl identifyPnl;
	[HideInInspector] public MultiSelPnlCtrl multiSelPnl;
	[HideInInspector] public SklDesPnlCtrl sklDesPnl;
	[HideInInspector] public CraftPnlCtrl craftPnl;
	[HideInInspector] public MsgPnlCtrl playerSklPnl;
	[HideInInspector] public MsgPnlCtrl enemySklPnl;
	[HideInInspector] public MsgPnlCtrl alartPnl;
	[HideInInspector] public Image bgImg;

	[HideInInspector] public List<CanvasGroup> menuCGs = new List<CanvasGroup>();
	[HideInInspector] public List<Sprite> menuBGs = new List<Sprite>();
	[HideInInspector] public List<Toggle> menuTgls = new List<Toggle>();

	[HideInInspector] public CharMenuPnlCtrl charMenuPnl;
	[HideInInspector] public InvMenuPnlCtrl invMenuPnl;
	[HideInInspector] public LaboMenuPnlCtrl laboMenuPnl;

	void Start()
	{
		// The bottom bar's toggles, one per menu, share a group: turning one on turns the old one off.
		for( int i = 0; i < menuTgls.Count; i++ )
		{
			// A copy of i, so each subscription keeps its own index; without it, every closure
			// would share the loop variable and see its final value.
			int temp = i;
			// x is the toggle's new on state, so switching a toggle off hides its menu through the
			// same method.
			menuTgls[temp].OnValueChangedAsObservable().Subscribe( x => showMenu( temp, x ) );
		}
	}

	public void showMenu( int index, bool isOn )
	{
		// Alpha, raycast blocking and active state change together, so a hidden menu neither shows
		// nor takes taps.
		menuCGs[index].alpha = ( isOn ) ? 1 : 0;
		menuCGs[index].blocksRaycasts = isOn;
		menuCGs[index].gameObject.SetActive( isOn );

		if( isOn )
		{
			bgImg.sprite = menuBGs[index];

			// Index 1 refreshes the character menu's badges each time that menu opens.
			if( index == 1 )
				charMenuPnl.checkBadges();
		}
	}

	public void updateFormation()
	{
		charMenuPnl.updatePartyBtns();
		charMenuPnl.checkBadges();
	}

	public void updateInvStats()
	{
		invMenuPnl.updateInvStatsPnl();
	}

	public void updateCharPnl()
	{
		charPnl.updateStatsInfoPnl();
	}

	public void showCharSelPnl( CharSelMode mode )
	{
		charSelPnl.setPnl( mode );
	}

	public void showInvPnl( InvPnlMode mode = InvPnlMode.View, EqpAttr initEA = null )
	{
		invPnl.setPnl( mode, initEA );
	}

	public void closeInvPnl()
	{
		invPnl.initPnl();
	}

	public void showIdentifyPnl( EqpAttr ea )
	{
		identifyPnl.setPnl( ea );
	}

	public void showPlayerSklMsg( string str, float lifeTime = 2.0f )
	{
		playerSklPnl.setPnl( str, lifeTime );
	}

	public void showEnemySklMsg( string str, float lifeTime = 2.0f )
	{
		enemySklPnl.setPnl( str, lifeTime );
	}

	public void showAlartMsg( string str, float lifeTime = 0.5f )
	{
		alartPnl.setPnl( str, lifeTime );
	}

	public void showPopupOnChar( ActorType actorType, int partyPos, string str, PopupType pType = PopupType.Normal, float delay = 0f )
	{
		if( actorType == ActorType.Player )
		{
			// default is listed first, but C# still matches Jump and Upper by their labels, so
			// default covers Normal and any other type.
			switch( pType )
			{
				default:
					// partyPos indexes the battle panel's player buttons; the popup appears at
					// that button's world position after delay.
					SingletonMonoBehaviour<EntityMgr>.Instance.createPopupTMP( str, SingletonMonoBehaviour<BattleMgr>.Instance.btlPnl.playerBtns[partyPos].transform.position, delay );
					break;
				case PopupType.Jump:
					SingletonMonoBehaviour<EntityMgr>.Instance.createPopupTMPjump( str, SingletonMonoBehaviour<BattleMgr>.Instance.btlPnl.playerBtns[partyPos].transform.position, delay );
					break;
				case PopupType.Upper:
					// Upper lifts the popup half a world unit above the button and passes 13 as an
					// extra argument.
					SingletonMonoBehaviour<EntityMgr>.Instance.createPopupTMP( str, SingletonMonoBehaviour<BattleMgr>.Instance.btlPnl.playerBtns[partyPos].transform.position + Vector3.up * 0.5f, delay, 13 );
					break;
			}
		}
		else
		{
			// Any actor type other than Player uses the enemy buttons, with the same three popup
			// styles.
			switch( pType )
			{
				default:
					SingletonMonoBehaviour<EntityMgr>.Instance.createPopupTMP( str, SingletonMonoBehaviour<BattleMgr>.Instance.btlPnl.enemyBtns[partyPos].transform.position, delay );
					break;
				case PopupType.Jump:
					SingletonMonoBehaviour<EntityMgr>.Instance.createPopupTMPjump( str, SingletonMonoBehaviour<BattleMgr>.Instance.btlPnl.enemyBtns[partyPos].transform.position, delay );
					break;
				case PopupType.Upper:
					SingletonMonoBehaviour<EntityMgr>.Instance.createPopupTMP( str, SingletonMonoBehaviour<BattleMgr>.Instance.btlPnl.enemyBtns[partyPos].transform.position + Vector3.up * 0.5f, delay, 13 );
					break;
			}
		}
	}

	public void updateInvPnl()
	{
		invPnl.updateInvBtns();
	}
}
