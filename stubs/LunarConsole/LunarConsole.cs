// Stand-in for Lunar Console (in-game debug console): registered actions are kept by name and can be run by name.
using System;
using System.Collections.Generic;

namespace LunarConsolePlugin
{
    public static class LunarConsole
    {
        public static readonly Dictionary<string, Action> Actions = new Dictionary<string, Action>();

        public static void RegisterAction(string name, Action action) { Actions[name] = action; }

        public static bool RunAction(string name)
        {
            if (!Actions.TryGetValue(name, out var action)) return false;
            action();
            return true;
        }
    }
}
