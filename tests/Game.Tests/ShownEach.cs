using System.Collections.Generic;
using System.Linq;

namespace Game.Tests
{
    internal static class ShownEach
    {
        /// <summary>What each `show` of the run printed, in order, as PlayerRun.Shown gives it.</summary>
        internal static List<List<string>> Each(this PlayerRun run)
        {
            return run.Output.Split("\n> show").Skip(1).Select(part => new PlayerRun { Output = "> show" + part }.Shown()).ToList();
        }
    }
}
