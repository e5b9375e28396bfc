// Stand-in for UnityScript.Lang, the library of UnityScript's own types, which is not on these
// machines: only the Array that the scripts in src/ use.
namespace UnityScript.Lang
{
    /// <summary>A list of untyped items, read and written by index.</summary>
    public class Array
    {
        readonly object[] items;

        public Array(params object[] items)
        {
            this.items = items;
        }

        public object this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }
    }
}
