/*
 * Holds one unit of thread work: input Value, target ThreadNO, a callback taking an object and a
 * string, and Result and StrError fields.
 */
using System;
using RalraTo;

namespace RalraTo
{
    //action 动作类
    public class ThreadAction
    {
        public object Value;
        public Action<object, string> CallBack;
        public ThreadConst ThreadNO = ThreadConst.UNKOWN; //线程
        public object Result;
        public string StrError = null;

        public ThreadAction(ThreadConst no, object value, Action<object, string> callback)
        {
            this.ThreadNO = no;
            this.Value = value;
            this.CallBack = callback;
        }
    }
}
