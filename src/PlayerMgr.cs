using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Google2u;
using UniRx;

/// <summary>
/// The player's roster, party, hire candidates, inventory and purses. The save writes partyList and
/// each character's equipment as copies; OnLoad links them back to the objects in charList and
/// eqpList, so that a party member or an equipped item is one object wherever it is listed.
/// </summary>
public class PlayerMgr : SingletonMonoBehaviour<PlayerMgr>
{
    public List<CharAttr> charList = new List<CharAttr>();
    public List<EqpAttr> eqpList = new List<EqpAttr>();
    public List<CharAttr> partyList = new List<CharAttr>();
    public List<CharAttr> hireList = new List<CharAttr>();

    public int moneyNum = 5000;
    public int manaNum;
    public int shardNum = 10;
    /// <summary>[0] free stones, [1] paid stones. Payments take the free ones first.</summary>
    public int[] stoneNum = new int[2];
    [EnumLabel(typeof(MatType))]
    public int[] matNum = new int[Enum.GetNames(typeof(MatType)).Length];

    public int maxInvCap = 100;
    public int maxCharLv = 50;
    public int maxEqpExp = 5000;
    public int craftLv;
    public int maxCharNum = 30;

    /// <summary>
    /// Cooldowns in seconds by IdleType. Each must stay within SaveMgr.maxIdleTime of the same
    /// index, since tGetIdleTime never returns more, or that reward would never become free.
    /// </summary>
    public static int[] rewardCount = new int[] { 60 * 60 * 4, 60 * 60 * 8, 60 * 60 * 4, 60 * 60 * 2, 60 * 5 };
    public static int videoAdStoneNum = 1;
    public static int videoAdShardNum = 10;

    static int partyNum = 6;
    static int hireCharNum = 4;
    static int hirePSklRarity = 1;
    static int hirePSklMax = 2;

    [HideInInspector] public CharAttr mCrntChar;
    [HideInInspector] public EqpPart mCrntEqpPart = EqpPart.None;
    /// <summary>Party position (0-2 front, 3-5 rear) that the next setCharToParty fills.</summary>
    [HideInInspector] public int mCrntPos;

    public bool InvIsFull { get { return eqpList.Count >= maxInvCap; } }
    public bool CanHire { get { return charList.Count < maxCharNum; } }
    /// <summary>
    /// "sevenDismiss": someone can leave only while the roster has seven or more, one more than a
    /// full party.
    /// </summary>
    public bool CanDismiss { get { return charList.Count > partyNum; } }
    /// <summary>Craft level unlocks mana conversion at 1, forging at 3 and enchanting at 5.</summary>
    public bool CanConvertMana { get { return craftLv >= 1; } }
    public bool CanForge { get { return craftLv >= 3; } }
    public bool CanEnchant { get { return craftLv >= 5; } }
    public bool HasRebirthChar { get { return charList.Any(x => canRebirth(x)); } }

    public class RebirthData
    {
        public ClassID classID;
        public bool canRebirth;
        public string reqStr;
    }

    private void Start()
    {
        AdMgr.Instance.OnVideoRewarded.Subscribe(_ =>
        {
            getVideoAdReward();
        });
    }

    /// <summary>
    /// The video ad pays stones and shards and restarts its cooldown, idle clock 4.
    /// </summary>
    void getVideoAdReward()
    {
        addFreeStone(videoAdStoneNum);
        addShard(videoAdShardNum);
        SaveMgr.Instance.tSaveIdleStartTime((int)IdleType.VideoAd);
        ViewMgr.Instance.showAlartMsg(string.Format("+<sprite=17>{0} <sprite=18>{1}", videoAdStoneNum, videoAdShardNum));
        SaveMgr.Instance.safeSave();
    }

