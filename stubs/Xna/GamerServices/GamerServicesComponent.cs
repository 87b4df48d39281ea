// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.GamerServicesComponent: its Update is the
// frame on which the Guide's pending dialogs complete.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            Guide.CompletePending();
            base.Update(gameTime);
        }
    }
}
