// Stand-in for tolua's runtime (namespace LuaInterface), written from its callers in src/ over
// KeraLua (native Lua 5.4). This file: C# handles on Lua values (LuaFunction, LuaTable,
// LuaDictTable) and the small types that the wraps pass through Lua.
using System;
using System.Collections;
using System.Collections.Specialized;
using KeraLua;

namespace LuaInterface
{
    /// <summary>A Lua value kept alive in the registry until Dispose (or until finalized).</summary>
    public abstract class LuaBaseRef : IDisposable
    {
        protected LuaState state;
        protected int reference;

        internal LuaBaseRef(LuaState state, Lua l, int index)
        {
            this.state = state;
            l.PushCopy(index);
            reference = l.Ref(LuaRegistry.Index);
        }

        ~LuaBaseRef()
        {
            if (state != null)
            {
                state.Release(reference, true);
            }
        }

        public void Dispose()
        {
            if (state != null)
            {
                state.Release(reference, false);
                state = null;
            }
            GC.SuppressFinalize(this);
        }

        internal void Push(Lua l)
        {
            if (state == null || state.Closed)
            {
                l.PushNil();
            }
            else
            {
                l.RawGetInteger(LuaRegistry.Index, reference);
            }
        }

        // Pushes the traceback handler and this value; returns the top below them.
        protected int Begin()
        {
            if (state == null || state.Closed)
            {
                throw new LuaException(GetType().Name + " is disposed");
            }
            int top = state.Begin();
            Push(state.L);
            return top;
        }
    }

    public class LuaFunction : LuaBaseRef
    {
        internal LuaFunction(LuaState state, Lua l, int index) : base(state, l, index)
        {
        }

        /// <summary>
        /// Calls the function; returns its results converted to C# (null when it returns
        /// nothing). A Lua error throws LuaException with the message and traceback.
        /// </summary>
        public object[] Call(params object[] args)
        {
            int top = Begin();
            int n = args == null ? 0 : args.Length;
            state.L.CheckStack(n + 3);
            for (int i = 0; i < n; i++)
            {
                ToLua.PushAny(state.L, args[i]);
            }
            return state.Call(top, n);
        }
    }

    /// <summary>A Lua table; the indexers read and write raw, without metamethods.</summary>
    public class LuaTable : LuaBaseRef
    {
        internal LuaTable(LuaState state, Lua l, int index) : base(state, l, index)
        {
        }

        public object this[string key]
        {
            get
            {
                int top = Begin();
                ToLua.PushString(state.L, key);
                return Get(top);
            }
            set
            {
                int top = Begin();
                ToLua.PushString(state.L, key);
                ToLua.PushAny(state.L, value);
                state.L.RawSet(-3);
                state.L.SetTop(top);
            }
        }

        public object this[int key]
        {
            get
            {
                int top = Begin();
                state.L.PushInteger(key);
                return Get(top);
            }
            set
            {
                int top = Begin();
                ToLua.PushAny(state.L, value);
                state.L.RawSetInteger(-2, key);
                state.L.SetTop(top);
            }
        }

        /// <summary>The border of the array part, as Lua's # operator without __len.</summary>
        public int Length
        {
            get
            {
                int top = Begin();
                int n = (int)state.L.RawLen(-1);
                state.L.SetTop(top);
                return n;
            }
        }

        /// <summary>The values at 1..Length.</summary>
        public object[] ToArray()
        {
            int n = Length;
            object[] a = new object[n];
            for (int i = 0; i < n; i++)
            {
                a[i] = this[i + 1];
            }
            return a;
        }

        /// <summary>Every key/value pair, in Lua's traversal order.</summary>
        public LuaDictTable ToDictTable()
        {
            LuaDictTable dict = new LuaDictTable();
            int top = Begin();
            Lua l = state.L;
            l.PushNil();
            while (l.Next(-2))
            {
                object key = ToLua.ToAny(l, -2);
                if (key != null)
                {
                    dict.Add(key, ToLua.ToAny(l, -1));
                }
                l.Pop(1);
            }
            l.SetTop(top);
            return dict;
        }

        object Get(int top)
        {
            state.L.RawGet(-2);
            object o = ToLua.ToAny(state.L, -1);
            state.L.SetTop(top);
            return o;
        }
    }

    /// <summary>A snapshot of a LuaTable's pairs; enumerates DictionaryEntry items.</summary>
    public class LuaDictTable : IEnumerable
    {
        readonly OrderedDictionary pairs = new OrderedDictionary();

        public int Count
        {
            get { return pairs.Count; }
        }

        public IDictionaryEnumerator GetEnumerator()
        {
            return pairs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return pairs.GetEnumerator();
        }

        internal void Add(object key, object value)
        {
            pairs.Add(key, value);
        }
    }

    /// <summary>Bytes that Lua sees as a string.</summary>
    public class LuaByteBuffer
    {
        public byte[] buffer;

        public LuaByteBuffer(byte[] buffer)
        {
            this.buffer = buffer;
        }
    }

    public enum EventOp
    {
        None,
        Add,
        Sub,
    }

    /// <summary>A C# event seen from Lua: "event + func" and "event - func" record func and op.</summary>
    public class EventObject
    {
        public LuaFunction func;
        public EventOp op = EventOp.None;
        readonly string name;

        public EventObject(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return "event " + name;
        }
    }

    /// <summary>The metatable type of tolua's out-parameter holders; registered with no members.</summary>
    public class LuaOutMetatable
    {
    }
}
