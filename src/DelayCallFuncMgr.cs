/*
 * Declares just a callback type: sub-actions, target, caster, skill id.
 */
using UnityEngine;

public class DelayCallFuncMgr
{
    public delegate void CallbackFunc(SubActionData[] actionData, GameObject target, GameObject caster, int skillId);
}
