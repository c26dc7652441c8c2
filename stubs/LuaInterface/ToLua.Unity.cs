// Stand-in for tolua's runtime (namespace LuaInterface), written from its callers in src/ over
// KeraLua (native Lua 5.4). This file: the part of ToLua that knows Unity's types. Vectors,
// colours and quaternions travel as plain Lua tables {x=,y=,z=,w=} / {r=,g=,b=,a=}; a
// UnityEngine.Object travels as userdata, and a destroyed one as nil.
using System;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    public static partial class ToLua
    {
        public static void Push(IntPtr L, Vector2 v)
        {
            PushFields(Lua.FromIntPtr(L), "xy", v.x, v.y);
        }

        public static void Push(IntPtr L, Vector3 v)
        {
            PushFields(Lua.FromIntPtr(L), "xyz", v.x, v.y, v.z);
        }

        public static void Push(IntPtr L, Vector4 v)
        {
            PushFields(Lua.FromIntPtr(L), "xyzw", v.x, v.y, v.z, v.w);
        }

        public static void Push(IntPtr L, Quaternion q)
        {
            PushFields(Lua.FromIntPtr(L), "xyzw", q.x, q.y, q.z, q.w);
        }

        public static void Push(IntPtr L, Color c)
        {
            PushFields(Lua.FromIntPtr(L), "rgba", c.r, c.g, c.b, c.a);
        }

        public static void Push(IntPtr L, UnityEngine.Object o)
        {
            PushAny(Lua.FromIntPtr(L), o);
        }

        /// <summary>Like CheckObject, but a destroyed Unity object gives null.</summary>
        public static object CheckUnityObject(IntPtr L, int index, Type t)
        {
            object o = CheckObject(L, index, t);
            return o is UnityEngine.Object u && u == null ? null : o;
        }

        /// <summary>A {x=,y=} table as a Vector2; nil gives zero.</summary>
        public static Vector2 ToVector2(IntPtr L, int index)
        {
            float[] f = Fields(Lua.FromIntPtr(L), index, "xy");
            return new Vector2(f[0], f[1]);
        }

        public static Vector3 ToVector3(IntPtr L, int index)
        {
            float[] f = Fields(Lua.FromIntPtr(L), index, "xyz");
            return new Vector3(f[0], f[1], f[2]);
        }

        /// <summary>An {r=,g=,b=,a=} table as a Color; a missing field is 0, a missing a is 1.</summary>
        public static Color ToColor(IntPtr L, int index)
        {
            float[] f = Fields(Lua.FromIntPtr(L), index, "rgba");
            return new Color(f[0], f[1], f[2], f[3]);
        }

        /// <summary>
        /// Each of these value types becomes a new table holding only its named fields and no
        /// metatable. tolua instead gives such values its Lua-side Vector3, Quaternion and Color
        /// classes, so the methods and operators those classes add are not found on these tables.
        /// </summary>
        static bool PushUnity(Lua l, object o)
        {
            switch (o)
            {
                case Vector2 v:
                    PushFields(l, "xy", v.x, v.y);
                    return true;
                case Vector3 v:
                    PushFields(l, "xyz", v.x, v.y, v.z);
                    return true;
                case Vector4 v:
                    PushFields(l, "xyzw", v.x, v.y, v.z, v.w);
                    return true;
                case Quaternion q:
                    PushFields(l, "xyzw", q.x, q.y, q.z, q.w);
                    return true;
                case Color c:
                    PushFields(l, "rgba", c.r, c.g, c.b, c.a);
                    return true;
                case UnityEngine.Object u when u == null:
                    l.PushNil();
                    return true;
            }
            return false;
        }

        static bool TryUnity(Lua l, int index, Type t, out object o)
        {
            float[] f;
            if (t == typeof(Vector2))
            {
                f = Fields(l, index, "xy");
                o = new Vector2(f[0], f[1]);
            }
            else if (t == typeof(Vector3))
            {
                f = Fields(l, index, "xyz");
                o = new Vector3(f[0], f[1], f[2]);
            }
            else if (t == typeof(Vector4))
            {
                f = Fields(l, index, "xyzw");
                o = new Vector4(f[0], f[1], f[2], f[3]);
            }
            else if (t == typeof(Quaternion))
            {
                f = Fields(l, index, "xyzw");
                o = new Quaternion(f[0], f[1], f[2], f[3]);
            }
            else if (t == typeof(Color))
            {
                f = Fields(l, index, "rgba");
                o = new Color(f[0], f[1], f[2], f[3]);
            }
            else
            {
                o = null;
            }
            return o != null;
        }

        static void PushFields(Lua l, string names, params float[] values)
        {
            l.CreateTable(0, names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                PushString(l, names.Substring(i, 1));
                PushNumber(l, values[i]);
                l.RawSet(-3);
            }
        }

        static float[] Fields(Lua l, int index, string names)
        {
            float[] f = new float[names.Length];
            if (names == "rgba")
            {
                f[3] = 1;
            }
            LuaType t = l.Type(index);
            if (t == LuaType.Nil || t == LuaType.None)
            {
                return f;
            }
            if (t != LuaType.Table)
            {
                throw ArgError(l, index, "table");
            }
            int table = l.AbsIndex(index);
            for (int i = 0; i < names.Length; i++)
            {
                PushString(l, names.Substring(i, 1));
                if (l.RawGet(table) != LuaType.Nil)
                {
                    f[i] = (float)l.ToNumber(-1);
                }
                l.Pop(1);
            }
            return f;
        }
    }
}