    /// <summary>
    /// Runs once the save is loaded. Party members are relinked by charUID and equipped items by
    /// their owner and part; an item whose owner is gone loses its owner. Skill rows and stats are
    /// not saved, so they are rebuilt. A new game gets its first hire candidates here.
    /// </summary>
    public void OnLoad()
    {
        List<CharAttr> savedParty = new List<CharAttr>(partyList);
        partyList.Clear();
        for (int i = 0; i < savedParty.Count; i++)
        {
            CharAttr ca = referCharByUID(savedParty[i].charUID);
            if (ca != null && !partyList.Contains(ca))
            {
                partyList.Add(ca);
            }
        }

        for (int i = 0; i < charList.Count; i++)
        {
            charList[i].eqpList = new EqpAttr[6];
        }
        for (int i = 0; i < eqpList.Count; i++)
        {
            if (!eqpList[i].HasOwner)
            {
                continue;
            }
            CharAttr ca = referCharByUID(eqpList[i].crntOwner);
            if (ca != null && eqpList[i].IsSet)
            {
                ca.eqpList[(int)eqpList[i].eqpPart] = eqpList[i];
            }
            else
            {
                eqpList[i].removeOwner();
            }
        }

        foreach (CharAttr ca in charList.Concat(hireList))
        {
            // updateASklStats sorts the skills, so the equipped one is found again by its ID.
            string eqpedID = ca.getCrntEqpedASkl().aSklID;
            ca.updateASklStats();
            ca.crntEqpedASkl = ca.aSklList.FindIndex(x => x.aSklID == eqpedID);
            ca.updateEqpStats();
            ca.updatePassiveStats();
            ca.calcBattleStats();
        }

        if (hireList.Count == 0)
        {
            reloadHireChar();
        }

        ViewMgr.Instance.updateFormation();
        ViewMgr.Instance.updateInvStats();
    }

    //Purses=============================================================
    public void addMoney(int n)
    {
        moneyNum = Mathf.Min(GameMgr.tSumInt(moneyNum, n), GameMgr.maxMoneyNum);
    }

    public void addMana(int n)
    {
        manaNum = Mathf.Min(GameMgr.tSumInt(manaNum, n), GameMgr.maxMoneyNum);
    }

    public void addShard(int n)
    {
        shardNum = Mathf.Min(GameMgr.tSumInt(shardNum, n), GameMgr.maxMoneyNum);
    }

    public void addFreeStone(int n)
    {
        stoneNum[0] = Mathf.Min(GameMgr.tSumInt(stoneNum[0], n), GameMgr.maxStoneNum);
    }

    public void addPaidStone(int n)
    {
        stoneNum[1] = Mathf.Min(GameMgr.tSumInt(stoneNum[1], n), GameMgr.maxStoneNum);
    }

    public void addMat(int matIndex, int num)
    {
        matNum[matIndex] = GameMgr.tSumInt(matNum[matIndex], num);
    }

    /// <summary>
    /// Whether free and paid stones together cover num. When they don't and showMsg is set, the
    /// panel leading to the shop opens.
    /// </summary>
    public bool checkStone(int num, bool showMsg)
    {
        bool ans = (long)stoneNum[0] + stoneNum[1] >= num;
        if (!ans && showMsg)
        {
            IAPMgr.Instance.showLeadingPnl();
        }
        return ans;
    }

    public bool cnsmStone(int num, bool showMsg)
    {
        if (!checkStone(num, showMsg))
        {
            return false;
        }
        int free = Mathf.Min(num, stoneNum[0]);
        stoneNum[0] -= free;
        stoneNum[1] -= num - free;
        return true;
    }

    public bool cnsmMoney(int num, bool showMsg)
    {
        if (moneyNum < num)
        {
            if (showMsg)
            {
                ViewMgr.Instance.showAlartMsg("Not enough money.");
            }
            return false;
        }
        moneyNum -= num;
        return true;
    }

    public bool cnsmMana(int num, bool showMsg = true)
    {
        if (manaNum < num)
        {
            if (showMsg)
            {
                ViewMgr.Instance.showAlartMsg("Not enough mana.");
            }
            return false;
        }
        manaNum -= num;
        return true;
    }

    //Labo===============================================================
    // Each upgrade costs more than the one before. The caps match LaboMenuPnlCtrl.updateLaboPnl.
    public int getInvCapCost()
    {
        return 5000 * ((maxInvCap - 100) / 10 + 1);
    }

