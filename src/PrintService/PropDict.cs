namespace CALTAVIA.PPSP.PrintService
{
    /// <summary>
    /// One key and its value in a property dictionary of the print service.
    /// </summary>
    public class PropKeyValue
    {
        public string key;
        public object val;
    }

    /// <summary>
    /// A property dictionary as the print service sends it: a list of keys and values.
    /// </summary>
    public class PropDict
    {
        public PropKeyValue[] item;

        public bool Contains(string key)
        {
            return System.Array.Exists(item, x => x.key == key);
        }

        /// <summary>
        /// Returns the value of key, unboxed to T, or the default of T when the key is absent.
        /// </summary>
        public T Get<T>(string key)
        {
            foreach (PropKeyValue kv in item)
            {
                if (kv.key == key)
                {
                    return (T)kv.val;
                }
            }
            return default(T);
        }
    }

    /// <summary>
    /// An array of values as the print service sends it.
    /// </summary>
    public class PropArray
    {
        public object[] item;

        public int Length
        {
            get { return item.Length; }
        }

        public T Get<T>(int index)
        {
            return (T)item[index];
        }
    }
}
