/*
 * Pans and zooms the camera from mouse, wheel and touch input, and holds it inside bounds taken
 * from BoundsObj's collider. Start fixes the mode to BATTLE_SCENE, so moves are clamped to a box;
 * the SLG branch instead casts rays through the screen edges onto edge geometry and pushes the
 * camera back. A press records the pointer and the ground point under it. Each held frame moves
 * the camera by a scaled screen delta, and ProcessMouseFix then aligns it with the ground point
 * grabbed at the press. Release turns the last five drag steps into momentum, which
 * ProcessMouseMomentum spends with spring damping while no finger touches. ProcessMove is the
 * shared step that moves and clamps.
 */
using UnityEngine;
using System.Collections.Generic;

public class CocCameraControl : MonoBehaviour {

    public enum Mode
    {
        SLG,
        BATTLE_SCENE
    }

    public static CocCameraControl Active = null;

    void Awake()
    {
        if(Active == null)
        {
            Active = this;
        }
    }

    /// <summary>
    /// Pointer position from the previous drag frame, in screen pixels.
    /// </summary>
    private Vector2 LastMousePos;
    private Vector2 ScaleLastTouchPos1 = Vector2.zero;
    private Vector2 ScaleLastTouchPos2 = Vector2.zero;
    /// <summary>
    /// Ground point under the pointer at the press. ProcessMouseFix steers back toward it; if the
    /// press ray misses the ground, the older value stays.
    /// </summary>
    private Vector3 PressMouseWorldPos;

    private float mouseStartMoveTime = 0;

    public GameObject BoundsObj = null;

    /// <summary>
    /// Set on the first frame with two or more touches so the pinch baseline is captured once, and
    /// cleared when fewer touches remain.
    /// </summary>
    private bool isMouseZonnInited = false;
    /// <summary>
    /// Range kept for the accumulated zoom m_wheelScale; each step is cut so the total stays
    /// between -1 and 2.
    /// </summary>
    private float MinWheelScale = -1;
    private float MaxWheelScale = 2;
    /// <summary>
    /// World units of height change per unit of zoom.
    /// </summary>
    private float zoomYAdjusting = 5;

    private GameObject EdgeObj = null;
    private Transform CameraTran;
    private float GroundLeft;
    private float GroundRight;
    private float GroundTop;
    private float GroundBottom;
    private float GroundForward;
    private float GroundBack;

    private float m_wheelScale;

    private Mode selectMode;


    // Use this for initialization
    void Start()
    {
        CameraTran = transform;

        // The mode is fixed here, so the SLG branches below and in the zoom and move code are
        // never reached unless this line changes.
        selectMode = Mode.BATTLE_SCENE;

        if (selectMode == Mode.SLG)
        {
            // In SLG, GroundLeft holds the collider's largest x and GroundRight its smallest, with
            // the z range stored in GroundTop and GroundBottom.
            GroundLeft      = BoundsObj.GetComponent<Collider>().bounds.center.x + BoundsObj.GetComponent<Collider>().bounds.extents.x;
            GroundRight     = BoundsObj.GetComponent<Collider>().bounds.center.x - BoundsObj.GetComponent<Collider>().bounds.extents.x;
            GroundTop       = BoundsObj.GetComponent<Collider>().bounds.center.z - BoundsObj.GetComponent<Collider>().bounds.extents.z;
            GroundBottom    = BoundsObj.GetComponent<Collider>().bounds.center.z + BoundsObj.GetComponent<Collider>().bounds.extents.z;
        }
        else
        {
            // In battle mode x is held between GroundRight and GroundLeft and z between
            // GroundForward and GroundBack. The y range is centred on the box's y, with a
            // half-height taken from its z extent.
            GroundLeft      = BoundsObj.GetComponent<Collider>().bounds.center.x + BoundsObj.GetComponent<Collider>().bounds.extents.x;
            GroundRight     = BoundsObj.GetComponent<Collider>().bounds.center.x - BoundsObj.GetComponent<Collider>().bounds.extents.x;
            GroundTop       = BoundsObj.GetComponent<Collider>().bounds.center.y + BoundsObj.GetComponent<Collider>().bounds.extents.z;
            GroundBottom    = BoundsObj.GetComponent<Collider>().bounds.center.y - BoundsObj.GetComponent<Collider>().bounds.extents.z;
            GroundForward   = BoundsObj.GetComponent<Collider>().bounds.center.z - BoundsObj.GetComponent<Collider>().bounds.extents.z;
            GroundBack      = BoundsObj.GetComponent<Collider>().bounds.center.z + BoundsObj.GetComponent<Collider>().bounds.extents.z;
        }
    }

