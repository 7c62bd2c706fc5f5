namespace Allabex.Svod.Utils.Types
{
    /// <summary>
    /// A key of two parts (a budget and an organisation of the tree, for one).
    /// </summary>
    public class KeyPair<TKey1, TKey2>
    {
        public KeyPair(TKey1 key1, TKey2 key2)
        {
            Key1 = key1;
            Key2 = key2;
        }

        public TKey1 Key1 { get; }

        public TKey2 Key2 { get; }
    }
}
