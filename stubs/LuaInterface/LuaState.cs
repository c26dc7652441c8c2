// Stand-in for tolua's runtime (namespace LuaInterface), written from its callers in src/ over
// KeraLua (native Lua 5.4). This file: LuaState, which owns the VM, takes the *Wrap
// registrations (modules, classes, static libraries, enums) and runs Lua code through Loader.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
    }

    /// <summary>
    /// The C# objects that Lua holds. Each userdata names a slot; a slot is freed when the userdata
    /// that currently owns it is collected by Lua.
    /// </summary>
    public class ObjectTranslator
    {
        // Enum values are the same object when equal; everything else by reference.
        sealed class Same : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b)
            {
                return a is Enum ? a.Equals(b) : ReferenceEquals(a, b);
            }

            public int GetHashCode(object o)
            {
                return o is Enum ? o.GetHashCode() : RuntimeHelpers.GetHashCode(o);
            }
        }

        readonly List<object> objects = new List<object> { null };
        readonly List<int> owners = new List<int> { 0 };
        readonly Stack<int> free = new Stack<int>();
        readonly Dictionary<object, int> slots = new Dictionary<object, int>(new Same());
        int serial;

        /// <summary>Number of freed slots waiting for reuse.</summary>
        public int testPrint()
        {
            return free.Count;
        }

        /// <summary>Number of live C# objects referenced from Lua.</summary>
        public int getTestCount()
        {
            return slots.Count;
        }

        internal int Slot(object o)
        {
            int slot;
            if (slots.TryGetValue(o, out slot))
            {
                return slot;
            }
            if (free.Count > 0)
            {
                slot = free.Pop();
                objects[slot] = o;
            }
            else
            {
                slot = objects.Count;
                objects.Add(o);
                owners.Add(0);
            }
            slots[o] = slot;
            return slot;
        }

        // A new userdata takes over the slot: a finalizer of an older one no longer frees it.
        internal int NewOwner(int slot)
        {
            return owners[slot] = ++serial;
        }

        internal object Get(int slot)
        {
            return slot > 0 && slot < objects.Count ? objects[slot] : null;
        }

        internal void Collected(int slot, int owner)
        {
            if (Get(slot) != null && owners[slot] == owner)
            {
                slots.Remove(objects[slot]);
                objects[slot] = null;
                free.Push(slot);
            }
        }
    }

    public class LuaState : IDisposable
    {
        // The Lua half of the class system. Every C# function is called through wrap(): when it
        // returns the ERR sentinel, error() is raised from Lua, never from C#. Accessors reach
        // wrap() by tail calls, so error level 2 names the script line that made the access.
        const string Boot = @"
local ERR, gc, csload = ...
local rawget, rawset, rawequal, error, getmetatable, tostring = rawget, rawset, rawequal, error, getmetatable, tostring
local H, getters, setters, bases, own = {}, {}, {}, {}, {}
local function chk(a, ...)
    if rawequal(a, ERR) then error((...), 2) end
    return a, ...
end
local function wrap(f) return function(...) return chk(f(...)) end end
H.wrap = wrap
local function get(C, self, k)
    repeat
        local v = rawget(C, k)
        if v ~= nil then return v end
        local g = getters[C][k]
        if g then return g(self) end
        C = bases[C]
    until C == nil
end
local function set(C, self, k, v)
    repeat
        local s = setters[C][k]
        if s then return s(self, v) end
        if getters[C][k] then error(""property '"" .. tostring(k) .. ""' is read-only"", 2) end
        C = bases[C]
    until C == nil
    error(""field or property '"" .. tostring(k) .. ""' does not exist"", 2)
end
local static = {
    __index = function(C, k) return get(C, C, k) end,
    __newindex = function(C, k, v) return set(C, C, k, v) end,
}
local function index(u, k) return get(getmetatable(u), u, k) end
local function newindex(u, k, v) return set(getmetatable(u), u, k, v) end
function H.class()
    local C = { __index = index, __newindex = newindex, __gc = gc }
    getters[C], setters[C], own[C] = {}, {}, {}
    return setmetatable(C, static)
end
function H.func(T, name, f)
    rawset(T, name, wrap(f))
    if own[T] then own[T][name] = true end
end
function H.var(C, name, g, s)
    getters[C][name] = g and wrap(g)
    setters[C][name] = s and wrap(s)
end
function H.const(C, name, v) getters[C][name] = function() return v end end
function H.link(C, B) bases[C] = B end
local MM = { '__tostring', '__eq', '__lt', '__le', '__add', '__sub', '__mul', '__div', '__mod',
    '__pow', '__unm', '__idiv', '__concat', '__len', '__call' }
function H.inherit(C)
    for _, m in ipairs(MM) do
        if not own[C][m] then
            local v, B = nil, bases[C]
            while B and v == nil do
                if own[B][m] then v = rawget(B, m) end
                B = bases[B]
            end
            rawset(C, m, v)
        end
    end
end
function H.get(path)
    local v = _G
    for p in path:gmatch('[^.]+') do
        local t = type(v)
        if t ~= 'table' and t ~= 'userdata' then return nil end
        v = v[p]
    end
    return v
end
function H.set(path, value)
    local t, last = _G, nil
    for p in path:gmatch('[^.]+') do
        if last then
            local n = t[last]
            if n == nil then n = {}; t[last] = n end
            t = n
        end
        last = p
    end
    t[last] = value
end
function H.traceback(m) return debug.traceback(tostring(m), 2) end
csload = wrap(csload)
table.insert(package.searchers, 2, function(name) return csload(name) end)
return H
";
        const int Magic = 0x746f6c75;
        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();

        public ObjectTranslator translator = new ObjectTranslator();

        /// <summary>
        /// Gives the bytes of a Lua file ("Main.lua", "Common/define.lua": require's dots become
        /// '/'), or null when there is none. DoFile, Require and Lua's require use it. Defaults
        /// to reading the file from disk.
        /// </summary>
        public Func<string, byte[]> Loader = name => File.Exists(name) ? File.ReadAllBytes(name) : null;

        internal readonly Lua L;
        readonly List<KeraLua.LuaFunction> callbacks = new List<KeraLua.LuaFunction>();
        readonly Dictionary<Type, Type> bases = new Dictionary<Type, Type>();
        readonly Dictionary<Type, int> classes = new Dictionary<Type, int>();
        readonly Dictionary<Type, int> metas = new Dictionary<Type, int>();
        readonly List<int> modules = new List<int>();
        readonly ConcurrentQueue<int> released = new ConcurrentQueue<int>();
        readonly int errRef, helperRef, cacheRef, traceRef;
        int current;
        bool closed;

        public LuaState()
        {
            L = new Lua();
            states[L.Handle] = this;
            L.NewTable();
            errRef = L.Ref(LuaRegistry.Index);
            L.NewTable();
            L.NewTable();
            PushString("v");
            L.SetField(-2, "__mode");
            L.SetMetaTable(-2);
            cacheRef = L.Ref(LuaRegistry.Index);
            if (L.LoadBuffer(Encoding.UTF8.GetBytes(Boot), "=tolua") != LuaStatus.OK)
            {
                throw new LuaException(ToLua.ToStr(L, -1));
            }
            L.RawGetInteger(LuaRegistry.Index, errRef);
            PushNative(L, OnCollect);
            PushNative(L, Load);
            if (L.PCall(3, 1, 0) != LuaStatus.OK)
            {
                throw new LuaException(ToLua.ToStr(L, -1));
            }
            helperRef = L.Ref(LuaRegistry.Index);
            PushHelper("traceback");
            traceRef = L.Ref(LuaRegistry.Index);
            classes[typeof(object)] = NewClass();
            current = classes[typeof(object)];
            RegFunction("__tostring", ToStringOf);
            current = 0;
        }

        internal static LuaState Get(IntPtr L)
        {
            return states[Lua.FromIntPtr(L).MainThread.Handle];
        }

        /// <summary>Nothing is left to start: the constructor opened the libraries and the loader.</summary>
        public void Start()
        {
        }

        public void Dispose()
        {
            if (!closed)
            {
                closed = true;
                states.Remove(L.Handle);
                L.Close();
                callbacks.Clear();
            }
        }

        /// <summary>Opens a table of the current module (null: the globals); dots nest tables.</summary>
        public void BeginModule(string name)
        {
            PushModule();
            if (name != null)
            {
                foreach (string part in name.Split('.'))
                {
                    PushString(part);
                    L.RawGet(-2);
                    if (L.Type(-1) != LuaType.Table)
                    {
                        L.Pop(1);
                        L.NewTable();
                        PushString(part);
                        L.PushCopy(-2);
                        L.RawSet(-4);
                    }
                    L.Remove(-2);
                }
            }
            modules.Add(L.Ref(LuaRegistry.Index));
        }

        public void EndModule()
        {
            L.Unref(LuaRegistry.Index, modules[modules.Count - 1]);
            modules.RemoveAt(modules.Count - 1);
        }

        /// <summary>
        /// Opens the class table of type t under name (default t.Name) in the current module.
        /// Lookups that miss go on to the nearest registered type among baseType and its bases.
        /// </summary>
        public void BeginClass(Type t, Type baseType, string name = null)
        {
            if (!classes.TryGetValue(t, out current))
            {
                current = classes[t] = NewClass();
            }
            bases[t] = baseType;
            PushModule();
            PushString(name ?? t.Name);
            PushRef(current);
            L.RawSet(-3);
            L.Pop(1);
        }

        public void EndClass()
        {
            current = 0;
            Link();
        }

        public void BeginEnum(Type t)
        {
            BeginClass(t, t.BaseType);
        }

        public void EndEnum()
        {
            EndClass();
        }

        public void BeginStaticLibs(string name)
        {
            current = NewClass();
            PushModule();
            PushString(name);
            PushRef(current);
            L.RawSet(-3);
            L.Pop(1);
        }

        public void EndStaticLibs()
        {
            current = 0;
        }

        /// <summary>A function (or metamethod such as __eq, __tostring, __add) of the open table.</summary>
        public void RegFunction(string name, LuaCSFunction func)
        {
            int top = Begin();
            PushHelper("func");
            if (current != 0)
            {
                PushRef(current);
            }
            else
            {
                PushModule();
            }
            PushString(name);
            PushFunction(func);
            Call(top, 3);
        }

        /// <summary>A field or property: getter(self), setter(self, value); no setter = read-only.</summary>
        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            int top = Begin();
            PushHelper("var");
            PushRef(current);
            PushString(name);
            PushFunction(get);
            PushFunction(set);
            Call(top, 4);
        }

        public void RegConstant(string name, double value)
        {
            int top = Begin();
            PushHelper("const");
            PushRef(current);
            PushString(name);
            ToLua.PushNumber(L, value);
            Call(top, 3);
        }

        public void DoString(string chunk, string chunkName = "LuaState.DoString")
        {
            Run(Encoding.UTF8.GetBytes(chunk), chunkName);
        }

        public void DoFile(string fileName)
        {
            string file = fileName.EndsWith(".lua") ? fileName : fileName + ".lua";
            byte[] code = Loader(file);
            if (code == null)
            {
                throw new LuaException("cannot open " + file);
            }
            Run(code, "@" + file);
        }

        /// <summary>Lua's require(name): the module runs once and stays in package.loaded.</summary>
        public void Require(string name)
        {
            int top = Begin();
            L.PushGlobalTable();
            PushString("require");
            L.RawGet(-2);
            L.Remove(-2);
            PushString(name);
            Call(top, 1);
        }

        /// <summary>The value at a dotted path such as "RalraTo.AppConst", converted as by LuaFunction.Call.</summary>
        public object this[string fullPath]
        {
            get
            {
                int top = Begin();
                PushHelper("get");
                PushString(fullPath);
                object[] r = Call(top, 1);
                return r == null ? null : r[0];
            }
            set
            {
                int top = Begin();
                PushHelper("set");
                PushString(fullPath);
                ToLua.PushAny(L, value);
                Call(top, 2);
            }
        }

        public LuaFunction GetFunction(string name)
        {
            return this[name] as LuaFunction;
        }

        public LuaTable GetTable(string name)
        {
            return this[name] as LuaTable;
        }

        /// <summary>lua_gc: LUA_GCCOLLECT collects, LUA_GCCOUNT gives the memory in use in KB.</summary>
        public int LuaGC(LuaGCOptions what, int data = 0)
        {
            ReleaseRefs();
            return L.GarbageCollector((KeraLua.LuaGC)what, data);
        }

        internal int PushError(Lua l, string message)
        {
            l.RawGetInteger(LuaRegistry.Index, errRef);
            ToLua.PushString(l, message ?? "error");
            return 2;
        }

        internal void Release(int reference, bool finalizing)
        {
            if (finalizing)
            {
                released.Enqueue(reference);
            }
            else if (!closed)
            {
                L.Unref(LuaRegistry.Index, reference);
            }
        }

        internal bool Closed
        {
            get { return closed; }
        }

        /// <summary>Pushes the traceback handler; returns the top below it, for Call.</summary>
        internal int Begin()
        {
            ReleaseRefs();
            int top = L.GetTop();
            L.RawGetInteger(LuaRegistry.Index, traceRef);
            return top;
        }

        /// <summary>Calls the function above the handler with nargs; the results, or null for none.</summary>
        internal object[] Call(int top, int nargs)
        {
            if (L.PCall(nargs, -1, top + 1) != LuaStatus.OK)
            {
                string message = ToLua.ToStr(L, -1);
                L.SetTop(top);
                throw new LuaException(message);
            }
            int n = L.GetTop() - top - 1;
            object[] results = n > 0 ? new object[n] : null;
            for (int i = 0; i < n; i++)
            {
                results[i] = ToLua.ToAny(L, top + 2 + i);
            }
            L.SetTop(top);
            return results;
        }

        /// <summary>Pushes o as a userdata whose metatable is the class of its nearest registered type.</summary>
        internal void PushUserData(Lua l, object o)
        {
            int slot = translator.Slot(o);
            l.RawGetInteger(LuaRegistry.Index, cacheRef);
            if (l.RawGetInteger(-1, slot) == LuaType.UserData)
            {
                l.Remove(-2);
                return;
            }
            l.Pop(1);
            int owner = translator.NewOwner(slot);
            IntPtr p = l.NewUserData(12);
            Marshal.WriteInt32(p, Magic);
            Marshal.WriteInt32(p, 4, slot);
            Marshal.WriteInt32(p, 8, owner);
            l.RawGetInteger(LuaRegistry.Index, Meta(o.GetType()));
            l.SetMetaTable(-2);
            l.PushCopy(-1);
            l.RawSetInteger(-3, slot);
            l.Remove(-2);
        }

        /// <summary>The C# object of a userdata pushed by PushUserData, else null.</summary>
        internal object ToUserData(Lua l, int index)
        {
            IntPtr p = l.ToUserData(index);
            if (l.Type(index) != LuaType.UserData || (long)l.RawLen(index) != 12 || Marshal.ReadInt32(p) != Magic)
            {
                return null;
            }
            return translator.Get(Marshal.ReadInt32(p, 4));
        }

        void Run(byte[] code, string chunkName)
        {
            int top = Begin();
            if (L.LoadBuffer(NoBom(code), chunkName) != LuaStatus.OK)
            {
                string message = ToLua.ToStr(L, -1);
                L.SetTop(top);
                throw new LuaException(message);
            }
            Call(top, 0);
        }

        void ReleaseRefs()
        {
            int r;
            while (released.TryDequeue(out r))
            {
                if (!closed)
                {
                    L.Unref(LuaRegistry.Index, r);
                }
            }
        }

        int NewClass()
        {
            int top = Begin();
            PushHelper("class");
            L.PCall(0, 1, top + 1);
            int r = L.Ref(LuaRegistry.Index);
            L.SetTop(top);
            return r;
        }

        // Sets each class's Lua base to the nearest registered type above it, then copies the
        // metamethods it lacks from those bases (Lua looks metamethods up without __index).
        void Link()
        {
            metas.Clear();
            foreach (KeyValuePair<Type, int> c in classes)
            {
                Type b;
                bases.TryGetValue(c.Key, out b);
                while (b != null && !classes.ContainsKey(b))
                {
                    b = b.BaseType;
                }
                int top = Begin();
                PushHelper("link");
                PushRef(c.Value);
                if (b != null && b != c.Key)
                {
                    PushRef(classes[b]);
                }
                else
                {
                    L.PushNil();
                }
                Call(top, 2);
            }
            foreach (int c in classes.Values)
            {
                int top = Begin();
                PushHelper("inherit");
                PushRef(c);
                Call(top, 1);
            }
        }

        int Meta(Type t)
        {
            int r;
            if (metas.TryGetValue(t, out r))
            {
                return r;
            }
            r = classes[typeof(object)];
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
            {
                if (classes.ContainsKey(b))
                {
                    return metas[t] = classes[b];
                }
            }
            foreach (Type i in t.GetInterfaces())
            {
                if (classes.ContainsKey(i))
                {
                    r = classes[i];
                    break;
                }
            }
            return metas[t] = r;
        }

        void PushModule()
        {
            if (modules.Count > 0)
            {
                PushRef(modules[modules.Count - 1]);
            }
            else
            {
                L.PushGlobalTable();
            }
        }

        void PushRef(int reference)
        {
            L.RawGetInteger(LuaRegistry.Index, reference);
        }

        void PushString(string s)
        {
            ToLua.PushString(L, s);
        }

        void PushHelper(string name)
        {
            PushRef(helperRef);
            PushString(name);
            L.RawGet(-2);
            L.Remove(-2);
        }

        void PushFunction(LuaCSFunction func)
        {
            if (func == null)
            {
                L.PushNil();
                return;
            }
            PushNative(L, p =>
            {
                try
                {
                    return func(p);
                }
                catch (Exception e)
                {
                    return PushError(Lua.FromIntPtr(p), e.Message);
                }
            });
        }

        // The delegate is kept so that the GC never frees a callback that Lua still holds.
        void PushNative(Lua l, KeraLua.LuaFunction f)
        {
            callbacks.Add(f);
            l.PushCFunction(f);
        }

        int OnCollect(IntPtr p)
        {
            try
            {
                if (!closed)
                {
                    IntPtr u = Lua.FromIntPtr(p).ToUserData(1);
                    if (u != IntPtr.Zero && Marshal.ReadInt32(u) == Magic)
                    {
                        translator.Collected(Marshal.ReadInt32(u, 4), Marshal.ReadInt32(u, 8));
                    }
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        // The package.searchers entry: loads module name through Loader.
        int Load(IntPtr p)
        {
            Lua l = Lua.FromIntPtr(p);
            try
            {
                string file = ToLua.ToStr(l, 1).Replace('.', '/') + ".lua";
                byte[] code = Loader(file);
                if (code == null)
                {
                    ToLua.PushString(l, "\n\tno file '" + file + "' in LuaState.Loader");
                    return 1;
                }
                if (l.LoadBuffer(NoBom(code), "@" + file) != LuaStatus.OK)
                {
                    return PushError(l, ToLua.ToStr(l, -1));
                }
                return 1;
            }
            catch (Exception e)
            {
                return PushError(l, e.Message);
            }
        }

        static byte[] NoBom(byte[] code)
        {
            return code.Length >= 3 && code[0] == 0xEF && code[1] == 0xBB && code[2] == 0xBF ? code[3..] : code;
        }

        static int ToStringOf(IntPtr p)
        {
            LuaDLL.lua_pushstring(p, ToLua.ToObject(p, 1)?.ToString());
            return 1;
        }
    }
}
