/*
 * Animates one floating HUD number or icon configured by the HUDRoot.Instance.animationDefineList
 * entry picked by type. Init sets start colour, scale, angle, position and velocity. Update does
 * nothing until Init has run; afterwards it either retires the object once its lifetime has passed
 * or calls OnUpdate, which drives scale, colour, position and rotation from curves sampled at
 * seconds since Init. Positions go from a scene-camera viewport point to world space through the
 * UI camera.
 */
using UnityEngine;
using UnityEngine.UI;
using RalraTo;
using RalraTo.Manager;

public class HudTextEntity : MonoBehaviour {

    public GameObject entityGb;
    //记忆显示是间
    public float startTime;

    //停止时间
    public float stay;

    //正在做偏移
    public float offset;

    //真实偏移时间
    public float val;

    //数字
    public Text label;
    public Image image;
    public Transform cachedTransform;
    public Vector3 initScale;
    public int type = 0;
    public float randomValue = 0.0f;
    /// <summary>
    /// CheckIfDead starts the lifetime countdown here; stay delays only death, because the curves
    /// still run from startTime.
    /// </summary>
    public float movementStart
    {
        get
        {
            return startTime + stay;
        }
    }
    public Vector3 vec3_FollowWorldPoint = Vector3.zero;
    private Vector3 deltaVecByVelocity = Vector3.zero;
    public Vector3 velocity = Vector3.zero;
    public Camera UICamera = null;
    public Camera _cameraScene = null;

    public Transform targetTransform;
    private bool hasInit = false;
    private GameObjectPool goPool;
    
    #region unity methods
    public void Init(int type, Transform tr, Transform targetTrans, Camera uicamera, GameObjectPool goPool)
    {
        this.goPool = goPool;

        // The scene camera is the EntityManager's MainCamera; when it is null no viewport point is
        // taken and the start position comes from startOffset alone.
        EntityManager entityManager = AppFacade.Instance.GetManager<EntityManager>(ManagerName.Entity);
		_cameraScene = entityManager.MainCamera;

        this.type = type;
        cachedTransform = tr;
        UICamera = uicamera;
        // Text and Image are looked up on the transform first, then in its children; either may
        // stay null, and the colour updates skip a null one.
        label = cachedTransform.GetComponent<Text>();
        if (null == label)
            label = cachedTransform.GetComponentInChildren<Text>();

        image = cachedTransform.GetComponent<Image>();
        if (null == image)
            image = cachedTransform.GetComponentInChildren<Image>();

        // startTime, offset and the accumulated velocity displacement are reset, so an object
        // reused from a pool restarts its curves and motion from zero.
        startTime = Time.realtimeSinceStartup;
        offset = 0.0f;
        deltaVecByVelocity = Vector3.zero;
        targetTransform = targetTrans;

        if (null != label)
        {
            label.color = HUDRoot.Instance.animationDefineList[type].startColor;
        }
        this.type = type;

        // The target's viewport point, given a scene camera, is taken before the start position is
        // built. A followTarget entry starts from the viewport origin plus startOffset instead.
        if (null != _cameraScene)
            vec3_FollowWorldPoint = _cameraScene.WorldToViewportPoint(targetTransform.position);

        // HardInjury takes the configured startScale and HPGun unit scale; other types keep the
        // transform's current scale. initScale is always one, so the scale curve's value becomes
        // the final scale.
        if (type == (int)HUDAnimationDefine.HUDType.HardInjury)	//なり受伤
        {
            cachedTransform.localScale = HUDRoot.Instance.animationDefineList[type].startScale;
        }
        else if (type == (int)HUDAnimationDefine.HUDType.HPGun
            )
        {
            cachedTransform.localScale = Vector3.one;
        }
        else
        {
        }
        initScale = new Vector3(1.0f, 1.0f, 1.0f);

        cachedTransform.localEulerAngles = HUDRoot.Instance.animationDefineList[type].startAngle;
        Vector3 startpos = Vector3.zero;

		if(HUDRoot.Instance.animationDefineList[type].followTarget)
        {
		}
        else if(null != _cameraScene)
        {
			startpos = vec3_FollowWorldPoint;
		}
		// startOffset is added in viewport units and z is then zeroed, dropping the scene depth:
		// point (0.5, 0.5, 12) with offset (0, 0.1, 0) becomes (0.5, 0.6, 0) before the UI camera
		// maps it to world space.
		startpos += HUDRoot.Instance.animationDefineList[type].startOffset;
		startpos.z = 0.0f;
        cachedTransform.position = uicamera.ViewportToWorldPoint(startpos);

        // x and y are drawn independently between minVelocity and maxVelocity; z is always zero.
        if (HUDRoot.Instance.animationDefineList[type].useRandomStartVelocity)
        {
            velocity = new Vector3(Random.Range(HUDRoot.Instance.animationDefineList[type].minVelocity.x, HUDRoot.Instance.animationDefineList[type].maxVelocity.x),
                                   Random.Range(HUDRoot.Instance.animationDefineList[type].minVelocity.y, HUDRoot.Instance.animationDefineList[type].maxVelocity.y),
                                   0.0f);
        }
        else
        {
            velocity = new Vector3(HUDRoot.Instance.animationDefineList[type].startVelocity.x, HUDRoot.Instance.animationDefineList[type].startVelocity.y, 0.0f);
        }

        hasInit = true;

    }

