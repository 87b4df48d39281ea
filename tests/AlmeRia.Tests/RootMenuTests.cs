using System;
using System.Linq;
using System.Text.RegularExpressions;
using AlmeRia.Scene.ModelCheck;
using AlmeRia.Scene.Result;
using AlmeRia.Scene.Title;
using Hound.Debug;
using Xunit;

namespace AlmeRia.Tests
{
    public class RootMenuTests : IDisposable
    {
        // The Result and ResultCheck entries write into the shared GameData.ResultData; with none
        // before and after each test, every game starts from the fresh (empty) result data.
        public RootMenuTests() { GameData.ResultData = null; }

        public void Dispose() { GameData.ResultData = null; }

        /// <summary>Starts with "rootmenu", presses Start on "Press Start" and waits for the scene list.</summary>
        private static GameDriver OpenMenu()
        {
            GameDriver game = new GameDriver("rootmenu");
            try
            {
                game.WaitScene<RootMenu>();
                game.TickUntil(() => game.Output.Contains("\"Press Start\" \"RootMenu\""), "Press Start entry");
                game.Press('S');
                game.TickUntil(() => game.Output.Contains(
                    "\"Title\" \"Help\" \"Result\" \"Credit\" \"PlayGame\" \"ModelCheck\" \"ResultCheck\" \"RootMenu\""), "scene list");
                return game;
            }
            catch
            {
                game.Dispose();
                throw;
            }
        }

        /// <summary>The last screen line the renderer stand-in wrote.</summary>
        private static string Screen(GameDriver game)
        {
            return game.Output.Split('\n').Last(line => line.StartsWith("frame "));
        }

        /// <summary>The rating image of result index idx, in either language folder.</summary>
        private static bool ShowsRating(GameDriver game, int idx)
        {
            return Regex.IsMatch(Screen(game), "Image/Result/(en/e_|ja/)" + idx.ToString("D2") + "\\b");
        }

        [Fact]
        public void RootMenuArgumentOpensResultWithSampleRating()
        {
            using (GameDriver game = OpenMenu())
            {
                // Title, Help, Result: two down.
                game.Press('2');
                game.Ticks(1);
                game.Press('2');
                game.Ticks(1);
                game.Press('A');
                game.WaitScene<ResultScene>();
                // The sample field's four water panels at (1,1) (1,3) (3,1) (3,3) are rating 42.
                game.TickUntil(() => ShowsRating(game, 42), "rating 42 of the sample data");
            }
        }

        [Fact]
        public void ModelCheckCyclesObjectAndCharacterBothWays()
        {
            using (GameDriver game = OpenMenu())
            {
                // Up from Title wraps to ResultCheck, once more is ModelCheck.
                game.Press('8');
                game.Ticks(1);
                game.Press('8');
                game.Ticks(1);
                game.Press('A');
                game.WaitScene<ModelCheckScene>();
                game.TickUntil(() => Screen(game).Contains("\"OBJECT\""), "object mode");
                // The shoulders cycle the object model: the first, the next, back, and back again wraps to the last.
                Shows(game, "Model/Object/baketu/baketu_are");
                game.Press('E');
                Shows(game, "Model/Object/candole/candole");
                game.Press('Q');
                Shows(game, "Model/Object/baketu/baketu_are");
                game.Press('Q');
                Shows(game, "Model/Object/ice/ice");
                // The right trigger goes OBJECT -> FIELD -> CHARA.
                game.Press('e');
                game.TickUntil(() => Screen(game).Contains("\"FIELD\""), "field mode");
                game.Press('e');
                game.TickUntil(() => Screen(game).Contains("\"CHARA\""), "chara mode");

                // The same for the character body: the player, Sufia, back, and the wrap to Misumi.
                Shows(game, "Model/Chara/player/player_body");
                game.Press('E');
                Shows(game, "Model/Chara/sufia/sufia_body");
                game.Press('Q');
                Shows(game, "Model/Chara/player/player_body");
                game.Press('Q');
                Shows(game, "Model/Chara/misumi/misumi_body");
            }
        }

        /// <summary>Runs until the screen shows the model, alone of its kind (object or character).</summary>
        private static void Shows(GameDriver game, string model)
        {
            string kind = model.Substring(0, model.IndexOf('/', "Model/".Length) + 1);
            game.TickUntil(() => Screen(game).Contains(model + " ")
                && Regex.Matches(Screen(game), Regex.Escape(kind)).Count == 1, model);
        }

        [Fact]
        public void ResultCheckEditsPanelsAndRerates()
        {
            using (GameDriver game = OpenMenu())
            {
                game.Press('8');
                game.Ticks(1);
                game.Press('A');
                game.WaitScene<ResultCheckScene>();
                // Empty field with no objects: rating 45. Input is read once the fade-in is over.
                game.TickUntil(() => ShowsRating(game, 45) && !Screen(game).Contains("Image/Black01"), "rating 45 after the fade");
                game.Ticks(2);

                // The cursor starts at the centre (2,2): left, then A puts wood on (2,1).
                game.Press('4');
                game.Ticks(1);
                game.Press('A');
                game.TickUntil(() => ShowsRating(game, 47), "rating 47 for a single side panel");
                // Two right to (2,3), wood again: (2,1) and (2,3) are rating 40.
                game.Press('6');
                game.Ticks(1);
                game.Press('6');
                game.Ticks(1);
                game.Press('A');
                game.TickUntil(() => ShowsRating(game, 40), "rating 40 for the two side panels");
                // The right shoulder clears (2,3) again.
                game.Press('E');
                game.TickUntil(() => ShowsRating(game, 47), "rating 47 after clearing a panel");
            }
        }

        [Fact]
        public void DebugMenuSelectionEqualToCountResetsInsteadOfThrowing()
        {
            using (GameDriver game = OpenMenu())
            {
                // Up from Title selects the last entry, ResultCheck (index 6); then the list shrinks
                // to 6 entries, so the selection equals Count.
                game.Press('8');
                game.Ticks(1);
                DebugMenu menu = game.Scenes.ActiveScene.Components.OfType<DebugMenu>().Single();
                menu.Entries.RemoveAt(menu.Entries.Count - 1);
                // The selection goes back to the first entry, Title.
                game.Press('A');
                game.WaitScene<TitleScene>();
            }
        }
    }
}
