/*
 * Forwards trigger-enter messages for an entity to a Lua function, passing the GameObject carried
 * in the message body.
 */
using UnityEngine;
using RalraTo;
using LuaInterface;
using RalraTo.Tool;

namespace RalraTo
{
        public class TriggerPart : Part
        {
            /// <summary>
            /// Null when none is given; trigger-enter messages are then ignored.
            /// </summary>
            LuaFunction _luaFucTriggerEnterCallBack;
            public TriggerPart(GameObject go, LuaFunction triggerEnter, MonoEntity entity)
            {
                _luaFucTriggerEnterCallBack = triggerEnter;
                SetEntity(entity);
            }
            public override void OnMessage(Message message)
            {
                switch (message.Name)
                {
                    case EntityMessageName.ENTITY_TRIGGERPART_TRIGGER_ENTER:
                        {
                            if (_luaFucTriggerEnterCallBack != null)
                            {
                                // Body is cast to GameObject, so a message whose Body holds
                                // another type throws here.
                                _luaFucTriggerEnterCallBack.Call((GameObject)(message.Body));
                            }
                            break;
                        }
                }
            }

            /// <summary>
            /// Drops the Lua function reference after the base cleanup, so no later message can
            /// call it.
            /// </summary>
            public override void OnRemove()
            {
                base.OnRemove();
                if(_luaFucTriggerEnterCallBack!=null)
                {
                    _luaFucTriggerEnterCallBack = null;
                }
            }
        }
}