    public void ProcessMouseZoom()
    {
        //初始化
        if (Input.touchCount >= 2)
        {
            if (!this.isMouseZonnInited)
            {
                ScaleLastTouchPos1 = GameInput.GetMousePoint(0);
                ScaleLastTouchPos2 = GameInput.GetMousePoint(1);
                this.isMouseZonnInited = true;
            }
        }
        else
        {
            this.isMouseZonnInited = false;
        }

        float scaleAmtoin = 0;
        // Scrolling up gives a positive axis value and so a negative amount, which lowers the
        // camera.
        scaleAmtoin -= Input.GetAxis("Mouse ScrollWheel");
        if (Input.touchCount >= 2)
        {
            // Touch pinch replaces any wheel input.
            scaleAmtoin = 0;

            if (GameInput.OnHeld(0) && GameInput.OnHeld(1))
            {
                Vector2 deltaTouchPos1 = GameInput.GetMousePoint(0);
                Vector2 deltaTouchPos2 = GameInput.GetMousePoint(1);

                float currDistance = Vector2.Distance(deltaTouchPos2, deltaTouchPos1);
                float lastDistance = Vector2.Distance(ScaleLastTouchPos2, ScaleLastTouchPos1);

                // Ratio of the finger spread to the last spread. Fingers moving from 100 to 120 px
                // apart give -2 × 0.2 = -0.4, so spreading lowers the camera and pinching raises
                // it.
                scaleAmtoin = -2 * (((float)currDistance) / lastDistance - 1.0f);
            }
        }

        if (scaleAmtoin != 0)
        {
            if (m_wheelScale <= MaxWheelScale && m_wheelScale >= MinWheelScale)
            {
                float nextScale = m_wheelScale;

                // Cuts the step to the room left in the range; at m_wheelScale 1.8, a step of 0.5
                // becomes 0.2.
                if (scaleAmtoin >= (MaxWheelScale - nextScale))
                {
                    scaleAmtoin = (MaxWheelScale - nextScale);
                }

                if (scaleAmtoin <= (MinWheelScale - nextScale))
                {
                    scaleAmtoin = (MinWheelScale - nextScale);
                }

                {
                    // Moves back along the view axis; dividing by |forward.y| makes a
                    // downward-looking camera rise exactly 5 units per unit of amount, whatever
                    // its tilt, so 0.2 raises it by 1.
                    CameraTran.position += (-CameraTran.forward * zoomYAdjusting * scaleAmtoin / Mathf.Abs(CameraTran.forward.y));
                }

                m_wheelScale += scaleAmtoin;
                if (selectMode == Mode.SLG)
                {
                    ProcessAllEdgeBoundsLimit(CameraTran);
                }
                else
                {
                    ProcessBattleSceneBoundsLimit(CameraTran);
                }

                // Refreshes the baseline so the next frame's ratio compares against this frame,
                // not the start of the pinch.
                if (Input.touchCount >= 2)
                {
                    ScaleLastTouchPos1 = Input.GetTouch(0).position;
                    ScaleLastTouchPos2 = Input.GetTouch(1).position;
                }
            }
        }

    }

    /// <summary>
    /// Clamps each axis separately to the ranges set in Start and writes the position back once.
    /// </summary>
    public void ProcessBattleSceneBoundsLimit(Transform tran)
    {
        Vector3 pos = tran.position;
        if(pos.x < GroundRight)
        {
            pos.x = GroundRight;
        }
        if(pos.x > GroundLeft)
        {
            pos.x = GroundLeft;
        }
        if(pos.y > GroundTop)
        {
            pos.y = GroundTop;
        }
        if(pos.y < GroundBottom)
        {
            pos.y = GroundBottom;
        }
        if(pos.z < GroundForward)
        {
            pos.z = GroundForward;
        }
        if(pos.z > GroundBack)
        {
            pos.z = GroundBack;
        }
        tran.position = pos;
    }

