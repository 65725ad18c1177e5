/*
 * Holds one piece of equipment: static data copied from an EqpDataRow by setAttr, per-item state
 * such as forge level, owner, lock and identification, and random and fixed stat mods stored as
 * parallel type/value lists. The getters turn this state into TextMeshPro rich-text strings for
 * tooltips and recipes, reading language strings and player stock from GameMgr and PlayerMgr.
 * Price, mana and costs are derived from basePrice, levels and mod counts. Rolling mods runs
 * setRarity or doEnchant, then optionally setUnique, and both read modLv. Clone gives a copy whose
 * lists are independent.
 */
using DG.Tweening;
using Google2u;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class EqpAttr
{
    #region Members
    // Common parameters
    /// <summary> Name of equipment </summary>
    public string eqpName;
    /// <summary>Sprite index of the equipment</summary>
    public int sprID;
    /// <summary> Main weapon type (e.g. sword) </summary>
    public MainEqpType mainType;
    /// <summary> Sub weapon type (e.g. short sword) </summary>
    public SubEqpType subType;
    /// <summary>first requirement(only weapon)</summary>
    public HandType handType;
    /// <summary>slash, strike, thrust (only wep) </summary>
    public PhyType phyType;
    /// <summary> fire, water, volt. (if 'none' then neutral.) </summary>
    public ElmType elmType;

    /// <summary>
    /// Parallel with reqVal: entry i of each describes one requirement, so both lists must stay the
    /// same length; setAttr and Clone keep them in step.
    /// </summary>
    public List<EqpRequirement> eqpReq = new List<EqpRequirement>();
    public List<int> reqVal = new List<int>();
    /// <summary>
    /// Parallel with statsVal; index 0 is treated as the main stat by getBaseStats and
    /// tGetMainStatsType.
    /// </summary>
    public List<MainStatsType> statsList = new List<MainStatsType>();
    /// <summary>
    /// Private and without SerializeField, so Unity's serializer does not store it; its values come
    /// only from setAttr and Clone.
    /// </summary>
    private List<int> statsVal = new List<int>();
    /// <summary>
    /// Starts as None, which keeps IsSet false until setAttr reads a part from the data row.
    /// </summary>
    public EqpPart eqpPart = EqpPart.None;

    /// <summary>
    /// Material ids, used as indexes into PlayerMgr.matNum, paired by index with the quantities in
    /// craftMatQty.
    /// </summary>
    public List<int> craftMatList = new List<int>();
    public List<int> craftMatQty = new List<int>();

    /// <summary>
    /// setRarity and doEnchant keep the fixed mods because they rebuild only modList and modVal.
    /// setUnique replaces them, and so does setAttr when the data row lists mods.
    /// </summary>
    public List<ModType> fixedModList = new List<ModType>();
    public List<int> fixedModVal = new List<int>();

    /// <summary> The selling cost of this equipment on the market. </summary>
    public int basePrice;
    /// <summary>The phylas required to craft this equipment.</summary>
    public int craftCost;
    /// <summary> mod level </summary>
    public int modLv;
    /// <summary>Max number of equipment(s) in the inventory.
    /// (-1 = no limit)</summary>
    public int invLimit = -1;
    /// <summary> quality. (mod exp level)</summary>
    public float quality = 0;

    /// <summary> current forge level. </summary>
    public int cLv;
    /// <summary>Is it Locked or not.</summary>
    public bool isLocked = false;
    /// <summary>Is it identified</summary>
    public bool isUnknown;
    /// <summary>
    /// Flat amount returned by getIdentifyCost; nothing in this class changes it.
    /// </summary>
    public int identifyCost = 10000;
    /// <summary> id of this equipment. </summary>
    public string eqpID = string.Empty;
    /// <summary> current owner id. </summary>
    public string crntOwner = string.Empty;


    /// <summary>stat mod list</summary>
    public List<ModType> modList = new List<ModType>();
    /// <summary>value of stat mod list</summary>
    public List<int> modVal = new List<int>();
    /// <summary> maxLevel </summary>
    public int mLv = 50;
    #endregion

    #region Values
    public bool IsSet { get { return eqpPart != EqpPart.None; } }
    public bool HasOwner { get { return crntOwner != string.Empty; } }
    /// <summary>
    /// Counts both random and fixed mods and is used directly as an index into GameMgr.rarityGrd;
    /// three random mods plus one fixed mod give 4.
    /// </summary>
    public int Rarity { get { return modList.Count + fixedModList.Count; } }
    /// <summary>
    /// Forging stops once cLv reaches mLv; doForge checks this before adding levels.
    /// </summary>
    public bool CanForge { get { return cLv < mLv; } }
    public bool HasFixedMod { get { return fixedModList.Count > 0; } }
    #endregion

    public EqpAttr()
    {
    }
    /// <summary>
    /// Copies table data into this item and leaves per-item state such as cLv, modLv, owner and
    /// random mods untouched, so it can also refresh an existing item's static fields.
    /// </summary>
    public void setAttr(EqpDataRow edr)
    {
        this.eqpID = edr._eqpID;
        this.eqpName = edr._name[SingletonMonoBehaviour<GameMgr>.Instance.getLangIndex()];
        this.mainType = GameMgr.tStrToEnum<MainEqpType>(edr._mainType);
        this.subType = GameMgr.tStrToEnum<SubEqpType>(edr._subType);
        this.eqpPart = GameMgr.tStrToEnum<EqpPart>(edr._eqpPart);
        this.handType = GameMgr.tStrToEnum<HandType>(edr._hand);
        this.phyType = GameMgr.tStrToEnum<PhyType>(edr._phyType);
        this.elmType = GameMgr.tStrToEnum<ElmType>(edr._elmType);

        // The lists are cleared before refilling so that repeated calls don't append duplicates;
        // _reqVal is read with the same index, so it must be at least as long as _reqName.
        this.eqpReq.Clear();
        this.reqVal.Clear();
        for (int i = 0; i < edr._reqName.Count; i++)
        {
            this.eqpReq.Add(GameMgr.tStrToEnum<EqpRequirement>(edr._reqName[i]));
            this.reqVal.Add(edr._reqVal[i]);
        }

        this.statsList.Clear();
        this.statsVal.Clear();
        for (int i = 0; i < edr._statsName.Count; i++)
        {
            this.statsList.Add(GameMgr.tStrToEnum<MainStatsType>(edr._statsName[i]));
            this.statsVal.Add(edr._statsVal[i]);
        }
        // Only a row that lists mods replaces the fixed mods; for a row with none, the current
        // fixed mods, for example from setUnique, are kept.
        if (edr._modType.Count > 0)
        {
            this.fixedModList.Clear();
            this.fixedModVal.Clear();

            for (int i = 0; i < edr._modType.Count; i++)
            {
                this.fixedModList.Add(GameMgr.tStrToEnum<ModType>(edr._modType[i]));
                this.fixedModVal.Add(edr._modVal[i]);
            }
        }

        this.craftMatList.Clear();
        this.craftMatQty.Clear();
        for (int i = 0; i < edr._matType.Count; i++)
        {
            this.craftMatList.Add(edr._matType[i]);
            this.craftMatQty.Add(edr._matQty[i]);
        }

        this.invLimit = edr._invLimit;
        this.craftCost = edr._craftCost;
        this.basePrice = edr._basePrice;
        this.sprID = edr._sprID;

    }

    /// <summary>
    /// Builds the name with its rarity label, the base stats, then the mod lines; for an
    /// unidentified item it stops after the stats line and the rarity label is blank.
    /// </summary>
    public string getMainDesStr(bool isCraft = false)
    {
        string str = string.Format("" +
            "{0} {1}\n" +
            "{2}\n",
            getEqpName(false, true), isUnknown ? string.Empty : GameMgr.getRarityStr(Rarity, true),
            getBaseStatsStr());

        if (isUnknown) return str;

        // with Mod
        if (this.Rarity > 0)
        {
            str += getModStatsStr();
        }

        return str;
    }
    public string getSubDesStr(bool isCraft = false)
    {
        string str = string.Format("" +
            "<style=Label>{0}</style> {1}\n" +
            "<style=Label>{2}</style> {3}\n" +
            "<style=Label>{4}</style> {5}\n" +
            "<style=Label>{6}</style> {7}\n",
            SingletonMonoBehaviour<GameMgr>.Instance.getLang("requirements"), getRequirement(),
             SingletonMonoBehaviour<GameMgr>.Instance.getLang("attribute"), this.getAllTypeIconStr(),
             SingletonMonoBehaviour<GameMgr>.Instance.getLang("forgeVal"), getForgeLvStr(isCraft),
             SingletonMonoBehaviour<GameMgr>.Instance.getLang("potentialVal"), getModLvStr(isCraft));
        // The owner line is added only when crntOwner is non-empty, and the character is looked up
        // by that UID through PlayerMgr.
        if (HasOwner)
        {
            str += string.Format("<style=Label>{0}</style> {1}",
                SingletonMonoBehaviour<GameMgr>.Instance.getLang("owner"),
                SingletonMonoBehaviour<PlayerMgr>.Instance.referCharByUID(crntOwner).charName);
        }

        return str;
    }

    public string getForgeLvStr(bool isCraft)
    {
        if (isUnknown) return "???";

        string str = string.Format("{0}/{1}", cLv, mLv);
        // When crafting, the current level is hidden: cLv 3 of mLv 50 shows as "??/50" instead of
        // "3/50".
        if (isCraft) str = string.Format("??/{1}", cLv, mLv);
        return str;
    }
    public string getModLvStr(bool isCraft)
    {
        if (isUnknown) return "???";

        string str = this.modLv.ToString(); ;
        if (isCraft) str = "???";
        return str;
    }

    /// <summary>
    /// Recipe panel text: ingredients with stock, the count already owned from PlayerMgr.countEqp
    /// next to invLimit, and the craft cost.
    /// </summary>
    public string getRecipeStr()
    {
        return string.Format("" +
            "<style=Label>{0}</style> {1}\n" +
            "<style=Label>{2}</style> {3}<style=Label>/{4}</style>\n" +
            "<style=Label>{5}</style> {6}\n",
            SingletonMonoBehaviour<GameMgr>.Instance.getLang("ingredients"), getCraftMatStr(),
            SingletonMonoBehaviour<GameMgr>.Instance.getLang("craftLimit"), SingletonMonoBehaviour<PlayerMgr>.Instance.countEqp(this), this.invLimit,
            SingletonMonoBehaviour<GameMgr>.Instance.getLang("craftCost"), craftCost);
    }
    private string getCraftMatStr()
    {
        string str = string.Empty;
        for (int i = 0; i < this.craftMatList.Count; i++)
        {
            // Stock is indexed by material id, so each id in craftMatList must be a valid index
            // into matNum.
            int useStock = SingletonMonoBehaviour<PlayerMgr>.Instance.matNum[craftMatList[i]];
            string craftMatStr = string.Empty;

            // Green when stock covers the need and red-orange when it falls short; stock 5 for a
            // need of 4 prints a green 5 followed by /4.
            if (useStock >= this.craftMatQty[i])
            {
                craftMatStr = "<sprite={0}><#4f0>{1}</color><style=Label>/{2}</style>";
            }
            else
            {
                craftMatStr = "<sprite={0}><#f40>{1}</color><style=Label>/{2}</style>";
            }

            if (i != 0) str += " ";
            // The sprite index is the material id plus 112, so material 3 uses sprite 115.
            str += string.Format(craftMatStr, craftMatList[i] + 112, useStock, craftMatQty[i]);
        }

        return str;
    }
    /// <summary>
    /// True only if every material has enough stock, and an item with no materials returns true.
    /// Craft cost and invLimit are not checked here.
    /// </summary>
    public bool canCraft()
    {
        bool canCraft = true;

        for (int i = 0; i < this.craftMatList.Count; i++)
        {
            int useStock = SingletonMonoBehaviour<PlayerMgr>.Instance.matNum[craftMatList[i]];

            canCraft &= (useStock >= craftMatQty[i]);
        }

        return canCraft;
    }

    public string getRequirement()
    {
        if (isUnknown) return "???";

        string str = string.Empty;
        for (int i = 0; i < eqpReq.Count; i++)
        {
            if (i != 0) str += "/";
            // Entries are joined with "/", each one the localized stat name followed by its
            // required value.
            str += string.Format("{0} {1}", SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr(eqpReq[i].ToString()), reqVal[i]);
        }
        return str;
    }

    /// <summary>
    /// Index 0 is the main stat and includes the forge level: statsVal[0] = 12 with cLv 3 returns
    /// 15. Other stats are returned as stored, and an out-of-range index returns -1.
    /// </summary>
    public int getBaseStats(int index)
    {
        if (index < 0 || this.statsList.Count <= index) return -1;
        bool isMain = index == 0;

        if (isMain)
            return statsVal[index] + cLv;
        else
            return statsVal[index];
    }


    public string getBaseStatsStr()
    {
        if (isUnknown) return "???";

        string str = string.Empty;
        for (int i = 0; i < this.statsList.Count; i++)
        {
            if (i != 0) str += " ";

            str += string.Format("<style=Label>{0}</style> <size=150%>{1}</size>",
                SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr(statsList[i].ToString()),
                getBaseStats(i));
        }
        return str;
    }

    /// <summary>
    /// Fixed mods come first, one red line each marked with sprite 63. Random mods follow on one
    /// line, separated by spaces, and nobr keeps each from breaking.
    /// </summary>
    public string getModStatsStr()
    {
        string str = "<style=Mod>";
        for (int i = 0; i < fixedModList.Count; i++)
        {
            str += string.Format("<#f00><sprite=63>{0} +{1}</color>\n", SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr(fixedModList[i].ToString()), fixedModVal[i]);
        }

        for (int i = 0; i < this.modList.Count; i++)
        {
            if (i != 0) str += " ";
            str += string.Format("<nobr>{0} +{1}</nobr>", SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr(this.modList[i].ToString()), this.modVal[i]);
        }


        return str;
    }


    /// <summary>get name of Equipment (with Forge)</summary>
    public string getEqpName(bool withIcon = false, bool withForge = true)
    {
        // Unidentified items show the localized subtype followed by "??" instead of the name. The
        // gradient is rarityGrd[5] when a fixed mod exists and GameMgr.unknownGrd otherwise.
        if (isUnknown)
        {
            string str = "<gradient=\"{1}\">{0} ??</gradient>";
            if (withIcon)
                str = "<sprite={2}>" + str;

            str = string.Format(str,
                SingletonMonoBehaviour<PlayerMgr>.Instance.tGetStatsStr(subType.ToString()),
                fixedModList.Count > 0 ? GameMgr.rarityGrd[5] : GameMgr.unknownGrd,
                sprID);

            return str;
        }
        // Placeholders are {0} name, {1} gradient, {2} sprite and {3} forge level. Rarity 2 with
        // cLv 4 and withForge wraps "name +4" in the rarityGrd[2] gradient; a common item at cLv 0
        // is just the name.
        string format = "{0}";
        if (Rarity > 0) // not Commmon
        {
            if (withForge && cLv > 0)
            {
                format = "<gradient=\"{1}\">{0} +{3}</gradient>";
            }
            else
            {
                format = "<gradient=\"{1}\">{0}</gradient>";
            }
        }
        else
        {
            if (withForge && cLv > 0)
            {
                format = "{0} +{3}";
            }
        }
        if (withIcon) format = "<sprite={2}>" + format;

        // rarityGrd[Rarity] is read even for common items, so the array needs an entry for every
        // reachable Rarity, including 0.
        format = string.Format(format,
            this.HasFixedMod ? "<sprite=63>" + this.eqpName : this.eqpName, GameMgr.rarityGrd[Rarity],
            this.sprID, this.cLv);


        return format;
    }
    public string getEqpIconStr()
    {
        string eqpIcon = string.Format("<sprite={0} tint>", this.sprID);

        if (Rarity > 0)
        {
            eqpIcon = string.Format("<gradient=\"{1}\">{0}</gradient>", eqpIcon, GameMgr.rarityGrd[Rarity]);
        }

        return eqpIcon;
    }

    /// <summary>get identify cost</summary>
    public int getIdentifyCost()
    {
        return this.identifyCost;
    }
    /// <summary>set owner by character uid</summary>
    public void setOwner(string charUID)
    {
        this.crntOwner = charUID;
    }
    /// <summary>remove owner</summary>
    public void removeOwner()
    {
        this.crntOwner = string.Empty;
    }
    /// <summary>
    /// basePrice * (1 + cLv) plus basePrice * mLv / 50: basePrice 100 with cLv 3 and mLv 50 gives
    /// 100 + 300 + 100 = 500.
    /// </summary>
    public int getPrice()
    {
        float price = this.basePrice;
        float addPrice = 0.0f;

        addPrice += price * this.cLv;
        addPrice += (price * this.mLv) / 50;

        return Mathf.RoundToInt(price + addPrice);
    }
    /// <summary>
    /// Computes basePrice * (1 + modLv / 20), then scales it by the random mod count and by 10 when
    /// a fixed mod exists. For example, basePrice 100 with modLv 20 gives 200, becomes 320 with two
    /// mods and 3200 if there is also a fixed mod.
    /// </summary>
    public int getMana()
    {
        float price = this.basePrice;
        float addPrice = 0.0f;

        addPrice += (price * this.modLv) / 20;

        float mana = price + addPrice;

        // extra value for the number of mod
        if (this.modList.Count == 1) mana *= 1.2f;
        if (this.modList.Count == 2) mana *= 1.6f;
        if (this.modList.Count == 3) mana *= 2.2f;
        if (this.modList.Count == 4) mana *= 3.0f;
        // A count of 0, or more than 5, leaves mana unscaled.
        if (this.modList.Count == 5) mana *= 4.0f;

        if (HasFixedMod) mana *= 10.0f;


        return Mathf.RoundToInt(mana);
    }

    /// <summary>
    /// Grows with forge level twice, because getPrice already includes cLv: price 500 at cLv 3
    /// costs 500 * 4 * 13 = 26000.
    /// </summary>
    public int getForgeCost()
    {
        return this.getPrice() * 4 * (this.cLv + 10);
    }

    /// <summary>
    /// Four times getMana, so it rises with modLv, the random mod count and any fixed mod.
    /// </summary>
    public int getEnchantCost()
    {
        return this.getMana() * 4;
    }

    /// <summary>
    /// Sets modLv and may reroll it, then replaces all random mods with rarity new ones; fixed mods
    /// are kept.
    /// </summary>
    public void setRarity(int rarity, int modLv, bool randModLv = false)
    {
        this.modLv = modLv;
        // change value if rand
        if (randModLv)
        {
            int maxModLvAdd = this.modLv + 1;
            // Random.Range with ints excludes the upper bound, so the reroll stays within
            // max(modLv - 8, 1) to modLv; modLv 20 gives 12 to 20.
            int minModLvAdd = Mathf.Clamp(maxModLvAdd - 9, 1, maxModLvAdd);

            this.modLv = UnityEngine.Random.Range(minModLvAdd, maxModLvAdd);
        }

        this.modList.Clear();
        this.modVal.Clear();

        for (int i = 0; i < rarity; i++)
        {
            // Each type is drawn on its own from enum values 0 to 15, so the same type can appear
            // twice; the values depend on modLv, which is why modLv is settled above first.
            addMod(GameMgr.tIntToEnum<ModType>(UnityEngine.Random.Range(0, 16)), this.modLv);
        }
    }
    /// <summary>
    /// Replaces the fixed mods with one type drawn from enum index 16 up to the last ModType and
    /// rolls its value from the current modLv, so modLv must already be set.
    /// </summary>
    public void setUnique()
    {
        fixedModList.Clear();
        fixedModVal.Clear();

        ModType mType = GameMgr.tIntToEnum<ModType>(UnityEngine.Random.Range(16, System.Enum.GetNames(typeof(ModType)).Length));
        addFixedMod(mType, this.modLv);
    }
    /// <summary>
    /// Rolls one random mod value from the item's modLv, and the upper bound is exclusive. STR at
    /// modLv 20 has max 5 and min 1, giving a value from 1 to 4. Types not in the switch get 1.
    /// </summary>
    public void addMod(ModType modType, int modLv)
    {
        int maxModLvAdd = 1;
        int minModLvAdd = 1;

        switch (modType)
        {
            case ModType.STR:
            case ModType.VIT:
            case ModType.MAG:
            case ModType.RES:
            case ModType.AGI:
            case ModType.DEX:
            case ModType.LUC:
                maxModLvAdd = this.modLv / 5 + 1;
                minModLvAdd = Mathf.Max(maxModLvAdd - 4, 1);
                break;
            case ModType.MHP:
                // MHP at modLv 20 has max 41 and min 32, so it rolls 32 to 40.
                maxModLvAdd = this.modLv * 2 + 1;
                minModLvAdd = Mathf.Max(maxModLvAdd - 9, 1);
                break;
            case ModType.PATK:
            case ModType.PDEF:
            case ModType.MATK:
            case ModType.MDEF:
            case ModType.HEAL:
            case ModType.BUFF:
                maxModLvAdd = this.modLv / 2 + 1;
                minModLvAdd = Mathf.Max(maxModLvAdd - 6, 1);
                break;
            case ModType.HIT:
            case ModType.EVA:
                maxModLvAdd = this.modLv / 4 + 1;
                minModLvAdd = Mathf.Max(maxModLvAdd - 3, 1);
                break;
            case ModType.CRI:
                // CRI at modLv 20 has max 31 and min 11, so it rolls 11 to 30.
                maxModLvAdd = this.modLv * 3 / 2 + 1;
                minModLvAdd = Mathf.Max(maxModLvAdd - 20, 1);
                break;
            case ModType.CRD:
                maxModLvAdd = this.modLv * 4 + 1;
                minModLvAdd = Mathf.Max(maxModLvAdd - 20, 1);
                break;

            case ModType.rSlash:
            case ModType.rStrike:
            case ModType.rThrust:
            case ModType.rFire:
            case ModType.rWater:
            case ModType.rVolt:
            case ModType.rStun:
            case ModType.rPoison:
            case ModType.rParalysis:
            case ModType.rSilent:
            case ModType.rInstantKill:
                maxModLvAdd = this.modLv / 2 + 1;
                minModLvAdd = Mathf.Max(maxModLvAdd - 10, 1);
                break;
            case ModType.HitNumUp:
                // Below modLv 10 both bounds are 1; modLv 25 rolls 1 or 2.
                maxModLvAdd = this.modLv / 10 + 1;
                minModLvAdd = 1;
                break;
            case ModType.LessCD:
                maxModLvAdd = this.modLv / 20 + 1;
                minModLvAdd = 1;
                break;
        }

        this.modList.Add(modType);
        this.modVal.Add(UnityEngine.Random.Range(minModLvAdd, maxModLvAdd));


    }

    /// <summary>
    /// Same scheme as addMod but with wider ranges. STR at modLv 20 rolls 7 to 10, and every
    /// resistance rolls 10 to 29 at any level.
    /// </summary>
    public void addFixedMod(ModType modType, int modLv)
    {
        int maxModLvAdd = 1;
        int minModLvAdd = 1;

        switch (modType)
        {
            case ModType.STR:
            case ModType.VIT:
            case ModType.MAG:
            case ModType.RES:
            case ModType.AGI:
            case ModType.DEX:
            case ModType.LUC:
                maxModLvAdd = this.modLv / 2 + 1;
                minModLvAdd = Mathf.Max(maxModLvAdd - 4, 1);
                break;
            case ModType.MHP:
                maxModLvAdd = this.modLv * 4 + 1;
                minModLvAdd = Mathf.Max(maxModLvAdd - 9, 1);
                break;
            case ModType.PATK:
            case ModType.PDEF:
            case ModType.MATK:
            case ModType.MDEF:
            case ModType.HEAL:
            case ModType.BUFF:
                maxModLvAdd = this.modLv * 1 + 1;
                minModLvAdd = Mathf.Max(maxModLvAdd - 6, 1);
                break;
            case ModType.HIT:
            case ModType.EVA:
                maxModLvAdd = this.modLv / 2 + 1;
                minModLvAdd = Mathf.Max(maxModLvAdd - 3, 1);
                break;
            case ModType.CRI:
                maxModLvAdd = this.modLv * 3 / 2 + 1;
                minModLvAdd = Mathf.Max(maxModLvAdd - 20, 1);
                break;
            case ModType.CRD:
                maxModLvAdd = this.modLv * 4 + 1;
                minModLvAdd = Mathf.Max(maxModLvAdd - 20, 1);
                break;
            case ModType.rSlash:
            case ModType.rStrike:
            case ModType.rThrust:
            case ModType.rFire:
            case ModType.rWater:
            case ModType.rVolt:
            case ModType.rStun:
            case ModType.rPoison:
            case ModType.rParalysis:
            case ModType.rSilent:
            case ModType.rInstantKill:
                maxModLvAdd = 30;
                minModLvAdd = 10;
                break;
            case ModType.HitNumUp:
                maxModLvAdd = this.modLv / 10 + 1;
                minModLvAdd = 1;
                break;
            case ModType.LessCD:
                maxModLvAdd = this.modLv / 20 + 1;
                minModLvAdd = 1;
                break;
        }
        this.fixedModList.Add(modType);
        this.fixedModVal.Add(UnityEngine.Random.Range(minModLvAdd, maxModLvAdd));
    }
    public void updatePriceAndMana()
    {
    }

    /// <summary>
    /// Adds num forge levels and clamps at mLv, so cLv 49 with num 5 ends at 50; returns false
    /// without change when already at mLv.
    /// </summary>
    public bool doForge(int num = 1)
    {
        if (!this.CanForge) return false;

        this.cLv += num;
        if (this.cLv > this.mLv) this.cLv = this.mLv;

        return true;
    }

    /// <summary>
    /// do enchant with random varaiable
    /// </summary>
    public void doEnchant()
    {
        // Weights for 0 to 4 random mods. The index that GameMgr.tWeightedIndex picks goes to
        // setRarity as the mod count, with modLv unchanged and no level reroll.
        List<float> rankWeightList = new List<float>();
        rankWeightList.Add(8.0f);
        rankWeightList.Add(30.0f);
        rankWeightList.Add(40.0f);
        rankWeightList.Add(17.0f);
        rankWeightList.Add(5.0f);

        this.setRarity(GameMgr.tWeightedIndex(rankWeightList, 0), this.modLv);
    }


    /// <summary>
    /// Throws if statsList is empty, since the List indexer is out of range.
    /// </summary>
    public MainStatsType tGetMainStatsType()
    {
        return statsList[0];
    }
    /// <summary>
    /// Always starts with the item sprite. PATK items add the physical type icon, plus the element
    /// icon unless it is None. MATK items add only the element icon, and other main stats add
    /// nothing.
    /// </summary>
    private string getAllTypeIconStr()
    {
        if (isUnknown) return "???";

        string str = "<sprite="+sprID+">";
        switch (tGetMainStatsType())
        {
            case MainStatsType.PATK:
                str += SingletonMonoBehaviour<PlayerMgr>.Instance.tGetPhyTypeIconStr(this.phyType);
                if (this.elmType != ElmType.None) str += SingletonMonoBehaviour<PlayerMgr>.Instance.tGetElmTypeIconStr(this.elmType);
                break;
            case MainStatsType.MATK:
                str += SingletonMonoBehaviour<PlayerMgr>.Instance.tGetElmTypeIconStr(this.elmType);
                break;
        }
        return str;
    }

    /// <summary>
    ///  deep copy self.
    /// </summary>
    public EqpAttr Clone()
    {
        // MemberwiseClone shares list references, so every list field is replaced with a fresh
        // copy. A new list field needs the same treatment, or the clone and the original would
        // share it.
        EqpAttr clone = (EqpAttr)this.MemberwiseClone();

        clone.eqpReq = new List<EqpRequirement>();
        clone.eqpReq.AddRange(this.eqpReq);

        clone.reqVal = new List<int>();
        clone.reqVal.AddRange(this.reqVal);

        clone.statsList = new List<MainStatsType>();
        clone.statsList.AddRange(this.statsList);

        clone.statsVal = new List<int>();
        clone.statsVal.AddRange(this.statsVal);

        clone.fixedModList = new List<ModType>();
        clone.fixedModList.AddRange(this.fixedModList);

        clone.fixedModVal = new List<int>();
        clone.fixedModVal.AddRange(this.fixedModVal);

        clone.craftMatList = new List<int>();
        clone.craftMatList.AddRange(this.craftMatList);

        clone.craftMatQty = new List<int>();
        clone.craftMatQty.AddRange(this.craftMatQty);


        clone.modList = new List<ModType>();
        clone.modList.AddRange(this.modList);

        clone.modVal = new List<int>();
        clone.modVal.AddRange(this.modVal);

        return clone;
    }
}