    public void addInvCap()
    {
        maxInvCap = Mathf.Min(maxInvCap + 10, 300);
    }

    public int getCraftLvCost()
    {
        return 10000 * (craftLv + 1) * (craftLv + 1);
    }

    public void addCraftLv()
    {
        craftLv = Mathf.Min(craftLv + 1, 9);
    }

    /// <summary>Paid in mana.</summary>
    public int getMaxCharLvCost()
    {
        return 10000 * ((maxCharLv - 50) / 5 + 1);
    }

    public void addMaxCharLv()
    {
        maxCharLv = Mathf.Min(maxCharLv + 5, 200);
    }

    public int getMaxEqpExpCost()
    {
        return 10000 * ((maxEqpExp - 5000) / 1000 + 1);
    }

    public void addMaxEqpExp()
    {
        maxEqpExp = Mathf.Min(maxEqpExp + 1000, 90000);
    }

    //Exp================================================================
    public void addExpToParty(int exp)
    {
        for (int i = 0; i < partyList.Count; i++)
        {
            partyList[i].addExp(exp);
        }
    }

    public void addEqpExpToParty(int exp)
    {
        for (int i = 0; i < partyList.Count; i++)
        {
            partyList[i].incCrntEqpExp(exp);
        }
    }

    public void addExpToCrntChar(int exp)
    {
        mCrntChar.addExp(exp);
    }

    //Roster=============================================================
    public int getCharCount()
    {
        return charList.Count;
    }

    public CharAttr referCharByIndex(int index)
    {
        return charList[index];
    }

    public CharAttr referCharByUID(string uid)
    {
        return charList.Find(x => x.charUID == uid);
    }

    public List<CharAttr> referCharList(int page, int count)
    {
        return tGetPage(charList, page, count);
    }

    public List<CharAttr> referCharListCanRebirth(int page, int count)
    {
        return tGetPage(charList.Where(x => canRebirth(x)).ToList(), page, count);
    }

    //Party==============================================================
    /// <summary>
    /// The members themselves, in the same order as clonePartyList.
    /// </summary>
    public List<CharAttr> referPartyList()
    {
        return new List<CharAttr>(partyList);
    }

    /// <summary>
    /// Copies for a battle or a result panel, so that their changes stay out of the roster.
    /// </summary>
    public List<CharAttr> clonePartyList()
    {
        return partyList.Select(x => x.Clone()).ToList();
    }

    /// <summary>
    /// Puts ca at mCrntPos. Whoever held that position moves to ca's old position, or leaves the
    /// party if ca was not in it. Choosing the member already at mCrntPos takes them out of the
    /// party, which is the only way the formation screens offer to empty a position.
    /// </summary>
    public void setCharToParty(CharAttr ca)
    {
        CharAttr crntMember = partyList.Find(x => x.partyPos == mCrntPos);
        if (crntMember == ca)
        {
            ca.setPartyPos(-1);
            partyList.Remove(ca);
            return;
        }
        if (crntMember != null)
        {
            if (partyList.Contains(ca))
            {
                crntMember.setPartyPos(ca.partyPos);
            }
            else
            {
                crntMember.setPartyPos(-1);
                partyList.Remove(crntMember);
            }
        }
        if (!partyList.Contains(ca))
        {
            partyList.Add(ca);
        }
        ca.setPartyPos(mCrntPos);
        partyList.Sort((a, b) => a.partyPos.CompareTo(b.partyPos));
    }

    //Hire===============================================================
    /// <summary>
    /// A level 1 character of a random CharNameDB entry, in that entry's novice class. It is not
    /// added to charList.
    /// </summary>
    public CharAttr createNewChar()
    {
        CharAttr ca = new CharAttr();
        ca.setAttr(UnityEngine.Random.Range(0, CharNameDB.Instance.Rows.Count));
        return ca;
    }

    public List<CharAttr> referHireCharList()
    {
        return hireList;
    }