    /// <summary>
    /// Casts rays from all four screen edges onto the edge layer and shifts the camera back by how
    /// far a hit lies past its limit. The right check runs after the left one and overwrites its x
    /// correction, and the bottom check likewise overwrites the top one's z. On a miss CountEdgePos
    /// leaves edgePos at zero, so that comparison is made against the origin.
    /// </summary>
    public void ProcessAllEdgeBoundsLimit(Transform tran)
    {
        Vector3 edgePos = Vector3.zero;
        Vector3 antiMovePos = Vector3.zero;

        //左
        CountEdgePos(BorderLine.LEFT, out edgePos);
        if (edgePos.x > GroundLeft)
        {
            antiMovePos.x = edgePos.x - GroundLeft;
        }

        //右
        CountEdgePos(BorderLine.RIGHT, out edgePos);
        if (edgePos.x < GroundRight)
        {
            antiMovePos.x = edgePos.x - GroundRight;
        }

        //上
        CountEdgePos(BorderLine.TOP, out edgePos);
        if (edgePos.z < GroundTop)
        {
            antiMovePos.z = edgePos.z - GroundTop;
        }

        //下
        CountEdgePos(BorderLine.BOTTOM, out edgePos);
        if (edgePos.z > GroundBottom)
        {
            antiMovePos.z = edgePos.z - GroundBottom;
        }

        tran.position -= antiMovePos;
    }


    //处理视角自动移动到边缘时，用拖动视野的方式自动归为到可视范围内
    //屏幕坐标的方向
    public void ProcessEdgeBoundsLimit(Transform tran, float xDirctor, float yDirctor)
    {
        // Only edges on the side the camera is moving toward are checked. Callers pass the negated
        // move vector, which is the camera's direction of travel, since ProcessMove subtracts the
        // vector from the position.
        Vector3 edgePos = Vector3.zero;
        Vector3 antiMovePos = Vector3.zero;

        if (xDirctor > 0)
        {
            CountEdgePos(BorderLine.LEFT, out edgePos);
            if (edgePos.x > GroundLeft)
            {
                antiMovePos.x = edgePos.x - GroundLeft;
            }
        }

        if (xDirctor < 0)
        {
            CountEdgePos(BorderLine.RIGHT, out edgePos);
            if (edgePos.x < GroundRight)
            {
                antiMovePos.x = edgePos.x - GroundRight;
            }
        }

        //上
        if (yDirctor < 0)
        {
            CountEdgePos(BorderLine.TOP, out edgePos);
            if (edgePos.z < GroundTop)
            {
                antiMovePos.z = edgePos.z - GroundTop;
            }
        }

        //下
        if (yDirctor > 0)
        {
            CountEdgePos(BorderLine.BOTTOM, out edgePos);
            if (edgePos.z > GroundBottom)
            {
                antiMovePos.z = edgePos.z - GroundBottom;
            }
        }

        tran.position -= antiMovePos;
    }

    //鼠标拖动的惯性
    Vector3 mMomentum = Vector3.zero;

    List<Vector3> mouseTrack = new List<Vector3>();
    /// <summary>
    /// Keeps only the five most recent drag steps and drops the oldest first.
    /// </summary>
    void AddMouseTrack(Vector3 track)
    {
        if (mouseTrack.Count < 5)
        {
            mouseTrack.Add(track);
        }
        else
        {
            mouseTrack.RemoveAt(0);
            mouseTrack.Add(track);
        }
    }
    public void ClearMouseTrack()
    {
        mouseTrack.Clear();
    }
    public void ClearMouseMomentum()
    {
        mMomentum = Vector3.zero;
    }

    /// <summary>
    /// Each Lerp adds track × 0.35 × 0.67, so the result is the sum of the steps times 0.2345; five
    /// steps of 0.1 in x give 0.117.
    /// </summary>
    Vector3 CountMouseTrackMomentum()
    {
        Vector3 vec = Vector3.zero;
        for (int i = 0; i < mouseTrack.Count; i++)
        {
            Vector3 track = mouseTrack[i];
            vec = Vector3.Lerp(vec, vec + track * 0.35f, 0.67f);
        }


        return vec;
    }

