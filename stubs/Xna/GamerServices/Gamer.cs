// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.Gamer: a gamertag, nothing from Xbox LIVE.
namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        private readonly string m_Gamertag;

        internal Gamer(string gamertag)
        {
            m_Gamertag = gamertag;
        }

        public string Gamertag { get { return m_Gamertag; } }

        public override string ToString()
        {
            return m_Gamertag;
        }
    }
}
