/*
 * Declares enums for skill mods and stats. ModType repeats the main stats and the sub-stats except
 * the eight weapon Lv entries.
 */
using UnityEngine;

public enum SklModType { PowUp, HitNumUp, LessCD, AllRange, Stun, Poison, Paralysis, Silent, InstantKill}
public enum MainStatsType {
    STR, VIT, MAG, RES, AGI, DEX, LUC,
    MHP, PATK, PDEF, HEAL, MATK, MDEF, BUFF, HIT, EVA,
    CRI, CRD}
public enum SubStatsType {
    SwrLv, AxeLv, SprLv, HmrLv, BowLv, TwbLv, StfLv, BokLv,
    rSlash, rStrike, rThrust, rFire, rWater, rVolt, rStun, rPoison, rParalysis, rSilent, rInstantKill, HitNumUp, LessCD }
/// <summary>
/// HEAL is 12 here but 10 in MainStatsType, so the same name can carry different numbers.
/// </summary>
public enum ModType
{
    STR, VIT, MAG, RES, AGI, DEX, LUC,
    MHP, PATK, PDEF, MATK, MDEF, HEAL, BUFF, HIT, EVA,CRI, CRD,
    rSlash, rStrike, rThrust, rFire, rWater, rVolt, rStun, rPoison, rParalysis, rSilent, rInstantKill, HitNumUp, LessCD
}
