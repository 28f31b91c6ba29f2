// A plain stand-in for the game, not the game: the few members the module calls, and a launcher that loads and starts modules.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using TaleWorlds.CampaignSystem.GameComponents;
using TaleWorlds.Core;

namespace TaleWorlds.Library
{
    public static class Debug
    {
        public enum DebugColor
        {
            White
        }

        public static void Print(string message, int logLevel, DebugColor color, ulong debugFilter)
        {
            Console.WriteLine(message);
        }
    }
}

namespace TaleWorlds.Core
{
    public class Game
    {
    }

    public interface IGameStarter
    {
    }
}

namespace TaleWorlds.CampaignSystem.GameComponents
{
    public class DefaultCharacterDevelopmentModel
    {
        private int[] _xpRequiredForSkillLevel;

        public DefaultCharacterDevelopmentModel()
        {
            InitializeXpRequiredForSkillLevel();
        }

        public int[] XpRequiredForSkillLevel => _xpRequiredForSkillLevel;

        private void InitializeXpRequiredForSkillLevel()
        {
            _xpRequiredForSkillLevel = new int[300];
            for (int i = 0; i < _xpRequiredForSkillLevel.Length; i++)
            {
                _xpRequiredForSkillLevel[i] = 50 + 10 * i * i;
            }
        }
    }
}

namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase
    {
        protected internal virtual void OnSubModuleLoad()
        {
        }

        protected internal virtual void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
        }
    }

    public static class Launcher
    {
        public static void Main(string[] moduleFolders)
        {
            foreach (string folder in moduleFolders)
            {
                foreach (XElement subModule in XDocument.Load(Path.Combine(folder, "SubModule.xml")).Descendants("SubModule"))
                {
                    Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, subModule.Element("DLLName").Attribute("value").Value));
                    var module = (MBSubModuleBase)Activator.CreateInstance(assembly.GetType(subModule.Element("SubModuleClassType").Attribute("value").Value));
                    // This stub calls OnGameStart right after OnSubModuleLoad for each submodule,
                    // passing a new Game and a null starter; Bannerlord calls OnGameStart only
                    // later, when a game begins, and passes a real starter object.
                    module.OnSubModuleLoad();
                    module.OnGameStart(new Game(), null);
                }
            }
            Console.WriteLine("XP for skill levels 0-9: " + string.Join(", ", new DefaultCharacterDevelopmentModel().XpRequiredForSkillLevel.Take(10)));
        }
    }
}
