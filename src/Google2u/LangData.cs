using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
	/// <summary>
	/// UI texts by key, "ja|en" (LangType order). Keys ending in _int are format strings with {0}.
	/// </summary>
	public sealed class LangData
	{
		public static LangData Instance { get; } = new LangData();
		public List<LangDataRow> Rows = new List<LangDataRow>();
		List<string> rowNames = new List<string>();

		LangData()
		{
			add("advanceExploration", "探索を進める|Advance exploration");
			add("alreadyEqp", "すでに装備しています|Already equipped");
			add("alreadySel", "すでに選択しています|Already selected");
			add("askIAP", "ストーンを購入しますか？|Buy stones?");
			add("attribute", "属性|Attribute");
			add("balanceDes", "転生後のバランスを選んでください|Choose the balance after rebirth");
			add("canBuyStone", "ストーンを購入できます|Stones can be bought here");
			add("cantUseSkl", "スキルが使えない|Can't use skills");
			add("changeBalance", "バランス変更|Change balance");
			add("charClass", "職業|Class");
			add("chooseSkl", "引き継ぐパッシブを選択|Choose passives to inherit");
			add("collectLoot", "先に戦利品を回収してください|Collect the loot first");
			add("craftCost", "製作費|Craft cost");
			add("craftLimit", "所持上限|Limit");
			add("crntExp", "経験値|Exp");
			add("crntGold", "ゴールド|Gold");
			add("crntLocation", "現在地|Location");
			add("crntLoot", "戦利品|Loot");
			add("crntMastery", "熟練度|Mastery");
			add("crntMaterial", "素材|Materials");
			add("defeatBoss", "ボスを倒す|Defeat the boss");
			add("defeatEltEnm", "精鋭を倒す|Defeat the elite");
			add("defeatEnm", "敵を倒した！|Enemies defeated!");
			add("diffChanged", "難易度を変更しました|Difficulty changed");
			add("doAgain", "もう一度|Again");
			add("doCollectLoot", "回収する|Collect");
			add("doConvMana", "マナに変換|Convert to mana");
			add("dodgeInstakill", "即死を回避|Dodged instakill");
			add("dodgeParalyze", "麻痺無効|Paralysis blocked");
			add("dodgePoison", "毒無効|Poison blocked");
			add("dodgeSilent", "沈黙無効|Silence blocked");
			add("dodgeStun", "気絶無効|Stun blocked");
			add("doEqp", "装備する|Equip");
			add("doForge", "強化|Forge");
			add("doHire", "雇う|Hire");
			add("doIdentify", "鑑定する|Identify");
			add("doPurchase", "購入する|Purchase");
			add("doRebirth", "転生する|Rebirth");
			add("doReidentify", "再鑑定|Re-identify");
			add("doReroll", "再付与|Reroll");
			add("doSell", "売却|Sell");
			add("engage", "戦闘開始|Engage");
			add("equipment", "装備品|Equipment");
			add("evilGold", "黄金の魔物|Golden foe");
			add("evilMastery", "修練の魔物|Mastery foe");
			add("evilMaterial", "素材の魔物|Material foe");
			add("evilSton", "宝石の魔物|Stone foe");
			add("evilUnknown", "謎の魔物|Unknown foe");
			add("exp", "経験値|Exp");
			add("favorite", "お気に入り|Favorite");
			add("finalConfirm", "最終確認|Final check");
			add("foeAppeared", "魔物が現れた|A foe appeared");
			add("foeLeft_int", "{0}は逃げ去った|{0} got away");
			add("forgeDone", "強化しました|Forged");
			add("forgetSkl", "スキルを忘れる|Forget skill");
			add("forgeVal", "強化値|Forge");
			add("free", "無料|Free");
			add("freeIn", "無料まで|Free in");
			add("getMoney", "ゴールド|Gold");
			add("getShard", "欠片を手に入れた|Got shards");
			add("getStoneVideoAd", "動画を見てストーンを入手|Watch a video for stones");
			add("gold", "ゴールド|Gold");
			add("gotoIAP", "ショップへ|Go to shop");
			add("guardParalisys", "麻痺を防いだ|Resisted paralysis");
			add("guardPoison", "毒を防いだ|Resisted poison");
			add("guardSilent", "沈黙を防いだ|Resisted silence");
			add("guardStun", "気絶を防いだ|Resisted stun");
			add("hour", "時間|h");
			add("inAppPurchase", "ショップ|Shop");
			add("incCharLv", "レベル上限を上げました|Level cap raised");
			add("incCraftLv", "製作レベルを上げました|Craft level raised");
			add("incExploreTime", "探索時間を延ばしました|Exploration time extended");
			add("incInv", "所持枠を増やしました|Inventory expanded");
			add("incMastery", "熟練上限を上げました|Mastery cap raised");
			add("ingredients", "素材|Ingredients");
			add("inheritedSkl", "引き継ぐパッシブ|Inherited passives");
			add("instakill", "即死！|Instakill!");
			add("invIsFull", "所持品がいっぱいです|Inventory is full");
			add("limit", "上限|Limit");
			add("locked", "まだ解放されていません|Still locked");
			add("lootEqp", "装備品|Equipment");
			add("lootMat", "素材|Materials");
			add("mastery", "熟練度|Mastery");
			add("material", "素材|Materials");
			add("nameIsEmpty", "名前を入力してください|Enter a name");
			add("needCraftLv_int", "製作レベル{0}が必要です|Needs craft level {0}");
			add("newDngnUnlock", "新しいダンジョンが解放されました|New dungeon unlocked");
			add("nextUnknown", "次の未鑑定品|Next unknown");
			add("noChange", "変更なし|No change");
			add("noInternet", "ネットに接続できません|No internet connection");
			add("noMember", "メンバーがいません|No members");
			add("noMoreForge", "これ以上強化できません|Can't forge any further");
			add("noMoreInheritSkl", "これ以上引き継げません|Can't inherit any more");
			add("noMoreMembers", "これ以上雇えません|Can't hire any more");
			add("noMorePSkl", "これ以上パッシブを覚えられません|Can't learn more passives");
			add("noMoreUnknown", "未鑑定品はありません|No unknown items");
			add("noReward", "報酬なし|No reward");
			add("noSP", "SPが足りません|Not enough SP");
			add("noSpaceFoe", "魔物の入る場所がありません|No room for a foe");
			add("notEnoughStone", "ストーンが足りません|Not enough stones");
			add("notMeetRebirthReq", "転生条件を満たしていません|Rebirth requirements not met");
			add("notMeetReq", "装備条件を満たしていません|Requirements not met");
			add("notUnlocked", "まだ解放されていません|Not unlocked yet");
			add("organize", "整理|Organize");
			add("otherReward", "その他の報酬|Other rewards");
			add("owner", "装備者|Owner");
			add("paralyze", "麻痺|Paralysis");
			add("poison", "毒|Poison");
			add("potentialVal", "潜在値|Potential");
			add("quickSearch", "高速探索|Quick search");
			add("rebirth01", "レベルが1に戻ります|Level returns to 1");
			add("rebirth02", "職業レベルは残ります|Class levels are kept");
			add("rebirth03", "能力の伸びが上がります|Stat growth rises");
			add("rebirth04", "職業のスキルを覚えます|Learns the class skill");
			add("rebirth05", "選んだパッシブだけが残ります|Only the chosen passives remain");
			add("rebirthDone", "転生しました|Reborn");
			add("reidentifyDone", "再鑑定しました|Re-identified");
			add("reinforce", "強化|Reinforce");
			add("reload", "入れ替え|Reload");
			add("requirements", "装備条件|Requirements");
			add("rerollDone", "再付与しました|Rerolled");
			add("runAway", "逃げ出した|Ran away");
			add("searching", "探索中|Exploring");
			add("searchStone", "ストーン探索中|Searching for stones");
			add("searchTime", "探索時間|Search time");
			add("selectPSkl", "パッシブ選択|Select passives");
			add("sevenDismiss", "メンバーが7人以上のときに解雇できます|You can dismiss only with 7 or more members");
			add("silent", "沈黙|Silence");
			add("someoneEqp", "他のメンバーが装備しています|Someone else has it equipped");
			add("stageComp", "全ステージ制覇|All stages cleared");
			add("stun", "気絶|Stun");
			add("survived", "踏みとどまった！|Survived!");
			add("target", "対象|Target");
			add("timeRewardFoe", "魔物探索|Foe search");
			add("timeRewardMat", "素材探索|Material search");
			add("timeRewardRare", "レア装備探索|Rare item search");
			add("timeUp", "時間切れ|Time up");
			add("total", "合計|Total");
			add("ui_bulkSell", "一括売却|Bulk sell");
			add("ui_charLvCap", "レベル上限|Level cap");
			add("ui_craft", "製作|Craft");
			add("ui_craftLv", "製作レベル|Craft level");
			add("ui_diffWorld", "世界の難易度|World difficulty");
			add("ui_expTimeCap", "探索時間上限|Exploration time cap");
			add("ui_form", "編成|Formation");
			add("ui_hire", "雇用|Hire");
			add("ui_inv", "所持品|Inventory");
			add("ui_invCap", "所持枠|Inventory cap");
			add("ui_invStats", "所持品の状況|Inventory");
			add("ui_masteryCap", "熟練上限|Mastery cap");
			add("ui_member", "メンバー|Members");
			add("ui_qtyMat", "素材の数|Materials");
			add("ui_rebirth", "転生|Rebirth");
			add("ui_selDngn", "ダンジョン選択|Dungeons");
			add("ui_settings", "設定|Settings");
			add("ui_showAdPnl", "動画広告|Video ads");
			add("ui_showIdleReward", "探索報酬|Exploration");
			add("ui_totalEqp", "装備品の数|Items");
			add("ui_totalRarity", "レア度別|By rarity");
			add("ui_unknown", "未鑑定|Unknown");
			add("unfavorite", "お気に入り解除|Unfavorite");
			add("unknown", "未鑑定|Unknown");
			add("updateInvStats", "所持品の状況を更新しました|Inventory updated");
			add("wrongTime", "端末の時刻が正しくありません|The device clock is wrong");
			add("youDefeated", "全滅した…|Your party was defeated");
			add("tutorial0", "放っておいても探索が進み、ゴールド・経験値・装備が貯まります。|Exploration goes on while you are away: gold, exp and items pile up.");
			add("tutorial1", "メンバーを雇い、編成で前列と後列に並べましょう。|Hire members and place them in the front and rear rows.");
			add("tutorial2", "ダンジョンのステージで勝つと次のステージが解放されます。|Win a dungeon stage to unlock the next one.");
			add("tutorial3", "装備を整え、レベルを上げ、パッシブを覚えましょう。|Equip items, level up and learn passives.");
			add("tutorial4", "条件を満たすと転生して上級職になれます。|Meet the requirements to be reborn into a higher class.");
		}

		void add(string id, string lang)
		{
			rowNames.Add(id);
			Rows.Add(new LangDataRow(id, lang));
		}

		public LangDataRow GetRow(string id)
		{
			int i = rowNames.IndexOf(id);
			if (i < 0)
			{
				Debug.LogError(id + " is not a row of LangData");
				return null;
			}
			return Rows[i];
		}
	}
}