    /// <summary>
    /// 是否需要删除自身
    /// </summary>
    /// <returns></returns>
    public bool CheckIfDead()
    {
        float currentTime = Time.realtimeSinceStartup;
        // A lifeTime of zero or less never expires here. Example: startTime 10, stay 0.5 and
        // lifeTime 1 mean death once the clock passes 11.5.
        if (HUDRoot.Instance.animationDefineList[type].lifeTime > 0)
        {
            float shuaichufa = currentTime - movementStart;
            if (shuaichufa > HUDRoot.Instance.animationDefineList[type].lifeTime)
            {
                return true;
            }
        }
        return false;
    }

    void Update()
    {
        if (hasInit == true)
        {
            if (CheckIfDead())
            {
                DestoryThis();
            }
            else
            {
                OnUpdate();
            }
        }
    }

    public void OnUpdate()
    {
        float time = Time.realtimeSinceStartup;
        // Curves are sampled at time since Init, so the stay period is part of their timeline.
        float deltaTime = time - startTime;

        // The follow point is refreshed each frame while a target and a scene camera exist, so the
        // offset and velocity paths track a moving target.
        if (null != targetTransform && _cameraScene != null)
        {
            vec3_FollowWorldPoint = _cameraScene.WorldToViewportPoint(
                                        targetTransform.position);
        } 

        if (HUDRoot.Instance.animationDefineList[type].scale == true)
        {
            float evaluateScale = HUDRoot.Instance.animationDefineList[type].scaleCurve.Evaluate(deltaTime);
            cachedTransform.localScale = initScale * evaluateScale;
        }

        float colorratio = 0;
        if (HUDRoot.Instance.animationDefineList[type].changeColor == true)
        {
            colorratio = HUDRoot.Instance.animationDefineList[type].colorCurves.Evaluate(deltaTime);
            // Linear blend by the curve value: 0 gives startColor, 1 gives endColor, 0.5 the
            // midpoint; label and image get the same colour.
            Color lerpColor = HUDRoot.Instance.animationDefineList[type].startColor +
                            (HUDRoot.Instance.animationDefineList[type].endColor 
                            - HUDRoot.Instance.animationDefineList[type].startColor) * colorratio;

            if (null != label)
            {
                label.color = lerpColor;
            }
            if (null != image)
            {
                image.color = lerpColor;
            } 
        }

        // Curve offsets apply only when the entry does not follow its target: the follow point
        // with z zeroed, plus startOffset, plus the offsetX and offsetY curve values, all in
        // viewport units.
        if (HUDRoot.Instance.animationDefineList[type].followTarget == false)
        {            
            if (HUDRoot.Instance.animationDefineList[type].offset == true)
            {
                Vector3 offsetPos = vec3_FollowWorldPoint;
                offsetPos.z = 0.0f;
                offsetPos += HUDRoot.Instance.animationDefineList[type].startOffset;
                offsetPos += new Vector3(HUDRoot.Instance.animationDefineList[type].offsetX.Evaluate(deltaTime),
                                         HUDRoot.Instance.animationDefineList[type].offsetY.Evaluate(deltaTime),
                                         0.0f);

                cachedTransform.position = UICamera.ViewportToWorldPoint(offsetPos);
            }
        }

        // The rotation curves replace the whole angle, overriding startAngle from Init.
        if (HUDRoot.Instance.animationDefineList[type].rotate == true)
        {
            cachedTransform.localEulerAngles = new Vector3(HUDRoot.Instance.animationDefineList[type].rotateX.Evaluate(deltaTime),
                                                        HUDRoot.Instance.animationDefineList[type].rotateY.Evaluate(deltaTime),
                                                        HUDRoot.Instance.animationDefineList[type].rotateZ.Evaluate(deltaTime));
        }

        // Runs after the offset path, so this position wins when both are enabled. It integrates
        // with Time.deltaTime rather than real time: with gravity -10, velocity.y 5 and a 0.1 s
        // frame, velocity.y becomes 4 and the displacement grows by 0.4 world units. Here
        // startOffset is added in world units, not viewport units.
        if (HUDRoot.Instance.animationDefineList[type].useVelocityType)
        {

            velocity += Vector3.up * HUDRoot.Instance.animationDefineList[type].gravity * Time.deltaTime;

            deltaVecByVelocity += velocity * Time.deltaTime;
            Vector3 hudOffset = UICamera.ViewportToWorldPoint(vec3_FollowWorldPoint) + deltaVecByVelocity + HUDRoot.Instance.animationDefineList[type].startOffset;
            hudOffset.z = 0.0f;
            cachedTransform.position = hudOffset;
        }
    }
    #endregion

    public void DestoryThis()
    {
        // hasInit is cleared first so Update stops animating before the object is pooled or
        // destroyed.
        hasInit = false;
        if (cachedTransform != null)
        {
            if (AssetPool.Instance.HasPool(cachedTransform.gameObject.name))
            {
                AssetPool.Instance.Despawn(cachedTransform.gameObject);
            }
            else
            {
                Destroy(cachedTransform.gameObject);
            }
        }
    }
}
