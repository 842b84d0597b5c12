// Stand-in for the lab's tool library (ASETool): Lua tables converted for C#.
using System;
using System.Linq;
using NLua;

namespace ASETool
{
    public static class LuaConvert
    {
        /// <summary>The table's values, in key order, as T[]; empty for no table.</summary>
        public static T[] LuaTable2Array<T>(LuaTable table)
        {
            if (table == null)
            {
                return new T[0];
            }
            return table.Keys.Cast<object>().OrderBy(key => key).Select(key => (T)Convert.ChangeType(table[key], typeof(T))).ToArray();
        }
    }
}