    /// <summary>The money is paid by the caller, which then calls reloadHireChar.</summary>
    public void hireChar(int index)
    {
        charList.Add(hireList[index]);
        hireList.RemoveAt(index);
    }

    /// <summary>
    /// New candidates, each with one or two random tier 1 passive skills.
    /// </summary>
    public void reloadHireChar()
    {
        hireList.Clear();
        for (int i = 0; i < hireCharNum; i++)
        {
            CharAttr ca = createNewChar();
            ca.addRandomPSkl(hirePSklRarity, UnityEngine.Random.Range(1, hirePSklMax + 1));
            ca.updatePassiveStats();
            ca.calcBattleStats();
            ca.chp = ca.getStats(MainStatsType.MHP);
            hireList.Add(ca);
        }
    }

    /// <summary>
    /// 1000 x (members + 1)^2: the starting 5000 hires two.
    /// </summary>
    public int getCharHireCost()
    {
        return 1000 * (charList.Count + 1) * (charList.Count + 1);
    }

    public int getReloadCost()
    {
        return getCharHireCost() / 10;
    }

    //Rebirth============================================================
    public List<RebirthData> getRebirthList()
    {
        return getRebirthList(mCrntChar);
    }

    /// <summary>
    /// One entry per class ca could be reborn into. A class needs each _reqClass[i] to have reached
    /// class level _reqLv[i], and the balance within _reqBalance [min, max] when given. Novice
    /// classes have no requirements: characters start in them and are not reborn into them. The
    /// current class is left out. ClassData rows follow ClassID order.
    /// </summary>
    List<RebirthData> getRebirthList(CharAttr ca)
    {
        List<RebirthData> ans = new List<RebirthData>();
        int lang = GameMgr.Instance.getLangIndex();
        for (int i = 0; i < ClassData.Instance.Rows.Count; i++)
        {
            ClassDataRow cdr = ClassData.Instance.Rows[i];
            ClassID cid = GameMgr.tIntToEnum<ClassID>(i);
            if (cdr._reqClass.Count == 0 || cid == ca.classID)
            {
                continue;
            }
            RebirthData rd = new RebirthData();
            rd.classID = cid;
            rd.canRebirth = true;
            List<string> reqs = new List<string>();
            for (int j = 0; j < cdr._reqClass.Count; j++)
            {
                ClassID reqID = GameMgr.tStrToEnum<ClassID>(cdr._reqClass[j]);
                bool isMet = ca.classLv[(int)reqID] >= cdr._reqLv[j];
                rd.canRebirth &= isMet;
                reqs.Add(tMarkUnmet(string.Format("{0} Lv{1}", ClassData.Instance.GetRow(reqID.ToString())._name[lang], cdr._reqLv[j]), isMet));
            }
            if (cdr._reqBalance.Count >= 2)
            {
                bool isMet = cdr._reqBalance[0] <= ca.balance && ca.balance <= cdr._reqBalance[1];
                rd.canRebirth &= isMet;
                reqs.Add(tMarkUnmet(string.Format("{0} {1}~{2}", tGetStatsStr("Balance"), getBalanceStr(cdr._reqBalance[0]), getBalanceStr(cdr._reqBalance[1])), isMet));
            }
            rd.reqStr = string.Join("\n", reqs);
            ans.Add(rd);
        }
        return ans;
    }

    public bool canRebirth(CharAttr ca)
    {
        return getRebirthList(ca).Any(x => x.canRebirth);
    }

    static string tMarkUnmet(string str, bool isMet)
    {
        return isMet ? str : "<#f40>" + str + "</color>";
    }

    /// <summary>Balance runs 0 to 10, 5 at the start.</summary>
    public string getBalanceStr(int balance)
    {
        return balance.ToString();
    }

    //Skills=============================================================
    public List<ASklAttr> referCrntCharASklList(int page, int count)
    {
        return tGetPage(mCrntChar.aSklList, page, count);
    }

    /// <summary>Nothing changes when asa is not one of mCrntChar's skills, e.g. null.</summary>
    public void changeCrntCharASklTo(ASklAttr asa)
    {
        int index = mCrntChar.aSklList.IndexOf(asa);
        if (index >= 0)
        {
            mCrntChar.crntEqpedASkl = index;
        }
    }

