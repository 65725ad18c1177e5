/*
 * Checks the generated data tables against the game source and against each other, then checks how
 * a generated row parses its cells. The first test scans each .cs file under src for
 * getLang("...") calls and requires a two-language LangData row per key. It then follows the
 * references from class rows to skills, and from dungeons to stages, enemies, skills and enemy
 * classes. The second test builds rows straight from strings and counts the parse errors gathered
 * in Debug.errors, which GameTest clears before each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Google2u;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    static string srcDir()
    {
        // Climbs from the test binary's folder through its parents until one holds Game.csproj,
        // because the src folder beside it holds the scanned code.
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Game.csproj"))) dir = dir.Parent;
        return Path.Combine(dir.FullName, "src");
    }

    [Fact]
    public void everyKeyAndIdTheCodeNamesHasItsRow()
    {
        var keys = Directory.GetFiles(srcDir(), "*.cs", SearchOption.AllDirectories)
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), "getLang\\(\"([^\"]+)\"\\)").Select(m => m.Groups[1].Value))
            .Concat(Enumerable.Range(0, 5).Select(i => "tutorial" + i)).Distinct().ToList();
        // A floor on the key count keeps a regex that stops matching from passing with an empty
        // list.
        Assert.True(keys.Count >= 170);
        Assert.All(keys, k => Assert.Equal(2, LangData.Instance.GetRow(k)?._lang.Count ?? 0));

        var classes = Enum.GetNames(typeof(ClassID));
        for (int i = 0; i < classes.Length; i++)
        {
            var row = ClassData.Instance.GetRow(classes[i]);
            // Enum order must match row order, so ClassData.Rows[i] is the row named by ClassID
            // value i.
            Assert.Same(ClassData.Instance.Rows[i], row);
            Assert.NotNull(SklData.Instance.GetRow(row._activeSkl[0]));
            Assert.All(row._reqClass, c => Enum.Parse<ClassID>(c));
        }
        Assert.NotNull(SklData.Instance.GetRow("Common0"));

        Assert.True(DngnData.Instance.Rows.Count >= 16);
        for (int d = 0; d < DngnData.Instance.Rows.Count; d++)
        {
            var drops = DngnData.Instance.GetRow("dngn" + d)._dropType;
            // Each dungeon's drop types must match at least one equipment row, or the dungeon
            // could drop nothing.
            Assert.Contains(EqpData.Instance.Rows, e => drops.Contains(e._dropType));
            for (int s = 0; s < DngnMgr.stageNum; s++)
            {
                var stage = StageData.Instance.GetRow($"dngn{d}_{s}");
                Assert.NotEmpty(stage._enemy);
                // The unlock lists pair up entry by entry, so they need the same length.
                Assert.Equal(stage._unlockDngn.Count, stage._unlockStage.Count);
                foreach (var id in stage._enemy.Concat(stage._bossParty))
                {
                    var enemy = EnemyData.Instance.GetRow(id);
                    Assert.All(enemy._activeSkl.Append(enemy._meleeSkl), skl => Assert.NotNull(SklData.Instance.GetRow(skl)));
                    // Each enemy needs an EnemyClassData row for all three difficulties, keyed by
                    // its class plus that difficulty's _classVal suffix.
                    for (int dif = 0; dif < 3; dif++) Assert.NotNull(EnemyClassData.Instance.GetRow(enemy._enemyClass + enemy._classVal[dif]));
                }
            }
        }
        Assert.All(CharNameDB.Instance.Rows, r => Enum.Parse<ClassID>(r._initClass));
        foreach (var id in new[] { "meleeUp0", "incAtkNum0", "antiDeath0", "preventBadStatus4", "decCooldown0", "phyConvert0", "magConvert0", "armorPierce0", "finishTarget0", "targetDeath0" })
            Assert.NotNull(PSklData.Instance.GetRow(id));
        Assert.Null(StageData.Instance.GetRow("dngn0_12"));
    }

    [Fact]
    public void rowCellsSplitAndFailAsTheGeneratorDoes()
    {
        // The bad numbers "oops" and "abc" each parse as 0 and each add one entry to Debug.errors,
        // which gives the 2 checked below; the empty piece between the two bars in "a||b" is
        // dropped.
        var row = new ClassDataRow("X", "3", "oops", "a||b", "", "5, 10,abc", "", "", "", "", "", "");
        Assert.Equal(3, row._index);
        Assert.Equal(0, row._rarity);
        Assert.Equal(new[] { "a", "b" }, row._name);
        Assert.Empty(row._des);
        Assert.Equal(new[] { 5, 10, 0 }, row._growthRate);
        Assert.Equal(2, Debug.errors.Count);

        // Spaces around '|' are trimmed, and the empty entry in "5,,7" is dropped, as ToString
        // shows.
        var skl = new SklDataRow("S", "1", "u", "Fire | Feu", "d", "2", "", "", "", "", "", "5,,7", "", "", "0.5", "1", "1", "1");
        Assert.Equal("Fire|Feu", skl.GetStringData("name"));
        Assert.Equal("Fire|Feu", skl[2]);
        Assert.Contains("{addFxVal : 5,7}", skl.ToString());
        var lang = new LangDataRow("L", "Hi|Salut");
        Assert.Equal("Hi|Salut", lang.GetStringData("lang"));
        Assert.Equal("{lang : Hi|Salut} ", lang.ToString());
    }
}
