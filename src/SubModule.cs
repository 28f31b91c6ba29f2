/*
 * Cuts the XP needed for each skill level to 30 percent using a Harmony postfix on the character
 * development model's XP table builder. SubModule applies the patches at most once, when the
 * module loads or a game starts. The postfix reads the model's private array by reflection and
 * scales it in place.
 */
using System;
using System.Reflection;
using HarmonyLib;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.CampaignSystem.GameComponents;

namespace FastLeveling
{
    /// <summary>
    /// The postfix runs after the original method has filled the table, so it scales the finished
    /// values.
    /// </summary>
    [HarmonyPatch(typeof(DefaultCharacterDevelopmentModel), "InitializeXpRequiredForSkillLevel")]
    public static class FastLevelingPatch
    {
        /// <summary>
        /// Looked up on the first call and reused; it stays null if the field is not found.
        /// </summary>
        private static FieldInfo _xpField;

        static void Postfix(DefaultCharacterDevelopmentModel __instance)
        {
            try
            {
                if (_xpField == null)
                {
                    _xpField = AccessTools.Field(typeof(DefaultCharacterDevelopmentModel), "_xpRequiredForSkillLevel");
                }
                if (_xpField == null)
                {
                    return;
                }

                int[] xp = _xpField.GetValue(__instance) as int[];
                if (xp == null || xp.Length == 0)
                {
                    return;
                }

                // A table whose first entry is below 30 is left unchanged.
                if (xp[0] < 30)
                {
                    return;
                }

                for (int i = 0; i < xp.Length; i++)
                {
                    // The cast truncates, so 1000 becomes 300 and 15 becomes 4.
                    xp[i] = (int)(xp[i] * 0.3f);
                }
            }
            catch { }
        }
    }

    public class SubModule : MBSubModuleBase
    {
        /// <summary>
        /// Set only after PatchAll succeeds, so a failure during module load is retried at game
        /// start.
        /// </summary>
        private static bool _patchesApplied;

        protected override void OnSubModuleLoad()
        {
            base.OnSubModuleLoad();
            ApplyHarmonyPatches();
        }

        protected override void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
            base.OnGameStart(game, gameStarterObject);
            ApplyHarmonyPatches();
        }

        private static void ApplyHarmonyPatches()
        {
            if (_patchesApplied)
            {
                return;
            }
            try
            {
                var harmony = new Harmony("mod.fastleveling");
                harmony.PatchAll(Assembly.GetExecutingAssembly());
                _patchesApplied = true;
                Debug.Print("[FastLeveling] Harmony 补丁已应用（技能升级经验需求降至 30%）。", 0, Debug.DebugColor.White, 17592186044416ul);
            }
            catch (Exception ex)
            {
                Debug.Print($"[FastLeveling] Harmony 补丁应用失败: {ex}", 0, Debug.DebugColor.White, 17592186044416ul);
            }
        }
    }
}