    public bool addPSklToChar()
    {
        bool ans = mCrntChar.addPSkl();
        mCrntChar.calcBattleStats();
        return ans;
    }

    public void removePSklFromChar(int index)
    {
        mCrntChar.pSklList.RemoveAt(index);
        mCrntChar.updatePassiveStats();
        mCrntChar.calcBattleStats();
    }

    public ActAttr getActAttrByID(string aSklID)
    {
        ActAttr aa = new ActAttr();
        aa.setAttr(SklData.Instance.GetRow(aSklID));
        return aa;
    }

    //Equipment==========================================================
    public void setEqpToCrntChar(EqpAttr ea)
    {
        mCrntChar.setEqp(ea.eqpPart, ea);
    }

    /// <summary>
    /// Fills each unlocked slot of mCrntChar with the strongest identified item of that part that
    /// is free or already its own and meets the requirements. For the main hand, a weapon of the
    /// type the character has mastered most wins when there is one.
    /// </summary>
    public void setBestEqpToCrntChar()
    {
        CharAttr ca = mCrntChar;
        for (int i = 0; i < ca.eqpList.Length; i++)
        {
            if (ca.eqpLock[i])
            {
                continue;
            }
            EqpPart part = GameMgr.tIntToEnum<EqpPart>(i);
            List<EqpAttr> cands = eqpList.Where(x => x.eqpPart == part && !x.isUnknown
                && (!x.HasOwner || x.crntOwner == ca.charUID) && ca.checkEqpRequirement(x)).ToList();
            SubEqpType bestType = ca.getBestEqp();
            if (part == EqpPart.Main && cands.Any(x => x.subType == bestType))
            {
                cands = cands.Where(x => x.subType == bestType).ToList();
            }
            EqpAttr best = cands.OrderByDescending(x => tGetEqpScore(x)).FirstOrDefault();
            if (best != null && best != ca.eqpList[i])
            {
                ca.setEqp(part, best);
            }
        }
    }

    static int tGetEqpScore(EqpAttr ea)
    {
        int ans = ea.fixedModVal.Sum() + ea.modVal.Sum();
        for (int i = 0; i < ea.statsList.Count; i++)
        {
            ans += ea.getBaseStats(i);
        }
        return ans;
    }

    //Inventory==========================================================
    public void addEqpToInv(EqpAttr ea)
    {
        eqpList.Add(ea);
    }

    /// <summary>Owned items with the same eqpID as ea.</summary>
    public int countEqp(EqpAttr ea)
    {
        return eqpList.Count(x => x.eqpID == ea.eqpID);
    }

    /// <summary>Item count by SubEqpType.</summary>
    public int[] getInvStats()
    {
        int[] ans = new int[Enum.GetNames(typeof(SubEqpType)).Length];
        for (int i = 0; i < eqpList.Count; i++)
        {
            ans[(int)eqpList[i].subType]++;
        }
        return ans;
    }

    /// <summary>Identified item count by rarity; an unidentified item's rarity is not shown.</summary>
    public int[] getRarityTotal()
    {
        int[] ans = new int[GameMgr.rarityStr.Length];
        for (int i = 0; i < eqpList.Count; i++)
        {
            if (!eqpList[i].isUnknown)
            {
                ans[eqpList[i].Rarity]++;
            }
        }
        return ans;
    }

    List<EqpAttr> tFilterEqp(EqpPart part, bool unknownOnly)
    {
        return eqpList.Where(x => (part == EqpPart.None || x.eqpPart == part) && (!unknownOnly || x.isUnknown)).ToList();
    }

    /// <summary>At least 1, so an empty list shows "1 / 1".</summary>
    public int getEqpListMaxPage(EqpPart part, int count, bool unknownOnly)
    {
        int num = tFilterEqp(part, unknownOnly).Count;
        return num == 0 ? 1 : (num - 1) / count + 1;
    }

