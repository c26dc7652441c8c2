/*
 * Moves a pooled projectile from its caster toward either a live target transform or a fixed world
 * point. On arrival it invokes a hit callback, and on arrival or when its lifetime runs out it
 * returns itself to AssetPool. One of the two Init overloads must run before Update, because
 * Update reads the transform, speed and spawn time they set. Running Init again resets the
 * lifetime clock, so a pooled instance can be reused.
 */
using UnityEngine;
using RalraTo;

public class FollowTargetBullet : MonoBehaviour {

    private Transform casterTrans = null;
    private Transform targetTrans = null;
    private Vector3 targetPosition;
    private bool toTargetPos = false;
    private Vector3 targetPoint = Vector3.zero;
    private Transform selfTrans;
    private float speed;
    private float lifeTime = 5.0f;
    private float spawnTime;
    private float moveDis;
    private DelayCallFuncMgr.CallbackFunc callBackFunc;
    private SubActionData[] hitAction;
    private int skillId;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Homing mode: the target transform is read again every frame, so the bullet follows the
    /// target as it moves.
    /// </summary>
    public void Init(Transform caster, Transform target, float vel, DelayCallFuncMgr.CallbackFunc callBackFunc, SubActionData[] actionData, int skillId,float lifeTime, float deltaY = 1.0f)
    {
        this.casterTrans = caster;
        this.lifeTime = lifeTime;
        this.targetTrans = target;
        this.toTargetPos = false;
        this.speed = vel;
        this.selfTrans = transform;
        this.spawnTime = Time.time;
        this.callBackFunc = callBackFunc;
        this.hitAction = actionData;
        this.skillId = skillId;

        // Spawns deltaY units above the caster, facing the same way as the caster.
        selfTrans.position = casterTrans.position + Vector3.up * deltaY;
        selfTrans.eulerAngles = casterTrans.eulerAngles;
    }

    /// <summary>
    /// Point mode: flies to a fixed world position, and on arrival passes the bullet itself to the
    /// callback as the hit object.
    /// </summary>
    public void Init(Transform caster, Vector3 targetPos, float vel, DelayCallFuncMgr.CallbackFunc callBackFunc, SubActionData[] actionData, int skillId, float lifeTime, float deltaY = 1.0f)
    {
        this.casterTrans = caster;
        this.lifeTime = lifeTime;
        this.targetTrans = null;
        this.targetPosition = targetPos;
        this.toTargetPos = true;
        this.speed = vel;
        this.selfTrans = transform;
        this.spawnTime = Time.time;
        this.callBackFunc = callBackFunc;
        this.hitAction = actionData;
        this.skillId = skillId;

        selfTrans.position = casterTrans.position + Vector3.up * deltaY;
        selfTrans.eulerAngles = casterTrans.eulerAngles;
    }
	
	// Update is called once per frame
	void Update () {
        Debug.LogError("Time.time=" + Time.time + "    spawnTime=" + spawnTime + "     lifeTime=" + lifeTime);
        if (Time.time - spawnTime >= lifeTime)
        {
            Debug.LogError("1111111");
            AssetPool.Instance.Despawn(this.gameObject);
            return;
        }

        // Distance covered this frame; for example, speed 10 at 0.02 s per frame gives 0.2 units.
        moveDis = speed * Time.deltaTime;

        // Covers homing mode when the target was never set or has been destroyed, since Unity's ==
        // treats destroyed objects as null; the bullet keeps flying straight along its facing
        // until its lifetime expires.
        if (!toTargetPos && null == targetTrans)
        {
            Debug.LogError("no target");
            selfTrans.Translate(Vector3.forward * moveDis);
            return;
        }

        if (null != targetTrans)
        {
            // Aims one unit above the target's pivot.
            targetPoint = targetTrans.position + Vector3.up;
        }
        else
        {
            targetPoint = targetPosition;
        }

        // Counts as arrival once the remaining distance fits in this frame's step, so the bullet
        // never overshoots and circles the point.
        if (Vector3.Distance(targetPoint, selfTrans.position) <= moveDis)
        {
            Debug.LogError("2222222");
            if (null != targetTrans)
            {
                callBackFunc(hitAction, targetTrans.gameObject, casterTrans.gameObject, skillId);
            }
            else
            {
                callBackFunc(hitAction, this.gameObject, casterTrans.gameObject, skillId);
            }
            AssetPool.Instance.Despawn(this.gameObject);
            return;
        }

        // Turns to face the point each frame, then steps along its own local forward axis.
        selfTrans.LookAt(targetPoint);
        selfTrans.Translate(Vector3.forward * moveDis);

    }
}
