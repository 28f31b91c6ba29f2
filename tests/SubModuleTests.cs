/*
 * Tests the module's XP patch in two ways: through the stub launcher, which needs SubModule.xml
 * and the module DLL in the test output folder, and by invoking the private static Postfix
 * directly.
 */
using System;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using TaleWorlds.CampaignSystem.GameComponents;
using TaleWorlds.MountAndBlade;
using Xunit;

namespace FastLeveling.Tests
{
    public class SubModuleTests
    {
        [Fact]
        public void LauncherScalesEachSkillLevelToThirtyPercentWithOnePostfix()
        {
            int[] before = new DefaultCharacterDevelopmentModel().XpRequiredForSkillLevel;

            Launcher.Main(new[] { AppContext.BaseDirectory });

            // Truncation is expected; for level 3 the table holds 50 + 90 = 140 before patching,
            // so 42 after.
            Assert.Equal(before.Select(xp => (int)(xp * 0.3f)), new DefaultCharacterDevelopmentModel().XpRequiredForSkillLevel);
            MethodInfo method = AccessTools.Method(typeof(DefaultCharacterDevelopmentModel), "InitializeXpRequiredForSkillLevel");
            // More than one postfix would shrink the table repeatedly, so the count must be
            // exactly one.
            Assert.Single(Harmony.GetPatchInfo(method).Postfixes);
        }

        [Fact]
        public void PostfixLeavesATableBelowThirtyAsItWas()
        {
            var model = new DefaultCharacterDevelopmentModel();
            // With entry 0 at 29 the table holds a value below thirty, and the test expects no
            // entry to change.
            model.XpRequiredForSkillLevel[0] = 29;
            int[] before = (int[])model.XpRequiredForSkillLevel.Clone();

            typeof(FastLevelingPatch).GetMethod("Postfix", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { model });

            Assert.Equal(before, model.XpRequiredForSkillLevel);
        }
    }
}