    bool IsNeedScroll = false;
    /// <summary>
    /// Runs only with no finger down and only after a release fast enough to set IsNeedScroll.
    /// </summary>
    public void ProcessMouseMomentum()
    {
        //惯性移动
        if (Input.touchCount <= 0 && IsNeedScroll)
        {
            if (mMomentum.magnitude > 0.01f)
            {
                //加一个减速的效果
                Vector3 scrollVecotr = NGUIMath.SpringDampen(ref mMomentum, 9, Time.deltaTime);

                // The scroll flags make ProcessMove cap each step by resolution.
                ProcessMove(scrollVecotr, -scrollVecotr.x, -scrollVecotr.z, true, true);

            }
            else
            {
                // Once momentum drops to 0.01 or below, the glide stops until the next release.
                IsNeedScroll = false;
            }
        }
    }

    bool IsMouseMoveEnable;
    public void DoMousePerssed()
    {
        // Cleared first, so a press that starts over the NGUI area leaves dragging off and the
        // held branch keeps retrying the press.
        IsMouseMoveEnable = false;

        if (!GlobalFunction.IsInNguiArea())
        {
            LastMousePos = GameInput.GetMousePoint(0);

            RaycastHit g_hit;
            Ray g_ray = this.gameObject.GetComponent<Camera>().ScreenPointToRay(LastMousePos);
            if (Physics.Raycast(g_ray, out g_hit, Mathf.Infinity, 1 << Global.LAYER_GROUND))
            {
                PressMouseWorldPos = g_hit.point;
            }

            // A new press cancels any glide still running and discards the old track.
            mMomentum = Vector3.zero;
            mouseStartMoveTime = Time.realtimeSinceStartup;

            IsMouseMoveEnable = true;
            IsNeedScroll = false;
            ClearMouseTrack();
        }
    }

    public void ProcessMouseMove()
    {
        //摄像机pan操作
        if (Input.touchCount >= 2)
        {
            IsMouseMoveEnable = false;
            return;
        }

        if (GameInput.OnPressed(0))
        {
            DoMousePerssed();
        }
        else if (GameInput.OnHeld(0))
        {
            if(IsMouseMoveEnable)
            {
                Vector2 curMouse = GameInput.GetMousePoint(0);
                Vector2 moveVector = LastMousePos - curMouse;
                // Screen delta since the last frame, put into x and z; the camera is moved by
                // minus this, so it travels opposite the finger.
                Vector3 fixVecotr = new Vector3(-moveVector.x, 0, -moveVector.y);
                
                // Scaled by frame time; a 30 px drag in a 0.02 s frame gives 0.2 units.
                fixVecotr *= Time.deltaTime / 3;

                ProcessMove(fixVecotr, -fixVecotr.x, -fixVecotr.z, true, false);

                AddMouseTrack(fixVecotr);

                LastMousePos = GameInput.GetMousePoint(0);
                // The delta move is followed in the same frame by the ground-point correction.
                ProcessMouseFix();
            }
            else
            {
                DoMousePerssed();
            }
        }
        else if (GameInput.OnReleased(0))
        {
            LastMousePos = GameInput.GetMousePoint(0);
            IsMouseMoveEnable = false;

            // Momentum is derived from the recent steps. The release threshold grows with the
            // width ratio, so the same flick may not glide on every resolution.
            mMomentum = CountMouseTrackMomentum();
            if (mMomentum.magnitude > 0.2f * GlobalFunction.GetRealResolutionWidthRatio())
            {
                IsNeedScroll = true;
            }
            else
            {
                IsNeedScroll = false;
            }
            ClearMouseTrack();
        }
    }

    public void ProcessMouseFix()
    {
        if (GameInput.OnHeld(0))
        {
            Vector2 curMouse = GameInput.GetMousePoint(0);

            Vector3 worldWPos = Vector3.zero;

            RaycastHit g_hit;
            Ray g_ray = this.gameObject.GetComponent<Camera>().ScreenPointToRay(curMouse);

            if (Physics.Raycast(g_ray, out g_hit, Mathf.Infinity, 1 << Global.LAYER_GROUND))
            {
                worldWPos = g_hit.point;
                // Only the horizontal offset is kept. Moving by minus this offset brings the
                // ground under the pointer back toward the point grabbed at the press.
                Vector3 posDiff = worldWPos - PressMouseWorldPos;

                posDiff.y = 0;

                Vector3 fixVecotr = new Vector3(posDiff.x, 0 , posDiff.z);

                ProcessMove(fixVecotr, -fixVecotr.x, -fixVecotr.z ,false, false);
            }
        }
    }

