// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GameComponentCollection: the component list, raising an
// event for each component added or removed.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework
{
    public sealed class GameComponentCollection : Collection<IGameComponent>
    {
        public event EventHandler<GameComponentCollectionEventArgs> ComponentAdded;
        public event EventHandler<GameComponentCollectionEventArgs> ComponentRemoved;

        protected override void InsertItem(int index, IGameComponent item)
        {
            if (IndexOf(item) != -1)
            {
                throw new ArgumentException("Cannot add the same game component to a game component collection more than once.");
            }
            base.InsertItem(index, item);
            if (item != null && ComponentAdded != null)
            {
                ComponentAdded(this, new GameComponentCollectionEventArgs(item));
            }
        }

        protected override void RemoveItem(int index)
        {
            IGameComponent item = this[index];
            base.RemoveItem(index);
            if (item != null && ComponentRemoved != null)
            {
                ComponentRemoved(this, new GameComponentCollectionEventArgs(item));
            }
        }

        protected override void SetItem(int index, IGameComponent item)
        {
            throw new NotSupportedException("Cannot set a game component by index; use Add and Remove.");
        }

        protected override void ClearItems()
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i] != null && ComponentRemoved != null)
                {
                    ComponentRemoved(this, new GameComponentCollectionEventArgs(this[i]));
                }
            }
            base.ClearItems();
        }
    }

    public class GameComponentCollectionEventArgs : EventArgs
    {
        private readonly IGameComponent m_GameComponent;

        public GameComponentCollectionEventArgs(IGameComponent gameComponent)
        {
            m_GameComponent = gameComponent;
        }

        public IGameComponent GameComponent { get { return m_GameComponent; } }
    }
}
