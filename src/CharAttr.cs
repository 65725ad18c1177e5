/*
 * Holds one combatant's state and the rules that change it: identity, class and level, stats,
 * skills, equipment slots and active buffs. Stats are kept in layers: a base array, a per-level
 * growth array, an equipment cache rebuilt by updateEqpStats and a passive-skill cache rebuilt by
 * updatePassiveStats. getStats sums these layers, and calcBattleStats writes the derived battle
 * stats back into the base array. Characters are built by setAttr for the party or by
 * setAttrForEnemy from enemy rows, and doRebirth resets them. In battle, readyForBattle fills
 * actList, elapseWaitTime ticks cooldowns and status effects, and getNextAct turns the queued
 * action into a targeted, configured clone.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

[Serializable]
public class CharAttr {
	/// <summary>
	/// Stays -1 until setAttr or setAttrForEnemy writes a sprite row ID.
	/// </summary>
	[HideInInspector] public int sprID = -1;
	[HideInInspector] public string charUID;
	public string charName;
	/// <summary>
	/// -1 means unplaced; IsFront treats slots 0-2 as front and IsRear treats 3 and above as rear,
	/// so -1 counts as neither.
	/// </summary>
	[HideInInspector] public int partyPos = -1;
	[HideInInspector] public ClassID classID;
	[HideInInspector] public List<ASklAttr> aSklList = new List<ASklAttr>();
	/// <summary>
	/// Index into aSklList; readyForBattle puts only this entry into actList for Player actors.
	/// </summary>
	[HideInInspector] public int crntEqpedASkl;
	/// <summary>
	/// Gains one per level in checkLvUp and is spent by cnsmSklPoint; HasSklPoint needs at least
	/// 10.
	/// </summary>
	public int sklPoint;
	public List<PSklAttr> pSklList = new List<PSklAttr>();
	/// <summary>
	/// Exp needed to clear the current level; crntExp keeps the carried remainder. For enemies,
	/// setAttrForEnemy stores the enemy's exp rate in crntExp instead.
	/// </summary>
	[HideInInspector] public int nextExp;
	[HideInInspector] public int crntExp;
	public int crntLv = 1;
	/// <summary>
	/// Incremented once per doRebirth call.
	/// </summary>
	[HideInInspector] public int rebirthNum;
	[HideInInspector] public ActorType actorType;
	[HideInInspector] public int balance = 5;
	/// <summary>
	/// Counts down in elapseWaitTime; ActionNum becomes 1 once it reaches zero or below.
	/// </summary>
	[HideInInspector] public int waitTime;
	public int chp; //Character current HP//
	/// <summary>
	/// Base layer. Indexes 0-6 come from class growth rates, and calcBattleStats overwrites the
	/// derived entries (MHP, PATK and so on) here; getStats adds the other layers on top.
	/// </summary>
	[HideInInspector] [EnumLabel(typeof(MainStatsType))] public int[] mainStats = new int[Enum.GetNames(typeof(MainStatsType)).Length];
	/// <summary>
	/// Per-level increment; getStats adds floor(dlStats × (crntLv − 1)). Only indexes 0-6 are
	/// written in this class.
	/// </summary>
	[HideInInspector] [EnumLabel(typeof(MainStatsType))] public float[] dlStats = new float[Enum.GetNames(typeof(MainStatsType)).Length];
	/// <summary>
	/// Resistances, plus weapon mastery exp at indexes 0-7; getEqpMastery divides mastery exp by
	/// 100 to get a level.
	/// </summary>
	[HideInInspector] [EnumLabel(typeof(SubStatsType))] public int[] subStats = new int[Enum.GetNames(typeof(SubStatsType)).Length];
	/// <summary>
	/// The highest level reached in each class, kept across rebirths so that returning to a class
	/// restores its skill level.
	/// </summary>
	[HideInInspector] [EnumLabel(typeof(ClassID))] public int[] classLv = new int[Enum.GetNames(typeof(ClassID)).Length];
	[HideInInspector] public List<int> pSklIndex = new List<int>();
	[HideInInspector] public string meleeSkl = "Common0";
	/// <summary>
	/// 0 queues the melee action at actList[0]; 1 queues the active skill at actList[1].
	/// </summary>
	[HideInInspector] public int nextSkl;
	/// <summary>
	/// Charges that setNextSkl spends to queue the active skill; readyForBattle refills it to 1.
	/// </summary>
	[HideInInspector] public int sklStock;
	[HideInInspector] public float targetPriority;
	/// <summary>
	/// Six equipment slots. Slot 0 is the one whose subType, phyType and mastery drive attacks and
	/// passive checks.
	/// </summary>
	[HideInInspector] public bool[] eqpLock = new bool[6];
	[HideInInspector] public EqpAttr[] eqpList = new EqpAttr[6];
	/// <summary>
	/// Cache rebuilt in full by updateEqpStats; it must be current before calcBattleStats runs.
	/// </summary>
	[HideInInspector] [EnumLabel(typeof(MainStatsType))] public int[] eqpStats = new int[Enum.GetNames(typeof(MainStatsType)).Length];
	[HideInInspector] [EnumLabel(typeof(SubStatsType))] public int[] eqpSubStats = new int[Enum.GetNames(typeof(SubStatsType)).Length];
	/// <summary>
	/// Cache rebuilt in full by updatePassiveStats from the "mainStatsUp" and "resistUp" passive
	/// skills.
	/// </summary>
	[HideInInspector] [EnumLabel(typeof(MainStatsType))] public int[] passiveStats = new int[Enum.GetNames(typeof(MainStatsType)).Length];
	[HideInInspector] [EnumLabel(typeof(SubStatsType))] public int[] passiveSubStats = new int[Enum.GetNames(typeof(SubStatsType)).Length];
	/// <summary>
	/// Rebuilt by readyForBattle: index 0 is always the melee action and the active skills follow
	/// it.
	/// </summary>
	[HideInInspector] public List<ActAttr> actList = new List<ActAttr>();
	public List<BuffAttr> buffList = new List<BuffAttr>();
	[HideInInspector] public int totalDmg; //Total damage given in BSM//

	public bool IsMaxLv {
		get { return crntLv >= SingletonMonoBehaviour<PlayerMgr>.Instance.maxCharLv; }
	}

	public bool IsAlive {
		get { return chp > 0; }
	}

	public bool IsFront {
		// A partyPos of -1 fails both the front test and the rear test.
		get { return partyPos >= 0 && partyPos <= 2; }
	}

	public bool IsRear {
		get { return partyPos >= 3; }
	}

	public int ActionNum {
		// 1 when the actor may act this tick, 0 while it is still cooling down.
		get { return waitTime <= 0 ? 1 : 0; }
	}

	public bool HasEqp {
		get { return eqpList[0] != null && eqpList[0].IsSet; }
	}

	public bool HasNextSkl {
		get { return nextSkl > 0; }
	}

	public bool HasSklStock {
		get { return sklStock > 0; }
	}

	public bool HasSklPoint {
		// The threshold of 10 applies only to this flag; cnsmSklPoint accepts any amount.
		get { return sklPoint >= 10; }
	}

	/// <summary>
	/// Builds a party character from the "char"+charID name row and the class row of its initial
	/// class. Each of stats 0-6 gets a base of growth rate + 4 and a per-level gain of 0.2 + 0.4 ×
	/// rate. For example, rate 3 gives a base of 7 and a gain of 1.4 per level, so at Lv5 getStats
	/// yields 7 + floor(5.6) = 12 before equipment. Only the class's first active skill is added.
	/// </summary>
	public void setAttr(int charID, int lv = 1) {
		Google2u.CharNameDBRow charNameDBRow = Google2u.CharNameDB.Instance.GetRow("char" + charID);
		sprID = charID;
		charName = charNameDBRow._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()];
		classID = GameMgr.tStrToEnum<ClassID>(charNameDBRow._initClass);
		Google2u.ClassDataRow cdr = Google2u.ClassData.Instance.GetRow(classID.ToString());
		charUID = SingletonMonoBehaviour<GameMgr>.Instance.tCreateGUID();
		// The int overload of setStats writes raw indexes 0-6, so growth-rate order must match
		// MainStatsType order.
		for (int i = 0; i <= 6; i++) {
			setStats(i, cdr._growthRate[i] + 4); //+4 for init value//
		}
		for (int i = 0; i <= 6; i++) {
			dlStats[i] = 0.2f + (cdr._growthRate[i] * 0.4f);
		}
		// Derived stats are computed at the new level, and chp starts at that MHP.
		crntLv = lv;
		calcBattleStats();
		// calcNextExp reads dlStats, so this call has to come after the dlStats loop.
		nextExp = calcNextExp(crntLv);
		crntExp = 0;
		// The class level has to be set before the skill setAttr below, which reads it.
		classLv[(int)classID] = lv;
		chp = getStats(MainStatsType.MHP);
		ASklAttr asa = new ASklAttr();
		Google2u.SklDataRow sdr = Google2u.SklData.Instance.GetRow(cdr._activeSkl[0]);
		asa.setAttr(sdr, classLv[(int)classID]);
		aSklList.Add(asa);
	}

	/// <summary>
	/// Sets up an enemy: base is growth rate + 2 and per-level gain is 1 + 0.4 × rate, so rate 2
	/// gives a base of 4 and 1.8 per level. This method does not set actorType, so the caller must
	/// set it to Enemy beforehand for calcBattleStats to use the VIT × 15 HP formula.
	/// </summary>
	public void setAttrForEnemy(Google2u.EnemyDataRow edr, Google2u.EnemyClassDataRow eClass, int enemyLv) {
		// The level is set before calcBattleStats so that level growth counts toward the derived
		// stats and MHP.
		crntLv = enemyLv;
		charName = edr._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()];
		sprID = edr._sprID;
		for (int i = 0; i <= 6; i++) {
			setStats(i, eClass._growthRate[i] + 2); //+2 for init value//
		}
		for (int i = 0; i <= 6; i++) {
			dlStats[i] = 1f + (eClass._growthRate[i] * 0.4f);
		}
		calcBattleStats();
		chp = getStats(MainStatsType.MHP);
		meleeSkl = edr._meleeSkl;
		//ActiveSkl//
		for (int i = 0; i < edr._activeSkl.Count; i++) {
			ASklAttr asa = new ASklAttr();
			Google2u.SklDataRow sdr = Google2u.SklData.Instance.GetRow(edr._activeSkl[i]);
			// Enemy active skills are built at skill level 0.
			asa.setAttr(sdr, 0);
			aSklList.Add(asa);
		}
		//PassiveSkl//
		for (int i = 0; i < edr._pSklTag.Count; i++) {
			PSklAttr psa = new PSklAttr();
			// The enemy's listed tier fills both of the last two arguments; addPSkl fills those
			// slots with the rolled tier and the top tier index.
			psa.setAttr(edr._pSklTag[i], edr._pSklIndex[i], edr._pSklTier[i], edr._pSklTier[i]);
			pSklList.Add(psa);
		}
		//Res//
		setSubStats(SubStatsType.rSlash, edr._res[0]);
		setSubStats(SubStatsType.rStrike, edr._res[1]);
		setSubStats(SubStatsType.rThrust, edr._res[2]);
		setSubStats(SubStatsType.rFire, edr._res[3]);
		setSubStats(SubStatsType.rWater, edr._res[4]);
		setSubStats(SubStatsType.rVolt, edr._res[5]);
		setSubStats(SubStatsType.rStun, edr._res[6]);
		setSubStats(SubStatsType.rPoison, edr._res[7]);
		setSubStats(SubStatsType.rParalysis, edr._res[8]);
		setSubStats(SubStatsType.rSilent, edr._res[9]);
		setSubStats(SubStatsType.rInstantKill, edr._res[10]);
		//Exp & Gold//
		crntExp = edr._expRate;
	}

	/// <summary>
	/// Moves the character to a new class. The per-level growth added on every rebirth accumulates,
	/// and base stats are reset from the new class. Only the passive skills listed in inheritList
	/// are kept, in list order, and each index must be a valid pSklList position. The character
	/// then restarts at Lv1 with full HP.
	/// </summary>
	public void doRebirth(ClassID classID, List<int> inheritList, int newBalance) {
		this.classID = classID;
		Google2u.ClassDataRow cdr = Google2u.ClassData.Instance.GetRow(classID.ToString());
		//Classlv//
		if (classLv[(int)classID] == 0) {
			classLv[(int)classID] = 1;
		}
		//Parameters//
		ASklAttr nextASkl = new ASklAttr();
		Google2u.SklDataRow sdr = Google2u.SklData.Instance.GetRow(cdr._activeSkl[0]);
		nextASkl.setAttr(sdr, classLv[(int)classID]);
		//ActSkl//
		ASklAttr asa = aSklList.Find(x => x.aSklID == nextASkl.aSklID);
		if (asa == null) { //Add new ActSkl//
			aSklList.Add(nextASkl);
			crntEqpedASkl = aSklList.FindIndex(x => x.aSklID == nextASkl.aSklID);
		}
		balance = newBalance;
		for (int i = 0; i <= 6; i++) {
			// The growth is added with +=, so it stacks per rebirth. For example, rate 3 adds 0.4
			// per level on every rebirth.
			dlStats[i] += 0.1f + (cdr._growthRate[i] * 0.1f);
		}
		for (int i = 0; i <= 6; i++) {
			setStats(i, cdr._growthRate[i] + 4);
		}
		//PSkl Inheritance//
		List<PSklAttr> inheritedPSkl = new List<PSklAttr>();
		for (int i = 0; i < inheritList.Count; i++) {
			inheritedPSkl.Add(pSklList[inheritList[i]]);
		}
		pSklList = inheritedPSkl;
		rebirthNum++;
		// The level is reset before calcNextExp and calcBattleStats so that both use Lv1 and the
		// updated dlStats.
		crntLv = 1;
		nextExp = calcNextExp(crntLv);
		crntExp = 0;
		calcBattleStats();
		chp = getStats(MainStatsType.MHP);
	}

	//Interface//
	public string getClassName() {
		// Picks the gradient from GameMgr.rarityGrd by the class rarity and shows the name in the
		// current language.
		Google2u.ClassDataRow cdr = Google2u.ClassData.Instance.GetRow(classID.ToString());
		return $"<gradient=\"{GameMgr.rarityGrd[cdr._rarity]}\">{cdr._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()]}</gradient>";
	}

	public string getStatsStr() {
		// Lists every main stat at its full getStats value after the name and level, separated by
		// single spaces.
		string ans = $"{charName} Lv{crntLv}\n";
		for (int i = 0; i < mainStats.Length; i++) {
			MainStatsType mst = GameMgr.tIntToEnum<MainStatsType>(i);
			if (i != 0) {
				ans += " ";
			}
			ans += $"{SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr(mst.ToString())} {getStats(mst)}";
		}
		return ans;
	}

	/// <summary>
	/// Sums main stats 0-15, weighting PATK, PDEF, MATK and MDEF ×25 (PATK 40 adds 1000), then adds
	/// sub stats 0-18 unweighted, mastery exp included. The total is formatted with group
	/// separators by "N0".
	/// </summary>
	public string getTotalPower() {
		int ans = 0;
		//MainStats//
		for (int i = 0; i <= 15; i++) {
			MainStatsType mst = GameMgr.tIntToEnum<MainStatsType>(i);
			switch (mst) {
				case MainStatsType.PATK:
				case MainStatsType.PDEF:
				case MainStatsType.MATK:
				case MainStatsType.MDEF:
					ans += getStats(mst) * 25;
					break;
				default:
					ans += getStats(mst);
					break;
			}
		}
		//SubStats//
		for (int i = 0; i <= 18; i++) {
			SubStatsType sst = GameMgr.tIntToEnum<SubStatsType>(i);
			ans += getSubStats(sst);
		}
		return ans.ToString("N0");
	}

	public void setPartyPos(int pos) {
		partyPos = pos;
	}

	//Stats//
	public void setEqp(EqpPart part, EqpAttr ea) {
		// The EqpPart value doubles as the slot index.
		setEqpByIndex((int)part, ea);
	}

	/// <summary>
	/// Releases ownership of the previous item before replacing it. ea must be non-null because
	/// setOwner is called on it. Both caches are refreshed afterwards, and calcBattleStats must
	/// follow updateEqpStats because getStats reads eqpStats.
	/// </summary>
	public void setEqpByIndex(int partIndex, EqpAttr ea) {
		if (eqpList[partIndex] != null) {
			eqpList[partIndex].removeOwner();
		}
		eqpList[partIndex] = ea;
		eqpList[partIndex].setOwner(charUID);
		updateEqpStats();
		calcBattleStats(); //Need recalc because eqp can affect stats that own chara has//
	}

	/// <summary>
	/// Same as setEqpByIndex, except the slot is left null.
	/// </summary>
	public void removeEqpByIndex(int partIndex) {
		if (eqpList[partIndex] != null) {
			eqpList[partIndex].removeOwner();
		}
		eqpList[partIndex] = null;
		updateEqpStats();
		calcBattleStats(); //Need recalc because eqp can affect stats that own chara has//
	}

	/// <summary>
	/// Zeroes both caches before summing, so repeated calls never double-count. For each equipped
	/// item it adds its base stats, then its fixed mods, then its rolled mods.
	/// </summary>
	public void updateEqpStats() {
		for (int i = 0; i < eqpStats.Length; i++) {
			eqpStats[i] = 0;
		}
		for (int i = 0; i < eqpSubStats.Length; i++) {
			eqpSubStats[i] = 0;
		}
		for (int i = 0; i < eqpList.Length; i++) {
			if (eqpList[i] != null) {
				//mainStats//
				for (int j = 0; j < eqpList[i].statsList.Count; j++) {
					int index = (int)eqpList[i].statsList[j];
					eqpStats[index] += eqpList[i].getBaseStats(j);
				}
				//fixedMod//
				for (int j = 0; j < eqpList[i].fixedModList.Count; j++) {
					// ModType values up to CRD map by name onto MainStatsType and later ones onto
					// SubStatsType, so the ModType names and order must match those enums.
					if (eqpList[i].fixedModList[j] <= ModType.CRD) { //EqpMod//
						MainStatsType mst = GameMgr.tStrToEnum<MainStatsType>(eqpList[i].fixedModList[j].ToString());
						eqpStats[(int)mst] += eqpList[i].fixedModVal[j];
					} else { //SubEqpMod//
						SubStatsType sst = GameMgr.tStrToEnum<SubStatsType> (eqpList[i].fixedModList[j].ToString());
						eqpSubStats[(int)sst] += eqpList[i].fixedModVal[j];
					}
				}
				//mod//
				for (int j = 0; j < eqpList[i].modList.Count; j++) {
					if (eqpList[i].modList[j] <= ModType.CRD) { //EqpMod//
						MainStatsType mst = GameMgr.tStrToEnum<MainStatsType>(eqpList[i].modList[j].ToString());
						eqpStats[(int)mst] += eqpList[i].modVal[j];
					} else { //SubEqpMod//
						SubStatsType sst = GameMgr.tStrToEnum<SubStatsType>(eqpList[i].modList[j].ToString());
						eqpSubStats[(int)sst] += eqpList[i].modVal[j];
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the passive caches from zero. The skill's sklIndex is used as the target stat index
	/// and its tier value as the amount. Other tags act elsewhere, in readyForBattle, getNextAct,
	/// takeDmg and resetWaitTime.
	/// </summary>
	public void updatePassiveStats() {
		for (int i = 0; i < passiveStats.Length; i++) {
			passiveStats[i] = 0;
		}
		for (int i = 0; i < passiveSubStats.Length; i++) {
			passiveSubStats[i] = 0;
		}
		for (int i = 0; i < pSklList.Count; i++) {
			switch (pSklList[i].sklTag) {
				case "mainStatsUp":
					passiveStats[pSklList[i].sklIndex] += getPSklTierVal(i);
					break;
				case "resistUp":
					passiveSubStats[pSklList[i].sklIndex] += getPSklTierVal(i);
					break;
			}
		}
	}

	/// <summary>
	/// Refreshes each skill's data row and then re-sorts by sort ID; OrderBy keeps the existing
	/// order for equal IDs.
	/// </summary>
	public void updateASklStats() {
		for (int i = 0; i < aSklList.Count; i++) {
			aSklList[i].setSDR();
		}
		//Order//
		aSklList = aSklList.OrderBy(x => x.getSortID()).ToList();
	}

	public string getBalanceStr() {
		return SingletonMonoBehaviour<PlayerMgr>.Instance.getBalanceStr(balance);
	}

	//BSM//
	public void readyForBattle() {
		chp = getStats(MainStatsType.MHP);
		waitTime = UnityEngine.Random.Range(1, 8);
		totalDmg = 0;
		nextSkl = 0;
		sklStock = 1;
		targetPriority = IsFront ? 10f : 2f;
		if (hasPSkl("hide")) {
			targetPriority = 0.2f;
		}
		// A Player adds only its equipped active skill after the melee action, while an Enemy adds
		// all of its active skills.
		actList.Clear();
		//MeleeSkl//
		Google2u.SklDataRow meleeSdr = Google2u.SklData.Instance.GetRow(meleeSkl);
		ActAttr aa = new ActAttr();
		aa.setAttr(meleeSdr);
		actList.Add(aa);
		//ASkl//
		switch (actorType) {
			case ActorType.Player:
				actList.Add(SingletonMonoBehaviour<PlayerMgr>.Instance.getActAttrByID(aSklList[crntEqpedASkl].aSklID));
				break;
			case ActorType.Enemy:
				for (int i = 0; i < aSklList.Count; i++) {
					actList.Add(SingletonMonoBehaviour<PlayerMgr>.Instance.getActAttrByID(aSklList[i].aSklID));
				}
				break;
		}
		//buff_debuff//
		for (int i = 0; i < pSklList.Count; i++) {
			bool isOn = false;
			switch (pSklList[i].sklTag) {
				case "eqpHit":
					if (checkSubEqpType(pSklList[i].sklIndex)) { isOn = true; }
					break;
				case "eqpAtkUp":
					if (checkSubEqpType(pSklList[i].sklIndex)) { isOn = true; }
					break;
			}
			if (isOn) {
				BuffAttr ba = new BuffAttr();
				BuffType bufType = GameMgr.tStrToEnum<BuffType>(pSklList[i].sklTag);
				int val = getPSklTierVal(i);
				ba.setBuff(bufType, val, permanent:true);
				buffList.Add(ba);
			}
		}
	}

	/// <summary>
	/// Returns false when slot 0 is empty or not set.
	/// </summary>
	public bool checkSubEqpType(int subType) {
		if (eqpList[0] != null && eqpList[0].IsSet) {
			return (int)eqpList[0].subType == subType;
		} else {
			return false;
		}
	}

	/// <summary>
	/// -1 marks "no weapon", and getExtraEqpLv checks for it.
	/// </summary>
	public int getSubEqpTypeIndex() {
		if (eqpList[0] != null && eqpList[0].IsSet) {
			return (int)eqpList[0].subType;
		} else {
			return -1;
		}
	}

	/// <summary>
	/// The raw-index overload lets the growth loops write stats by position.
	/// </summary>
	public void setStats(int stats, int val) {
		mainStats[stats] = val;
	}

	public void setStats(MainStatsType statsType, int val) {
		mainStats[(int)statsType] = val;
	}

	/// <summary>
	/// Sums base + floor(dlStats × (crntLv − 1)) + equipment + passive. For example, base 7, growth
	/// 1.4, Lv5, equipment 3 and passive 2 give 7 + 5 + 3 + 2 = 17. A level below 1 is treated as
	/// 1.
	/// </summary>
	public int getStats(MainStatsType statsType) {
		int ans = mainStats[(int)statsType];
		float crntLvOfs = crntLv - 1;
		if (crntLvOfs < 0) { crntLvOfs = 0; } //MinLv=1//
		ans += Mathf.FloorToInt(dlStats[(int)statsType] * crntLvOfs);
		//EQPAdd//
		ans += eqpStats[(int)statsType];
		//PassiveAdd//
		ans += passiveStats[(int)statsType];
		return ans;
	}

	public void setSubStats(SubStatsType subStatsType, int val) {
		subStats[(int)subStatsType] = val;
	}

	/// <summary>
	/// Returns the base, equipment and passive layers summed, with no level growth.
	/// </summary>
	public int getSubStats(SubStatsType subStatsType) {
		int ans = subStats[(int)subStatsType];
		//EQPAdd//
		ans += eqpSubStats[(int)subStatsType];
		//PassiveAdd//
		ans += passiveSubStats[(int)subStatsType];
		return ans;
	}

	/// <summary>
	/// Returns a damage multiplier of 1 − resistance/100, floored at 0.05. For example, rSlash 30
	/// gives 0.7 and 120 gives 0.05, while a negative resistance gives more than 1. The sub stat is
	/// found by the name "r" + the PhyType name.
	/// </summary>
	public float getPhyResistRate(PhyType pType) {
		if (pType == PhyType.None) {
			return 1f;
		}
		SubStatsType sst = GameMgr.tStrToEnum<SubStatsType>("r"+pType);
		float ans = getSubStats(sst) * 0.01f;
		ans = 1f - ans;
		if (ans < 0.05f) {
			ans = 0.05f;
		}
		return ans;
	}

	/// <summary>
	/// Uses the same formula as getPhyResistRate, with the sub stat found by the name "r" + the
	/// ElmType name.
	/// </summary>
	public float getElmResistRate(ElmType eType) {
		if (eType == ElmType.None) {
			return 1f;
		}
		SubStatsType sst = GameMgr.tStrToEnum<SubStatsType>("r"+eType);
		float ans = getSubStats(sst) * 0.01f;
		ans = 1f - ans;
		if (ans < 0.05f) {
			ans = 0.05f;
		}
		return ans;
	}

	public string getSubStatsStr(SubStatsType subStatsType) {
		int val = subStats[(int)subStatsType];
		val += eqpSubStats[(int)subStatsType];
		val += passiveSubStats[(int)subStatsType];
		string ans = val.ToString();
		// Mastery entries, up to BokLv, hold exp in hundredths of a level, so 1234 shows as 12
		// with a small ".34".
		if (subStatsType <= SubStatsType.BokLv) {
			ans = $"{val / 100}<size=70%>.{(val % 100).ToString("00")}";
			// At or above the exp cap, only the whole level is shown, with a colour tag.
			if (SingletonMonoBehaviour<PlayerMgr>.Instance.maxEqpExp <= val) {
				ans = $"<#f40>{val / 100}";
			}
		}
		return ans;
	}

	/// <summary>
	/// The result is floored, so STR 25 × 0.5 gives 12.
	/// </summary>
	public int getStatsWithCoef(MainStatsType statsType, float coef) {
		return Mathf.FloorToInt(getStats(statsType) * coef);
	}

	public string getPotentialStr() {
		Google2u.ClassDataRow cdr = Google2u.ClassData.Instance.GetRow(classID.ToString());
		string ans = $"{charName}\n<style=Label>{SingletonMonoBehaviour<GameMgr>.Instance.getLang("charClass")}</style> {cdr._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()]}\n";
		// Shows one star sprite per growth-rate point for each stat, then a balance line at the
		// end.
		for (int i = 0; i < cdr._growthRate.Count; i++) {
			MainStatsType mst = GameMgr.tIntToEnum<MainStatsType>(i);
			if (i != 0) {
				ans += "\n";
			}
			string star = string.Empty;
			for (int j = 0; j < cdr._growthRate[i]; j++) {
				star += "<sprite=31>";
			}
			ans += $"<style=Label>{SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr(mst.ToString())}</style> {star}";
		}
		ans += $"\n<style=Label>{SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr("Balance")}</style>  {getBalanceStr()}";
		return ans;
	}

	public void calcBattleStats() { //Need to setup eqpStats before//
		// The derived values are stored as base mainStats entries, so getStats still adds the
		// equipment and passive bonuses on top of them. A Player's MHP is VIT × 5 and an Enemy's
		// is VIT × 15, so VIT 20 gives 100 or 300. Any other actorType skips the five stats
		// written in the switch.
		int stats = 0;
		switch(actorType) {
			case ActorType.Player:
				stats = getStatsWithCoef(MainStatsType.VIT, 5f);
				setStats(MainStatsType.MHP, stats);
				stats = 10 + getStatsWithCoef(MainStatsType.STR, 0.5f);
				setStats(MainStatsType.PATK, stats);
				stats = 10 + getStatsWithCoef(MainStatsType.VIT, 0.5f);
				setStats(MainStatsType.PDEF, stats);
				stats = 8 + getStatsWithCoef(MainStatsType.MAG, 0.5f);
				setStats(MainStatsType.MATK, stats);
				stats = 8 + getStatsWithCoef(MainStatsType.RES, 0.5f);
				setStats(MainStatsType.MDEF, stats);
				break;
			case ActorType.Enemy:
				stats = getStatsWithCoef(MainStatsType.VIT, 15f);
				setStats(MainStatsType.MHP, stats);
				stats = 10 + getStatsWithCoef(MainStatsType.STR, 0.5f);
				setStats(MainStatsType.PATK, stats);
				stats = 10 + getStatsWithCoef(MainStatsType.VIT, 0.5f);
				setStats(MainStatsType.PDEF, stats);
				stats = 8 + getStatsWithCoef(MainStatsType.MAG, 0.5f);
				setStats(MainStatsType.MATK, stats);
				stats = 8 + getStatsWithCoef(MainStatsType.RES, 0.5f);
				setStats(MainStatsType.MDEF, stats);
				break;
		}
		stats = getStatsWithCoef(MainStatsType.MAG, 0.5f);
		setStats(MainStatsType.HEAL, stats);
		stats = getStatsWithCoef(MainStatsType.AGI, 0.2f);
		stats += getStatsWithCoef(MainStatsType.DEX, 0.4f);
		setStats(MainStatsType.BUFF, stats);
		stats = getStatsWithCoef(MainStatsType.AGI, 0.5f);
		setStats(MainStatsType.EVA, stats);
		stats = getStatsWithCoef(MainStatsType.DEX, 0.5f);
		setStats(MainStatsType.HIT, stats);
		stats = getStatsWithCoef(MainStatsType.DEX, 0.5f);
		stats += getStatsWithCoef(MainStatsType.LUC, 0.5f);
		setStats(MainStatsType.CRI, stats);
		stats = getStatsWithCoef(MainStatsType.STR, 0.5f);
		stats += getStatsWithCoef(MainStatsType.LUC, 0.5f);
		// For example, STR 20 and LUC 10 give 10 + 5 + 150 = 165.
		stats += 150; //Base Val//
		setStats(MainStatsType.CRD, stats);
	}

	/// <summary>
	/// Advances a living actor by num ticks. Each status buff first rolls tDice(100) against its
	/// matching resistance, and a roll at or below it zeroes the buff with a popup. Otherwise the
	/// buff acts: Stun eats the ticks that would lower waitTime, Paralysis may push waitTime back,
	/// Poison deals damage and Silent cancels a queued skill.
	/// </summary>
	public void elapseWaitTime(int num) {
		if (!IsAlive) {
			return;
		}
		int crntConsum = num;
		int buffConsum = num;
		//Stun//
		for (int i = 0; i < buffList.Count; i++) {
			switch (buffList[i].buffType) {
				case BuffType.Stun:
					if (GameMgr.tDice(100) <= getSubStats(SubStatsType.rStun)) {
						buffList[i].buffVal = 0;
						SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnChar(actorType, partyPos, "<#888>-" + SingletonMonoBehaviour<GameMgr>.Instance.getLang("stun"), PopupType.Upper);
					} else {
						// If stun is shorter than num, only the leftover ticks reach waitTime. For
						// example, num 3 with stun 2 lowers waitTime by 1. Otherwise, num 3 with
						// stun 5 leaves waitTime alone and stun at 2.
						if (crntConsum > buffList[i].buffVal) {
							crntConsum -= buffList[i].buffVal;
						} else {
							buffConsum = crntConsum;
							crntConsum = 0;
						}
						buffList[i].changeBuffVal(-buffConsum);
					}
					break;
				case BuffType.Paralysis:
					if (GameMgr.tDice(100) <= getSubStats(SubStatsType.rParalysis)) {
						buffList[i].buffVal = 0;
						SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnChar(actorType, partyPos, "<#888>-" + SingletonMonoBehaviour<GameMgr>.Instance.getLang("paralyze"), PopupType.Upper);
					} else {
						// Paralysis acts only when this tick would finish the cooldown, and then
						// only on a 50% roll. resetWaitTime still applies its reductions and
						// minimum of 3, and the ticks below are subtracted afterwards.
						if (waitTime - crntConsum <= 0 && UnityEngine.Random.value < 0.5f) {
							resetWaitTime(UnityEngine.Random.Range(5, 8));
							SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnChar(actorType, partyPos, SingletonMonoBehaviour<GameMgr>.Instance.getLang("paralyze")+"!", PopupType.Upper);
						}
						buffList[i].changeBuffVal(-buffConsum);
					}
					break;
				case BuffType.Poison:
					if (GameMgr.tDice(100) <= getSubStats(SubStatsType.rPoison)) {
						buffList[i].buffVal = 0;
						SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnChar(actorType, partyPos, "<#888>-" + SingletonMonoBehaviour<GameMgr>.Instance.getLang("poison"), PopupType.Upper);
					} else {
						int dmg = calcPoisonDmg(buffList[i].buffVal, buffConsum);
						takeDmg(dmg);
						if(SingletonMonoBehaviour<BattleMgr>.Instance.isSkipped) {
							SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnChar(actorType, partyPos, "<sprite=66>", PopupType.Upper);
						} else {
							SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnChar(actorType, partyPos, $"<#2b3>{dmg}", PopupType.Upper);
						}
						buffList[i].changeBuffVal(-buffConsum);
					}
					break;
				case BuffType.Silent:
					if (GameMgr.tDice(100) <= getSubStats(SubStatsType.rSilent)) {
						buffList[i].buffVal = 0;
						SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnChar(actorType, partyPos, "<#888>-" + SingletonMonoBehaviour<GameMgr>.Instance.getLang("silent"), PopupType.Upper);
					} else {
						// Only a queued active skill is cancelled, and its stock is not refunded.
						if (nextSkl > 0) {
							resetNextSkl();
							SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnChar(actorType, partyPos, SingletonMonoBehaviour<GameMgr>.Instance.getLang("cantUseSkl"), PopupType.Upper);
						}
						buffList[i].changeBuffVal(-buffConsum);
					}
					break;
			}
		}
		//Cooldown//
		waitTime -= crntConsum;
		//Update full list//
		if (buffList.Count > 0) {
			// Drops every buff at zero or below, including those zeroed by a successful resist
			// above.
			buffList = buffList.Where(x => x.buffVal > 0).ToList();
		}
	}

	//Battle//
	public ActAttr getNextAct() {
        // Clones the template so that the changes below never touch actList. For an enemy, nextSkl
        // 1 always selects its first active skill.
        ActAttr ans = actList[nextSkl].Clone();
		if (HasNextSkl) {
			ans.isActiveSkl = true;
            //ActiveSkl HitCountChk//
            if (ans.hitCount > 1) {
				// Stores the skill's own hit count in minHitCount before the addHitCount bonuses
				// below are applied.
				ans.minHitCount = ans.hitCount;
			}
			//NextSkl End//
			resetNextSkl();
		} else {
			//normalSkl//
			if(hasPSkl("meleeUp")) {
				ans.basePow += getTotalPsklTierVal("meleeUp0");
			}
		}
		if (actorType == ActorType.Player) {
			// Untyped physical attacks take the weapon's physical type. With no weapon, the attack
			// is Strike with no element.
			if (eqpList[0] != null && eqpList[0].IsSet) {
				//hitType//
				if (ans.statsType == MainStatsType.PATK && ans.phyType == PhyType.None) {
					ans.phyType = eqpList[0].phyType;
				}
				//eqpMastery//
				ans.eqpMasteryPow = getCrntWeaponEqpMastery();
			} else { //DS//
				ans.phyType = PhyType.Strike;
				ans.elmType = ElmType.None;
			}
		}
		//Cooldown//
		resetWaitTime(ans.cooldown);
		// The cooldown is set from the action before it is returned, so waitTime restarts as the
		// actor acts.
		ans.setAtker(this);
		//target//
		ActorType targetActorType = ActorType.Enemy;
		if (actorType == ActorType.Player) {
			if (ans.targetType == TargetType.Foe) {
				targetActorType = ActorType.Enemy;
			} else {
				targetActorType = ActorType.Player;
			}
		} else {
			if (ans.targetType == TargetType.Foe) {
				targetActorType = ActorType.Player;
			} else {
				targetActorType = ActorType.Enemy;
			}
		}
		ans.setTarget(SingletonMonoBehaviour<BattleMgr>.Instance.getTargetInRange(targetActorType, ans.rangeType, partyPos));
		//HitNumUp//
		if (getSubStats(SubStatsType.HitNumUp) > 0) {
			ans.addHitCount(getSubStats(SubStatsType.HitNumUp));
		}
		//eqpHit//
		if (hasBuff(BuffType.eqpHit)) {
			ans.addHitCount(getTotalBuffVal(BuffType.eqpHit));
		}
		//PSkl//
		if (hasPSkl("incAtkNum")) {
			ans.addHitCount(getTotalPsklTierVal("incAtkNum0"));
		}
		// Each "giveBadStatus" passive rolls on its own with a 25% chance. Its sklIndex 0-3 picks
		// Stun, Poison, Paralysis or Silent, and its tier value is the amount.
		List<int> badStatusChanceSkls = findAllPSklIndex("giveBadStatus");
		for (int i = 0; i < badStatusChanceSkls.Count; i++) {
			if (UnityEngine.Random.value <= 0.25f) { //Base 25%//
				switch (pSklList[badStatusChanceSkls[i]].sklIndex) {
					case 0:
						ans.addAddFx(BuffType.Stun, getPSklTierVal(badStatusChanceSkls[i]));
						break;
					case 1:
						ans.addAddFx(BuffType.Poison, getPSklTierVal(badStatusChanceSkls[i]));
						break;
					case 2:
						ans.addAddFx(BuffType.Paralysis, getPSklTierVal(badStatusChanceSkls[i]));
						break;
					case 3:
						ans.addAddFx(BuffType.Silent, getPSklTierVal(badStatusChanceSkls[i]));
						break;
				}
			}
		}
		return ans;
	}

	public ASklAttr getCrntEqpedASkl() {
		return aSklList[crntEqpedASkl];
	}

	public string getCrntASklName() {
		return aSklList[crntEqpedASkl].getASklName();
	}

	//SklPoint//
	public bool addPSkl() {
		// A character holds at most 8 passive skills.
		if (pSklList.Count >= 8) { //Already FULL PSklNum//
			Debug.Log("No more passive skill be added. crnt:" + pSklList.Count);
			return false;
		}
		//List of PSklUID belongs to equal or less than this class rarity//
		Google2u.ClassDataRow cdr = Google2u.ClassData.Instance.GetRow(classID.ToString());
		List<Google2u.PSklDataRow> pSklPool = new List<Google2u.PSklDataRow>();
		for(int i = 0; i < cdr._pSklCat.Count; i++) {
			pSklPool.AddRange(Google2u.PSklData.Instance.Rows.Where(x => x._cat == cdr._pSklCat[i] && x._rarity <= cdr._pSklVal[i]).ToList());
		}
		//Random select PSkl//
		int sklRandom = UnityEngine.Random.Range(0, pSklPool.Count);
		//Random select Tier from Rare-2 to Rare//
		int pSklTierSelectRange = 2;
		// The tier roll is from _pSklVal[0] − 2 to _pSklVal[0], clamped to the row's tier range.
		// For example, _pSklVal[0] 1 rolls −1 to 1, and a roll of −1 becomes 0.
		int tierRandom = UnityEngine.Random.Range(cdr._pSklVal[0]-pSklTierSelectRange, cdr._pSklVal[0]+1);
		if(tierRandom < 0) {
			tierRandom = 0;
		} else if(tierRandom >= pSklPool[sklRandom]._tier.Count) {
			tierRandom = pSklPool[sklRandom]._tier.Count-1;
		}
		//Add PSklAttr//
		PSklAttr psa = new PSklAttr();
		psa.setAttr(pSklPool[sklRandom]._sklTag, pSklPool[sklRandom]._sklIndex, tierRandom, pSklPool[sklRandom]._tier.Count - 1);
		pSklList.Add(psa);
		updatePassiveStats(); //Update PassiveList//
		return true;
	}

	public void addRandomPSkl(int maxRarity, int sklNum) {
		// Draws sklNum distinct rows without replacement, all at tier 0; sklNum must not exceed
		// the pool size.
		List<Google2u.PSklDataRow> pSklPool = Google2u.PSklData.Instance.Rows.Where(x => x._rarity <= maxRarity).ToList();
		List<Google2u.PSklDataRow> addedSkl = new List<Google2u.PSklDataRow>();
		//Add Skl//
		for (int i = 0; i < sklNum; i++) {
			//Random select PSkl//
			int sklRandom = UnityEngine.Random.Range(0, pSklPool.Count);
			addedSkl.Add(pSklPool[sklRandom]);
			pSklPool.RemoveAt(sklRandom);
		}
		//Add PSklAttr//
		for (int i = 0; i < sklNum; i++) {
			int initTier = 0; //Base lv.1//
			PSklAttr psa = new PSklAttr();
			psa.setAttr(addedSkl[i]._sklTag, addedSkl[i]._sklIndex, initTier, addedSkl[i]._tier.Count - 1);
			pSklList.Add(psa);
		}
	}

	/// <summary>
	/// Keeps the listed entries in the given order and skips indexes that are out of range. An
	/// index listed twice keeps that entry twice.
	/// </summary>
	public void inheritPSkl(List<int> indexList) {
		List<PSklAttr> afterList = new List<PSklAttr>();
		for (int i = 0; i < indexList.Count; i++) {
			if(indexList[i] < 0 || pSklList.Count <= indexList[i]) {
				continue;
			}
			afterList.Add(pSklList[indexList[i]]);
		}
		pSklList = afterList;
	}

	//PassiveSkl//
	public bool hasPSkl(string sklTag) {
		// Matches on sklTag; findPSklIndex returns the first match or -1.
		if (pSklList.Count == 0) { return false; }
		return pSklList.Select(x => x.sklTag).Contains(sklTag);
	}

	public int findPSklIndex(string sklTag) {
		return pSklList.FindIndex(x => x.sklTag == sklTag);
	}

	public List<int> findAllPSklIndex(string sklTag) {
		List<int> ansIndex = new List<int>();
		for (int i = 0; i < pSklList.Count; i++) {
			if (pSklList[i].sklTag == sklTag) {
				ansIndex.Add(i);
			}
		}
		return ansIndex;
	}

	/// <summary>
	/// Looks up the skill's row by its UID and returns the value stored at its current tier.
	/// </summary>
	public int getPSklTierVal(int index) {
		Google2u.PSklDataRow pdr = Google2u.PSklData.Instance.GetRow(pSklList[index].sklUID);
		return pdr._tier[pSklList[index].sklTier];
	}

	/// <summary>
	/// Sums the tier values of every owned copy of the UID, using a single data row. For example,
	/// two "decCooldown0" copies with values 1 and 2 give 3.
	/// </summary>
	public int getTotalPsklTierVal(string sklUID) {
		if (pSklList.Count == 0) { return 0; }
		Google2u.PSklDataRow pdr = Google2u.PSklData.Instance.GetRow(sklUID);
		int ans = 0;
		for (int i = 0; i < pSklList.Count; i++) {
			if (pSklList[i].sklUID == sklUID) {
				ans += pdr._tier[pSklList[i].sklTier];
			}
		}
		return ans;
	}

	public int getExtraEqpLv() {
		int stId = getSubEqpTypeIndex();
		if (stId == -1) { return 0; }
		// Builds the UID from the weapon's subType index, for example "eqpMastery" + 2; with no
		// weapon it returns 0.
		return getTotalPsklTierVal("eqpMastery" + stId);
	}

	//chp//
	public int healHP(int num) {
		// HP is clamped to MHP, but the requested amount is returned as given.
		int healVal = num;
		chp += healVal;
		if (chp > getStats(MainStatsType.MHP)) {
			chp = getStats(MainStatsType.MHP);
		}
		return healVal;
	}

	public int healHPByRate(float rate) {
		int mhp = getStats(MainStatsType.MHP);
		// The heal is rounded from a fraction of MHP, so MHP 250 at rate 0.1 heals 25.
		int healVal = Mathf.RoundToInt(mhp * rate);
		chp += healVal;
		if (chp > mhp) {
			chp = mhp;
		}
		return healVal;
	}

	public int takeDmg(int num) {
		int dmgVal = num;
		chp -= dmgVal;
		// Only HP pushed below zero triggers "antiDeath", whose summed chance is capped at 60. On
		// success the actor is left at 1 HP and -1 is returned instead of the damage.
		if (chp < 0) {
			//antiDeath//
			if (hasPSkl("antiDeath")) {
				int adVal = getTotalPsklTierVal("antiDeath0");
				if (adVal > 60) {
					adVal = 60;
				}
				if(GameMgr.tDice(100) <= adVal) {
					chp = 1;
					return -1;
				}
				chp = 0;
			} else {
				chp = 0;
			}
		}
		return dmgVal;
	}

	//Poison/Sleep//
	public int calcPoisonDmg(int poisonVal, int cnsm) {
		// Each consumed tick adds min(poison, 10) percent of MHP and then decrements poison. For
		// example, poison 12 over 3 ticks gives 30%, and poison 3 over 5 ticks gives 3 + 2 + 1 =
		// 6%.
		int rate = 0;
		for(int i = 0; i < cnsm; i++) {
			if(poisonVal > 0) {
				rate += poisonVal > 10 ? 10: poisonVal;
				poisonVal--;
			} else {
				break;
			}
		}
		float ansRate = rate / 100f;
		return Mathf.RoundToInt(getStats(MainStatsType.MHP) * ansRate);
	}

	//Buff//
	public string getBuffStr() {
		// Adds one icon per buff in list order; buff types not listed, such as eqpHit, add
		// nothing.
		string ans = string.Empty;
		if (buffList.Count == 0) { return ans; }
		for (int i = 0; i < buffList.Count; i++) {
			switch (buffList[i].buffType) {
				case BuffType.Stun:
					ans += "<sprite=64>";
					break;
				case BuffType.Paralysis:
					ans += "<sprite=65>";
					break;
				case BuffType.Poison:
					ans += "<sprite=66>";
					break;
				case BuffType.Silent:
					ans += "<sprite=67>";
					break;
				case BuffType.DmgUp:
					ans += "<sprite=96>";
					break;
				case BuffType.GuardUp:
					ans += "<sprite=97>";
					break;
				case BuffType.HitUp:
					ans += "<sprite=98>";
					break;
				case BuffType.EvaUp:
					ans += "<sprite=99>";
					break;
				case BuffType.DmgDown:
					ans += "<sprite=100>";
					break;
				case BuffType.GuardDown:
					ans += "<sprite=101>";
					break;
				case BuffType.HitDown:
					ans += "<sprite=102>";
					break;
				case BuffType.EvaDown:
					ans += "<sprite=103>";
					break;
			}
		}
		return ans;
	}

	public string applyBuff(BuffType bType, int duration, int buffOffset) {
		// The offset is capped at 100; the resistance is then compared against tDice(100 +
		// buffOffset).
		if(buffOffset > 100) { buffOffset = 100; }
		//return msg
        string ans = $"{bType.ToString()}{duration}";
		//BadStatus//
		bool resistFlg = checkPSklResistBuff("antiBadStatus", bType);
		if (resistFlg) {
			string state = string.Empty;
			switch (bType) {
				case BuffType.Stun:
					state = SingletonMonoBehaviour<GameMgr>.Instance.getLang("dodgeStun");
					break;
				case BuffType.Poison:
					state = SingletonMonoBehaviour<GameMgr>.Instance.getLang("dodgePoison");
					break;
				case BuffType.Paralysis:
					state = SingletonMonoBehaviour<GameMgr>.Instance.getLang("dodgeParalyze");
					break;
				case BuffType.Silent:
					state = SingletonMonoBehaviour<GameMgr>.Instance.getLang("dodgeSilent");
					break;
			}
			SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnChar(actorType, partyPos, state, PopupType.Upper);
			return state;
		}
		int resistVal = 0;
		switch (bType) {
			case BuffType.Stun:
				resistVal = getSubStats(SubStatsType.rStun);
				break;
			case BuffType.Poison:
				resistVal = getSubStats(SubStatsType.rPoison);
				break;
			case BuffType.Paralysis:
				resistVal = getSubStats(SubStatsType.rParalysis);
				break;
			case BuffType.Silent:
				resistVal = getSubStats(SubStatsType.rSilent);
				break;
		}
		// Adds the "preventBadStatus" total, which is capped at 100 on its own, to the sub stat
		// resistance.
		resistVal += getPSklResistTotalVal(bType);
		if (GameMgr.tDice(100+buffOffset) <= resistVal) {
			string state = string.Empty;
			switch (bType) {
				case BuffType.Stun:
					state = SingletonMonoBehaviour<GameMgr>.Instance.getLang("guardStun");
					break;
				case BuffType.Poison:
					state = SingletonMonoBehaviour<GameMgr>.Instance.getLang("guardPoison");
					break;
				case BuffType.Paralysis:
					state = SingletonMonoBehaviour<GameMgr>.Instance.getLang("guardParalisys");
					break;
				case BuffType.Silent:
					state = SingletonMonoBehaviour<GameMgr>.Instance.getLang("guardSilent");
					break;
			}
			SingletonMonoBehaviour<ViewMgr>.Instance.showPopupOnChar(actorType, partyPos, state, PopupType.Upper);
			return state;
		}
		BuffAttr ba = new BuffAttr();
		ba.setBuff(bType, duration);
		//existence check//
		int index = buffList.FindIndex(x => x.buffType == bType);
		if (index == -1) { //newly added//
			buffList.Add(ba);
		} else {
			buffList[index].changeBuffVal(duration);
		}
		return ans;
	}

	/// <summary>
	/// Only the first passive with this tag is checked. sklIndex 0-3 blocks one status each, and 4
	/// blocks all four.
	/// </summary>
	public bool checkPSklResistBuff(string psklName, BuffType bType) {
		bool resistFlg = false;
		int bSkillIndex = findPSklIndex(psklName);
		if (bSkillIndex != -1) { //Has PSkl//
			switch (pSklList[bSkillIndex].sklIndex) {
				case 0:
					resistFlg = bType == BuffType.Stun;
					break;
				case 1:
					resistFlg = bType == BuffType.Poison;
					break;
				case 2:
					resistFlg = bType == BuffType.Paralysis;
					break;
				case 3:
					resistFlg = bType == BuffType.Silent;
					break;
				case 4:
					resistFlg = (bType == BuffType.Stun) || (bType == BuffType.Poison) || (bType == BuffType.Paralysis) || (bType == BuffType.Silent);
					break;

			}
		}
		return resistFlg;
	}

	public int getPSklResistTotalVal(BuffType bType) {
		int totalVal = 0;
		//PSkl//preventBadStatus//
		switch (bType) {
			case BuffType.Stun:
				totalVal += getTotalPsklTierVal("preventBadStatus0");
				break;
			case BuffType.Poison:
				totalVal += getTotalPsklTierVal("preventBadStatus1");
				break;
			case BuffType.Paralysis:
				totalVal += getTotalPsklTierVal("preventBadStatus2");
				break;
			case BuffType.Silent:
				totalVal += getTotalPsklTierVal("preventBadStatus3");
				break;
		}
		// The index-4 variant counts for every buff type, including the types not matched above.
		totalVal += getTotalPsklTierVal("preventBadStatus4");
		//High limit//
		if(totalVal > 100) {
			totalVal = 100;
		}
		return totalVal;
	}

	public bool hasBuff(BuffType bType) {
		if (buffList.Count == 0) { return false; }
		return buffList.Select(x => x.buffType).Contains(bType);
	}

	public int getTotalBuffVal(BuffType bType) {
		int ans = 0;
		for (int i = 0; i < buffList.Count; i++) {
			if (buffList[i].buffType == bType) {
				ans += buffList[i].buffVal;
			}
		}
		return ans;
	}

	public int getBuffIndex(BuffType bType) {
		return buffList.FindIndex(x => x.buffType == bType);
	}

	//Cooldown & NextSkl//
	public bool setNextSkl() {
		if (sklStock > 0) {
			nextSkl = 1;
			sklStock--;
		}
		return true;
	}

	/// <summary>
	/// The default cooldown is 8. "decCooldown" subtracts a random 0..total, and LessCD subtracts a
	/// fixed amount, with a minimum of 3. For example, num 8 with a decCooldown total of 2 and
	/// LessCD 4 gives 2-4, and the 2 becomes 3.
	/// </summary>
	public void resetWaitTime(int num = 8) {
		int ofs = 0;
		//PSkl//
		if (hasPSkl("decCooldown")) {
			ofs = getTotalPsklTierVal("decCooldown0");
			ofs = UnityEngine.Random.Range(0, ofs + 1);
		}
		//EqpMod//
		ofs += getSubStats(SubStatsType.LessCD);
		waitTime = num - ofs;
		//Check Low Limit//
		if (waitTime < 3) {
			waitTime = 3;
		}
	}

	public int resetNextSkl() {
		// Returns the queued value before clearing it, so callers can tell whether a skill was
		// cancelled.
		int ans = nextSkl;
		nextSkl = 0;
		return ans;
	}

	public float getHpRate() {
		return (float)chp / getStats(MainStatsType.MHP);
	}

	//Exp//
	public void addExp(int num) {
		// At the level cap no exp is gained; crntExp is only clamped to nextExp.
		if(crntLv >= SingletonMonoBehaviour<PlayerMgr>.Instance.maxCharLv) {
			if(crntExp > nextExp) {
				crntExp = nextExp;
			}
			return;
		}
		crntExp += num;
		checkLvUp();
		//recalc//
		calcBattleStats();
	}

	void checkLvUp() { //Recursive only in local function//
		//EndChk//
		if (crntLv >= SingletonMonoBehaviour<PlayerMgr>.Instance.maxCharLv) {
			crntExp = 0;
			return;
		}
		if (crntExp >= nextExp) {
			crntLv++;
			sklPoint++;
			//Max classLv//
			if (classLv[(int)classID] < crntLv) {
				classLv[(int)classID] = crntLv;
			}
			crntExp -= nextExp;
			nextExp = calcNextExp(crntLv);
			checkLvUp();
		}
	}

	/// <summary>
	/// Truncates 200 × the sum of dlStats[0..6], then multiplies by lv. With every growth value at
	/// 1.0 that gives 1400 per level, so Lv3 needs 4200.
	/// </summary>
	int calcNextExp(int lv) {
		float sumGrw = 0f;
		for (int i = 0; i <= 6; i++) {
			sumGrw += (dlStats[i] * 200f);
		}
		return lv * (int)sumGrw;
	}

	public int getManaToLvUp(int addLv) {
		// The mana cost is the exp needed for addLv levels divided by 5 with integer division. For
		// example, 100 remaining plus the next level's 4200 gives 860.
		int ans = nextExp - crntExp;
		if (addLv > 1) {
			for (int i = crntLv + 1; i < crntLv + addLv; i++) {
				ans += calcNextExp(i);
			}
		}
		ans = ans / 5;
		return ans;
	}

	public int getExpToLvUp(int addLv) {
		// Returns the remaining exp for this level plus calcNextExp for each further level; an
		// addLv of 1 or less gives the remainder only.
		int ans = nextExp - crntExp;
		if (addLv > 1) {
			for (int i = crntLv + 1; i < crntLv + addLv; i++) {
				ans += calcNextExp(i);
			}
		}
		return ans;
	}

	public string getCrntLvStr() {
		string ans = crntLv.ToString();
		if (IsMaxLv) {
			ans = "<#f40>" + ans;
		}
		return ans;
	}

	public string getExpStr() {
		string ans = crntExp + "/" + nextExp;
		if (IsMaxLv) {
			// At the level cap, a placeholder replaces the exp counter.
			ans = "<#888>---";
		}
		return ans;
	}

	//EqpExp//
	public void incCrntEqpExp(int num = 1) {
		// Grants mastery exp only for the subType of the weapon in slot 0.
		if (eqpList[0] != null && eqpList[0].IsSet) {
			addEqpExp(eqpList[0].subType, num);
		}
	}

	public void addEqpExp(SubEqpType seType, int num) {
		SubStatsType sst = tSubEqpTypeToSubStatsType(seType);
		subStats[(int)sst] += num;
		// Mastery exp is capped at PlayerMgr's maxEqpExp.
		if (SingletonMonoBehaviour<PlayerMgr>.Instance.maxEqpExp < subStats[(int)sst]) {
			subStats[(int)sst] = SingletonMonoBehaviour<PlayerMgr>.Instance.maxEqpExp;
		}
	}

	public SubEqpType getBestEqp() {
		// Scans mastery indexes 0-7, and ties keep the earlier index. If all entries are zero, it
		// returns the type at index 0.
		int maxVal = 0;
		int bestIndex = 0;
		for (int i = 0; i <= 7; i++) {
			if (subStats[i] > maxVal) {
				bestIndex = i;
				maxVal = subStats[i];
			}
		}
		return tIndexToSubEqpType(bestIndex);
	}

	public void setEqpLockFlg(int index, bool isLocked) {
		eqpLock[index] = isLocked;
	}

	public void switchEqpLockFlg(int index) {
		eqpLock[index] = !eqpLock[index];
	}

	public int getCrntWeaponEqpMastery() {
		if (eqpList[0] != null && eqpList[0].IsSet) {
			return getEqpMastery(eqpList[0].subType);
		} else {
			return 0;
		}
	}

	public int getEqpMastery(SubEqpType seType) {
		SubStatsType sst = tSubEqpTypeToSubStatsType(seType);
		// Integer division turns exp into a level, so 1234 becomes 12.
		return subStats[(int)sst] / 100;
	}

	public string getEqpStr() {
		string ans = string.Empty;
		// Each slot produces one line, and empty slots produce blank lines so that the six rows
		// stay aligned.
		for (int i = 0; i < eqpList.Length; i++) {
			if (eqpList[i] != null) {
				ans += $"{eqpList[i].getEqpIconStr()}\n";
			} else {
				ans += "\n";
			}
		}
		return ans;
	}

	public bool checkEqpRequirement(EqpAttr ea) {
		bool ans = true;
		for (int i = 0; i < ea.eqpReq.Count; i++) {
			// Every reqVal is compared with the mastery of the item's own subType. An item with no
			// requirements passes.
			ans &= getEqpMastery(ea.subType) >= ea.reqVal[i];
		}
		return ans;
	}

	//SklPoint//
	public bool cnsmSklPoint(int num) {
		if (sklPoint < num) {
			return false;
		}
		sklPoint -= num;
		return true;
	}

	public bool checkSklPoint(int num) {
		if (sklPoint < num) {
			return false;
		}
		return true;
	}

	SubStatsType tSubEqpTypeToSubStatsType(SubEqpType seType) {
		// Any SubEqpType not listed maps to SwrLv.
		SubStatsType sst = SubStatsType.SwrLv;
		switch (seType) {
			case SubEqpType.Sword:
				sst = SubStatsType.SwrLv;
				break;
			case SubEqpType.Axe:
				sst = SubStatsType.AxeLv;
				break;
			case SubEqpType.Spear:
				sst = SubStatsType.SprLv;
				break;
			case SubEqpType.Hammer:
				sst = SubStatsType.HmrLv;
				break;
			case SubEqpType.Bow:
				sst = SubStatsType.BowLv;
				break;
			case SubEqpType.Twinblades:
				sst = SubStatsType.TwbLv;
				break;
			case SubEqpType.Staff:
				sst = SubStatsType.StfLv;
				break;
			case SubEqpType.Book:
				sst = SubStatsType.BokLv;
				break;
		}
		return sst;
	}

	SubEqpType tIndexToSubEqpType(int index) {
		return GameMgr.tIntToEnum<SubEqpType>(index);
	}

    //Clone//
    public CharAttr Clone() {
        // MemberwiseClone copies references. The block below gives the clone its own equipment,
        // passive list and stat arrays, and the clone's buffList starts empty. aSklList, actList,
        // classLv, pSklIndex and eqpLock stay shared with the source.
        CharAttr ca = (CharAttr)this.MemberwiseClone();
		//Create New List//
		ca.eqpList = new EqpAttr[6];
		ca.pSklList = new List<PSklAttr>();
		ca.buffList = new List<BuffAttr>();
		ca.mainStats = new int[Enum.GetNames(typeof(MainStatsType)).Length];
		ca.dlStats = new float[Enum.GetNames(typeof(MainStatsType)).Length];
		ca.eqpStats = new int[Enum.GetNames(typeof(MainStatsType)).Length];
		ca.passiveStats = new int[Enum.GetNames(typeof(MainStatsType)).Length];
		ca.subStats = new int[Enum.GetNames(typeof(SubStatsType)).Length];
		ca.eqpSubStats = new int[Enum.GetNames(typeof(SubStatsType)).Length];
		ca.passiveSubStats = new int[Enum.GetNames(typeof(SubStatsType)).Length];
		//Copy Values//
		for (int i = 0; i < eqpList.Length; i++) {
			if(eqpList[i] != null) {
				// Each equipped item is cloned too, so the source's owner links are untouched.
				ca.eqpList[i] = eqpList[i].Clone();
			} else {
				ca.eqpList[i] = null;
			}
		}
		for (int i = 0; i < pSklList.Count; i++) {
			ca.pSklList.Add(pSklList[i].Clone());
		}
		for (int i = 0; i < Enum.GetNames(typeof(MainStatsType)).Length; i++) {
			ca.mainStats[i] = mainStats[i];
			ca.dlStats[i] = dlStats[i];
			ca.eqpStats[i] = eqpStats[i];
			ca.passiveStats[i] = passiveStats[i];
		}
		for (int i = 0; i < Enum.GetNames(typeof(SubStatsType)).Length; i++) {
			ca.subStats[i] = subStats[i];
			ca.eqpSubStats[i] = eqpSubStats[i];
			ca.passiveSubStats[i] = passiveSubStats[i];
		}
        return ca;
    }
}