    /// <summary>
    /// xFix and yFix carry the direction of travel for the SLG edge check. Only the momentum path,
    /// with both flags set, caps a step at 0.4 divided by the resolution ratio per axis.
    /// </summary>
    private void ProcessMove(Vector3 fixVecotr, float xFix, float yFix, bool IsNeedSpeedFix, bool IsScroll)
    {
        float x = CameraTran.position.x;
        float z = CameraTran.position.z;

        float maxMoveDistanceWidth  = 0.4f * (1 / GlobalFunction.GetRealResolutionWidthRatio());
        float maxMoveDistanceHight  = 0.4f * (1 / GlobalFunction.GetRealResolutionHightRatio());

        float maxScrollMoveDistanceWidth = 1.5f / GlobalFunction.GetRealResolutionWidthRatio();
        float maxScrollMoveDistanceHight = 1.5f / GlobalFunction.GetRealResolutionHightRatio();

        //惯性拖动时，根据分辨率去限制每次的最大移动距离
        if (IsNeedSpeedFix && IsScroll)
        {
            fixVecotr.x = Mathf.Clamp(fixVecotr.x, -maxMoveDistanceWidth, maxMoveDistanceWidth);
            fixVecotr.z = Mathf.Clamp(fixVecotr.z, -maxMoveDistanceHight, maxMoveDistanceHight);
        }

        // The vector is subtracted, so positive components move the camera toward negative x and
        // z.
        CameraTran.position -= fixVecotr;

        if (selectMode == Mode.SLG)
        {
            ProcessEdgeBoundsLimit(CameraTran, xFix, yFix);
        }
        else
        {
            ProcessBattleSceneBoundsLimit(CameraTran);
        }
    }

    public enum BorderLine
    {
        LEFT,
        RIGHT,
        TOP,
        BOTTOM
    }

    /// <summary>
    /// 从摄像机方向检测某片边缘是否已经有cube物体
    /// </summary>
    private bool CheckBorderline(BorderLine type)
    {
        Vector3 ray = Vector3.zero;
        switch (type)
        {
            case BorderLine.LEFT:
                ray = new Vector3(0, Screen.height / 2, 0);
                break;

            case BorderLine.RIGHT:
                ray = new Vector3(Screen.width, Screen.height / 2, 0);
                break;

            case BorderLine.TOP:
                ray = new Vector3(Screen.width / 2, 0, 0);
                break;

            case BorderLine.BOTTOM:
                ray = new Vector3(Screen.width / 2, Screen.height, 0);
                break;
        }


        RaycastHit g_hit;
        Ray g_ray = this.gameObject.GetComponent<Camera>().ScreenPointToRay(ray);
        if (Physics.Raycast(g_ray, out g_hit, Mathf.Infinity, 1 << Global.LAYER_GROUND))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 从摄像机方向检测到边缘的点的坐标
    /// </summary>
    private bool CountEdgePos(BorderLine type, out Vector3 pos)
    {
        Vector3 ray = Vector3.zero;
        pos = Vector3.zero;

        switch (type)
        {
            case BorderLine.LEFT:
                ray = new Vector3(0, Screen.height / 2, 0);
                break;

            case BorderLine.RIGHT:
                ray = new Vector3(Screen.width, Screen.height / 2, 0);
                break;

            case BorderLine.TOP:
                ray = new Vector3(Screen.width / 2, Screen.height, 0);
                break;

            case BorderLine.BOTTOM:
                ray = new Vector3(Screen.width / 2, 0, 0);
                break;
        }

        RaycastHit g_hit;
        Ray g_ray = this.gameObject.GetComponent<Camera>().ScreenPointToRay(ray);
        if (Physics.Raycast(g_ray, out g_hit, Mathf.Infinity, 1 << Global.LAYER_EDGE))
        {
            pos = g_hit.point;
            return true;
        }

        return false;
    }
}
