/*
 * Drives a virtual joystick knob from a left-side pointer or the WASD keys. Update accepts a press
 * that is not over UI, moves the stick root to the pointer once it has travelled more than 10
 * pixels, then shifts the knob by each pointer delta. A timed block clamps the knob to
 * moveMaxDistance and, past activationDistance, sends its direction on the ground plane to
 * EntityManager. Release, disable and destroy snap the knob back and tell Lua that movement
 * stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RalraTo;
using RalraTo.Manager;
using RalraTo.UI;

[RequireComponent(typeof(Image))]
public class UI_JoyStick : MonoBehaviour{

    Vector3 origin;
    Transform selfTransform;
    RectTransform joyStickRootTrans;
    /// <summary>
    /// updateLap is never assigned in this class, so it stays 0 and the timed block in Update runs
    /// every frame.
    /// </summary>
    float updateLap;
    float lastUpdateTime;
    float moveMaxDistance = 60f;
    float activationDistance = 2f;
    float distance;

    Vector2 deltaPos;

    public Vector3 _movePosNorm = new Vector3(0f, 0f, 0f);
    Vector3 joyStickRootOriPos;

    EntityManager m_entityManager = null;
    public EntityManager entityManager
    {
        get
        {
            if (m_entityManager == null)
            {
                m_entityManager = AppFacade.Instance.GetManager<EntityManager>(ManagerName.Entity);
            }

            return m_entityManager;
        }
    }

    public Vector3 movePosNorm
    {
        get
        {
            return _movePosNorm;
        }
        private set
        {
            _movePosNorm = value;
        }
    }

    /// <summary>
    /// Records whether Lua has heard of the current push, so VIRTURAL_STICK_CONTROL reaches Lua
    /// once per activation rather than every frame.
    /// </summary>
    bool lastDragState = false;
    Message cachedMoveMessage;

    /// <summary>
    /// isOnDrag: the knob was moved by pointer deltas since the last end; isDrag: a press was
    /// accepted; isDraging: that press has passed the 10-pixel threshold.
    /// </summary>
    bool isOnDrag = false;
    bool isDrag = false;
    bool isDraging = false;
    Vector3 dragLastPos = Vector3.zero;
    Vector3 dragDetalPos = Vector3.zero;

    /// <summary>
    /// -1 means the mouse position is read; 0 means touch 0 is read.
    /// </summary>
    private int _currentTouchIndex = -1;

    private Vector3 _pramVect3;

  

    void Awake()
    {
    }


    private void OnPointerDownDelegate(GameObject go)
    {

    }

    void OnDisable()
    {
        if (isOnDrag)
        {
            OnDragEndDelegate(null);
        }

        if (isDraging || isDrag)
        {
            isDrag = false;
            _currentTouchIndex = -1;
            isDraging = false;
            OnDragEndDelegate(this.gameObject);
            resetJoyStickOriPos();
        }
    }

    private void OnDragEndDelegate(GameObject go)
    {
        // selfTransform is set in Start, so calls made before Start send no stop message; the
        // argument is not used.
        if (null != selfTransform)
        {
            isOnDrag = false;
            selfTransform.localPosition = origin;
            LuaHelper.GetInterfaceManager().SendMessageToLua(EntityMessageName.VIRTURAL_STICK_CONTROL_STOP);
        }
    }

    private void OnDragDelegate(GameObject go, Vector2 delta)
    {       
        deltaPos = delta;
        isOnDrag = true;        
        // The screen-pixel delta is added unscaled to the knob's local position; the clamp in
        // Update limits the result.
        selfTransform.localPosition += new Vector3(deltaPos.x, deltaPos.y, 0f);
        stopAutoRunning();    
    }

    private void stopAutoRunning()
    {
        entityManager.MainPlayer.OnMessage(new Message(EntityMessageName.ENTITY_CANCEL_AUTO_MOVETO));
    }


    // Use this for initialization
    void Start () {
        origin = transform.localPosition;
        selfTransform = transform;
        joyStickRootTrans = transform.parent.GetComponent<RectTransform>();
        joyStickRootOriPos = joyStickRootTrans.anchoredPosition3D;
    }
	


	// Update is called once per frame
	void Update () {
        // On mobile a touch reaches here through Unity's simulated mouse button; only touch 0
        // counts, and only while no touch is tracked.
        if (Input.GetMouseButtonDown(0) && !UIManager.IsTouchOnUI)
        {
            if (Application.isMobilePlatform)
            {
                if (Input.touchCount > 0 && _currentTouchIndex == -1)
                {
                    if (Input.GetTouch(0).position.x < Screen.currentResolution.width * 0.5f)
                    {
                        isDrag = true;                        
                        _currentTouchIndex = 0;
                        dragLastPos = Input.GetTouch(0).position;
                    }
                }
            }
            else
            {
                // 568 is half of the 1136 reference width used in setJoyStickRootPos.
                if (Input.mousePosition.x < 568)
                {
                    isDrag = true;                    
                    dragLastPos = Input.mousePosition;                    
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            _currentTouchIndex = -1;
            isDrag = false;
            isDraging = false;
            OnDragEndDelegate(this.gameObject);
            resetJoyStickOriPos();
        }
        if (isDrag)
        {

            _pramVect3 = _currentTouchIndex == -1 ? Input.mousePosition : new Vector3(Input.GetTouch(_currentTouchIndex).position.x, Input.GetTouch(_currentTouchIndex).position.y);
            dragDetalPos = (_pramVect3 - dragLastPos);
            if (!isDraging)
            {                
                // dragLastPos stays at the press point until the threshold is crossed. Example:
                // press at (100, 200), move 8 px: nothing; 12 px: the root jumps to the pointer;
                // next frame at 15 px the knob moves the full 15 px.
                if (dragDetalPos.magnitude > 10f)
                {
                    isDraging = true;
                    setJoyStickRootPos(_pramVect3);
                }
            }
            else
            {
                OnDragDelegate(this.gameObject, dragDetalPos);
                dragLastPos = _pramVect3;
            }           
        }


        if (Time.realtimeSinceStartup - lastUpdateTime >= updateLap)
        {
            lastUpdateTime = Time.realtimeSinceStartup;
            distance = Vector3.Distance(selfTransform.localPosition, origin);
            if (distance >= moveMaxDistance)
            {
                // Scales the offset back onto the limit circle: an offset (90, 0) at distance 90
                // becomes (90, 0) * 60 / 90 = (60, 0).
                Vector3 pos = origin + (selfTransform.localPosition - origin) * moveMaxDistance / distance;
                selfTransform.localPosition = pos;
            }
            if (Vector3.Distance(selfTransform.localPosition, origin) > activationDistance)
            {
                _movePosNorm = selfTransform.localPosition - origin;
                _movePosNorm.Normalize();
                // Screen up becomes forward on the ground plane: a knob offset (0, 1) gives
                // direction (0, 0, 1).
                _movePosNorm.z = _movePosNorm.y;
                _movePosNorm.y = 0f;
                if (cachedMoveMessage == null)
                {
                    cachedMoveMessage = new Message(EntityMessageName.VIRTURAL_STICK_CONTROL, movePosNorm);
                }
                cachedMoveMessage.Body = movePosNorm;
                entityManager.OnMessage(cachedMoveMessage);
                if (!lastDragState)
                {
                    LuaHelper.GetInterfaceManager().SendMessageToLua(EntityMessageName.VIRTURAL_STICK_CONTROL);
                    lastDragState = true;
                }
            }
            else
            {
                // Inside the dead zone no move message is sent, and the next push beyond it
                // notifies Lua again.
                movePosNorm = Vector3.zero;
                lastDragState = false;
            }
            // keyboardUpdate starts by zeroing movePosNorm; the message body already holds a boxed
            // copy of the direction sent above.
            keyboardUpdate();
        }
    }

    private void resetJoyStickOriPos()
    {
        joyStickRootTrans.anchoredPosition3D = joyStickRootOriPos;
    }

    private void setJoyStickRootPos(Vector3 pos)
    {        
        if (Application.isMobilePlatform)
        {
            // On mobile the pixel position is mapped into a 1136-wide reference space: with width
            // 2272, touch (400, 300) places the root at (200, 150).
            float scaler = 1136f / Screen.currentResolution.width;
            joyStickRootTrans.anchoredPosition3D = pos * scaler;
        }
        else
        {
            joyStickRootTrans.anchoredPosition3D = pos;
        }
    }


    private int pressKey = 0;
    const int KEY_DOWN = 1;
    const int KEY_UP = 2;
    const int KEY_LEFT = 4;
    const int KEY_RIGHT = 8;
    private void addKey(int key)
    {
        if ((pressKey & key) != key)
        {
            pressKey |= key;             
        }
    }
    private void subKey(int key)
    {
        // XOR runs only when the bit is set, so it always clears and never sets a bit.
        if ((pressKey & key) == key)
        {
            pressKey = pressKey ^ key;
        }
    }
    private bool hasKey(int key)
    {
        if ((pressKey & key) != key)
        {
            return false;
        }
        return true;
    }

    private void keyboardUpdate()
    {
        movePosNorm = Vector3.zero;
        float h = 0, v = 0;
        bool needSetPos = false;
        int lasterPressKey = pressKey;//记录一下上次按下的键盘如果连续两次都没按下，就不重复发送dragEnd事件了
        if (Input.GetKey(KeyCode.W))
        {
            addKey(KEY_UP);
            needSetPos = true;
        }
        else
        {
            subKey(KEY_UP);
        }
        if (Input.GetKey(KeyCode.S))
        {
            addKey(KEY_DOWN);
            needSetPos = true;
        }
        else
        {
            subKey(KEY_DOWN);
        }
        if (Input.GetKey(KeyCode.A))
        {
            addKey(KEY_LEFT);
            needSetPos = true;
        }
        else
        {
            subKey(KEY_LEFT);
        }
        if (Input.GetKey(KeyCode.D))
        {
            addKey(KEY_RIGHT);
            needSetPos = true;
        }
        else
        {
            subKey(KEY_RIGHT);
        }
        // Later checks win for opposite keys: W with S gives v = -45, A with D gives h = 45.
        // Diagonals sit about 63.6 units out, so the next timed clamp pulls them to 60.
        if (hasKey(KEY_UP))
        {
            v = 45;
        }
        if (hasKey(KEY_DOWN))
        {
            v = -45;
        }
        if (hasKey(KEY_LEFT))
        {
            h = -45;
        }
        if (hasKey(KEY_RIGHT))
        {
            h = 45;
        }
        if (needSetPos)
        {
            RectTransform rtf = selfTransform as RectTransform;
            // The knob is placed directly at ±45 units; the timed block of the next Update
            // measures that against origin and sends the move.
            rtf.anchoredPosition = new Vector2(h, v);

            if (pressKey == 0 && lasterPressKey != pressKey)
            {
                OnDragEndDelegate(null);
            }
        }
        else if (!isOnDrag)
        {
            if (lasterPressKey != pressKey)
            {
                OnDragEndDelegate(null);
            }
        }
    }    

    private void OnApplicationPause(bool pauseStatus)
    {
        Debug.LogError("OnApplicationPause:" + pauseStatus);
    }

    void OnDestroy()
    {
        OnDragEndDelegate(null);
    }
}
