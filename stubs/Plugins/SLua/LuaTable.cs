// Stand-in for SLua.LuaTable: a Lua table held by reference; indexers and iteration of its pairs.
using System.Collections;
using System.Collections.Generic;
using KeraLua;

namespace SLua
{
	public class LuaTable : LuaVar, IEnumerable<LuaTable.TablePair>
	{
		public struct TablePair
		{
			public object key;
			public object value;
		}

		internal LuaTable(LuaState state, Lua thread, int idx) : base(state, thread, idx)
		{
		}

		/// <summary>
		/// Read-only in this stub, unlike SLua's LuaTable, whose indexers can also set a value.
		/// </summary>
		public object this[string key]
		{
			get { return state.index(this, key); }
		}

		public object this[int index]
		{
			get { return state.index(this, index); }
		}

		public IEnumerator<TablePair> GetEnumerator()
		{
			return state.pairs(this).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			return "table";
		}
	}
}
