using AlmeRia.Scene.Help;
using AlmeRia.Scene.Title;
using Xunit;

namespace AlmeRia.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReachesTitleMenuAndOpensHelp()
        {
            using (GameDriver game = new GameDriver())
            {
                game.WaitScene<TitleScene>();
                game.TickUntil(() => game.Output.Contains("Image/Title/rogo_pessstart"), "press start");
                game.Press('S');
                game.TickUntil(() => game.Output.Contains("Image/Title/rogo_help"), "title menu");
                game.Ticks(120);
                game.Press('2');
                game.Ticks(10);
                game.Press('A');
                game.WaitScene<HelpScene>();
                game.TickUntil(() => game.Output.Contains("Image/Help/01_KeyConfig"), "help page on screen");
            }
        }
    }
}