    /// <summary>A page of the items of that part (None = all), only unidentified ones if asked.</summary>
    public List<EqpAttr> referEqpList(int page, int count, EqpPart part, bool unknownOnly)
    {
        return tGetPage(tFilterEqp(part, unknownOnly), page, count);
    }

    /// <summary>
    /// Bulk sell candidates of that type and rarity. Favourite, equipped and unidentified items are
    /// left alone.
    /// </summary>
    public List<EqpAttr> referEqpList(SubEqpType sub, int rarity)
    {
        return eqpList.Where(x => x.subType == sub && x.Rarity == rarity && !x.isLocked && !x.HasOwner && !x.isUnknown).ToList();
    }

    public int getTotalPrice(List<EqpAttr> eas)
    {
        return eas.Sum(x => x.getPrice());
    }

    public int getTotalMana(List<EqpAttr> eas)
    {
        return eas.Sum(x => x.getMana());
    }

    public void sellEqp(EqpAttr ea, bool showMsg)
    {
        sellEqp(new List<EqpAttr>() { ea }, showMsg);
    }

    public void sellEqp(List<EqpAttr> eas, bool showMsg)
    {
        int price = getTotalPrice(eas);
        for (int i = 0; i < eas.Count; i++)
        {
            eqpList.Remove(eas[i]);
        }
        addMoney(price);
        if (showMsg)
        {
            ViewMgr.Instance.showAlartMsg("+<sprite=16>" + price.ToString("N0"));
        }
    }

    public bool convertMana(EqpAttr ea, bool showMsg)
    {
        return convertMana(new List<EqpAttr>() { ea }, showMsg);
    }

    /// <summary>Refused below craft level 1, see CanConvertMana.</summary>
    public bool convertMana(List<EqpAttr> eas, bool showMsg)
    {
        if (!CanConvertMana)
        {
            if (showMsg)
            {
                ViewMgr.Instance.showAlartMsg(string.Format(GameMgr.Instance.getLang("needCraftLv_int"), 1));
            }
            return false;
        }
        int mana = getTotalMana(eas);
        for (int i = 0; i < eas.Count; i++)
        {
            eqpList.Remove(eas[i]);
        }
        addMana(mana);
        if (showMsg)
        {
            ViewMgr.Instance.showAlartMsg("+<sprite=20>" + mana.ToString("N0"));
        }
        return true;
    }

    //Text===============================================================
    /// <summary>
    /// The StatsStr label for a stat, mod, requirement or skill key in the current language, or the
    /// key itself when the table has no such row.
    /// </summary>
    public string tGetStatsStr(string key)
    {
        var row = StatsStr.Instance.GetRow(key);
        return row != null ? row._name[GameMgr.Instance.getLangIndex()] : key;
    }

    /// <summary>Sprites 56-58 are Slash, Strike and Thrust.</summary>
    public string tGetPhyTypeIconStr(PhyType p)
    {
        return p == PhyType.None ? string.Empty : string.Format("<sprite={0}>", (int)p + 55);
    }

    /// <summary>Sprites 59-61 are Fire, Water and Volt.</summary>
    public string tGetElmTypeIconStr(ElmType e)
    {
        return e == ElmType.None ? string.Empty : string.Format("<sprite={0}>", (int)e + 58);
    }

    /// <summary>
    /// The same sprites as CharAttr.getBuffStr; other buffs have none. ActAttr puts the result in a
    /// format string, so it holds no braces.
    /// </summary>
    public string tGetBuffIconStr(BuffType b)
    {
        switch (b)
        {
            case BuffType.Stun: return "<sprite=64>";
            case BuffType.Paralysis: return "<sprite=65>";
            case BuffType.Poison: return "<sprite=66>";
            case BuffType.Silent: return "<sprite=67>";
        }
        if (b >= BuffType.DmgUp && b <= BuffType.EvaDown)
        {
            return "<sprite=" + ((int)b + 91) + ">";
        }
        return string.Empty;
    }

    static List<T> tGetPage<T>(List<T> list, int page, int count)
    {
        return list.Skip(page * count).Take(count).ToList();
    }
}
