/*
 * Tilts this object's rotation each frame from the device accelerometer. Update clamps the raw
 * reading and keeps a gravity vector g that ignores small jitter. From g it derives a pitch
 * direction, with the angle to forward clamped to 80–100 degrees, and a roll angle clamped to ±15
 * degrees, and combines them into a target orientation. The target's x, y and z components are
 * then handled in that order. Each block eases the transform a small step toward a quaternion
 * built from the current rotation, so each block starts from what the one before it wrote.
 */
using UnityEngine;

public class GSensorContoller : MonoBehaviour {
    Transform myTransform;

    float x, y, z;
    /// <summary>
    /// Gravity direction after filtering; it stays zero until the first Update, and the check below
    /// uses that zero to accept the first reading unconditionally.
    /// </summary>
    private Vector3 g;
    float theta,phi;


    /// <summary>
    /// Roll in degrees, signed by g.x and clamped to ±15.
    /// </summary>
    float turnAngle;
    float MoveX, MoveY;

    float cross_x,cross_y;


    private Transform TrueTransform;

    private float InputX;
    private float InputY;
    private float InputZ;

    /// <summary>
    /// For each axis, the goal quaternion that axis block built on its last run.
    /// </summary>
    private Quaternion CameraRotationX;
    private Quaternion CameraRotationY;
    private Quaternion CameraRotationZ;

    private Quaternion TargetTurnRotation;

    /// <summary>
    /// Slerp fraction per second: at 60 fps each axis block moves about 0.25 × 0.0167 ≈ 0.004 of
    /// the way to its goal per frame.
    /// </summary>
    private float RotateSpeed = 0.25f;

    void Awake() {
        myTransform = transform;
        // Both fields hold the same Transform, so a rotation written through myTransform is what
        // TrueTransform.rotation returns in the next block.
        TrueTransform = transform;
    }
    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        // x and y are clamped to ±0.2, so a reading of 0.5 becomes 0.2 while −0.1 passes through
        // unchanged.
        if (Input.acceleration.x > 0.2f)
        {
            InputX = 0.2f;
        }
        else if (Input.acceleration.x < -0.2f)
        {
            InputX = -0.2f;
        }
        else if(Input.acceleration.x > -0.2f || Input.acceleration.x < 0.2f)
        {
            InputX = Input.acceleration.x;
        }
        if (Input.acceleration.y > 0.2f)
        {
            InputY = 0.2f;
        }
        else if (Input.acceleration.y < -0.2f)
        {
            InputY = -0.2f;
        }
        else if (Input.acceleration.y > -0.2f || Input.acceleration.y < 0.2f)
        {
            InputY = Input.acceleration.y;
        }
        // z is treated asymmetrically: above 0.2 it becomes 0, below −0.2 it is held at −0.4,
        // otherwise it passes through; it is negated when accel is built.
        if (Input.acceleration.z > 0.2f)
        {
            InputZ = 0f;
        }
        else if (Input.acceleration.z < -0.2f)
        {
            InputZ = -0.4f;
        }
        else if (Input.acceleration.z > -0.2f || Input.acceleration.z < 0.2f)
        {
            InputZ = Input.acceleration.z;
        }


        Vector3 accel = new Vector3(InputX, InputY, -InputZ);
        // The gravity estimate is taken from the first reading, then only changes when the new
        // reading differs by more than 1 degree, which filters sensor jitter.
        if (g == Vector3.zero || Vector3.Angle(g, accel) > 1) {
            g = accel;
        }
        // Angle in degrees between gravity and forward, clamped to 80–100 so the pitch stays
        // within about 10 degrees of level.
        theta = Vector3.Angle(g, Vector3.forward);
        if (theta > 100.0f)
        {
            theta = 100.0f;
        }

        if (theta < 80.0f)
        {
            theta = 80.0f;
        }

        // Converts to radians as 180 minus the angle: 90 gives π/2, 80 gives 100° (≈1.745 rad) and
        // 100 gives 80° (≈1.396 rad).
        theta = Mathf.PI - Mathf.PI * (theta / 180.0f);

        // With phi fixed at 3π/2, cos(phi) is about 0 and sin(phi) is −1, so the look direction is
        // roughly (0, cos(theta), −1). For theta = 100°, cos(theta) ≈ −0.17, which looks about 10
        // degrees below level toward −Z.
        phi = Mathf.PI / 2 + Mathf.PI;
        x = Mathf.Sin(theta - Mathf.PI / 2) * Mathf.Cos(phi);
        y = Mathf.Cos(theta);
        z = Mathf.Sin(Mathf.PI / 2) * Mathf.Sin(phi);
        Quaternion quat = Quaternion.LookRotation(new Vector3(x, y, z), Vector3.up);
        //左右に何度傾けているか
        float n = Mathf.Sqrt(g.x * g.x + g.y * g.y);
        // n is the length of gravity in the x–y plane, and acos(−g.y/n) is the tilt away from
        // upright. Example: g = (0.1, −0.1, z) gives n ≈ 0.141 and acos(0.707) = 45°, made
        // positive by g.x and then clamped to 15. When n is 0, no roll is applied.
        if (n != 0) {
            turnAngle = Mathf.Acos(-g.y / n);
        } else {
            turnAngle = 0;
        }
        // Radians to degrees; a g.x of exactly 0 takes the negative sign.
        turnAngle = (turnAngle * 180) / Mathf.PI * (g.x > 0 ? 1 : -1);
        if (turnAngle > 15.0f)
        {
            turnAngle = 15.0f;
        }
        else if (turnAngle < -15.0f)
        {
            turnAngle = -15.0f;
        }
        // Roll about forward, composed after quat so it is applied in quat's own frame.
        Quaternion qua = Quaternion.AngleAxis(-turnAngle, Vector3.forward);
        
        //quatには左右に傾ける機能が入っていないので追加
        Quaternion targetRotation = quat * qua;

        TargetTurnRotation = targetRotation;

        // Each axis block compares one component of the target quaternion with ±0.2. Outside that
        // band, the goal is the current rotation with that one component shifted by 0.2 in the
        // same direction, left unnormalized. Inside the band, the X case eases toward the whole
        // target, while Y and Z replace only their own component of the current rotation.
        if (targetRotation.x > 0.2f)
        {
            Quaternion RotationX = targetRotation;
            RotationX = new Quaternion(TrueTransform.rotation.x + 0.2f, TrueTransform.rotation.y, TrueTransform.rotation.z, TrueTransform.rotation.w);
            // The step is scaled by deltaTime × RotateSpeed, so it depends on frame time and not
            // on frame count.
            myTransform.rotation = Quaternion.Slerp(TrueTransform.rotation, RotationX, Time.deltaTime * RotateSpeed);
            CameraRotationX = new Quaternion(TrueTransform.rotation.x + 0.2f, TrueTransform.rotation.y, TrueTransform.rotation.z, TrueTransform.rotation.w);
        }
        else if (targetRotation.x < -0.2f)
        {
            Quaternion RotationX = targetRotation;
            RotationX = new Quaternion(TrueTransform.rotation.x - 0.2f, TrueTransform.rotation.y, TrueTransform.rotation.z, TrueTransform.rotation.w);
            myTransform.rotation = Quaternion.Slerp(TrueTransform.rotation, RotationX, Time.deltaTime * RotateSpeed);
            CameraRotationX = new Quaternion(TrueTransform.rotation.x - 0.2f, TrueTransform.rotation.y, TrueTransform.rotation.z, TrueTransform.rotation.w);
        }
        else if(targetRotation.x < 0.2f || targetRotation.x > -0.2f)
        {
            Quaternion RotationX = targetRotation;
            RotationX = new Quaternion(RotationX.x, TrueTransform.rotation.y, TrueTransform.rotation.z, TrueTransform.rotation.w);
            myTransform.rotation = Quaternion.Slerp(TrueTransform.rotation, targetRotation, Time.deltaTime * RotateSpeed);
            CameraRotationX = new Quaternion(RotationX.x, TrueTransform.rotation.y, TrueTransform.rotation.z, TrueTransform.rotation.w);
        }

        // Runs after the X block, so TrueTransform.rotation here already holds this frame's X
        // step.
        if(targetRotation.y > 0.2f)
        {
            Quaternion RotationY = targetRotation;
            RotationY = new Quaternion(TrueTransform.rotation.x, TrueTransform.rotation.y + 0.2f, TrueTransform.rotation.z, TrueTransform.rotation.w);
            myTransform.rotation = Quaternion.Slerp(TrueTransform.rotation, RotationY, Time.deltaTime * RotateSpeed);
            CameraRotationY = new Quaternion(TrueTransform.rotation.x , TrueTransform.rotation.y + 0.2f, TrueTransform.rotation.z, TrueTransform.rotation.w);
        }
        else if (targetRotation.y < -0.2f)
        {
            Quaternion RotationY = targetRotation;
            RotationY = new Quaternion(TrueTransform.rotation.x, TrueTransform.rotation.y - 0.2f, TrueTransform.rotation.z, TrueTransform.rotation.w);
            myTransform.rotation = Quaternion.Slerp(TrueTransform.rotation, RotationY, Time.deltaTime * RotateSpeed);
            CameraRotationY = new Quaternion(TrueTransform.rotation.x, TrueTransform.rotation.y - 0.2f, TrueTransform.rotation.z, TrueTransform.rotation.w);
        }
        else if(targetRotation.y < 0.2f || targetRotation.y > -0.2f)
        {
            Quaternion RotationY = targetRotation;
            RotationY = new Quaternion(TrueTransform.rotation.x, RotationY.y, TrueTransform.rotation.z, TrueTransform.rotation.w);
            myTransform.rotation = Quaternion.Slerp(TrueTransform.rotation, RotationY, Time.deltaTime * RotateSpeed);
            CameraRotationY = new Quaternion(TrueTransform.rotation.x, RotationY.y, TrueTransform.rotation.z, TrueTransform.rotation.w);
        }


        // Runs last and starts from the rotation left by the Y block.
        if (targetRotation.z > 0.2f)
        {
            Quaternion RotationZ = targetRotation;

            RotationZ = new Quaternion(TrueTransform.rotation.x, TrueTransform.rotation.y, TrueTransform.rotation.z + 0.2f, TrueTransform.rotation.w);
            myTransform.rotation = Quaternion.Slerp(TrueTransform.rotation, RotationZ, Time.deltaTime * RotateSpeed);
            CameraRotationZ = new Quaternion(TrueTransform.rotation.x, TrueTransform.rotation.y, TrueTransform.rotation.z + 0.2f, TrueTransform.rotation.w);
        }
        else if (targetRotation.z < -0.2f)
        {
            Quaternion RotationZ = targetRotation;

            RotationZ = new Quaternion(TrueTransform.rotation.x, TrueTransform.rotation.y, TrueTransform.rotation.z - 0.2f, TrueTransform.rotation.w);
            myTransform.rotation = Quaternion.Slerp(TrueTransform.rotation, RotationZ, Time.deltaTime * RotateSpeed);
            CameraRotationZ = new Quaternion(TrueTransform.rotation.x, TrueTransform.rotation.y, TrueTransform.rotation.z - 0.2f, TrueTransform.rotation.w);
        }
        else if(targetRotation.z < 0.2f || targetRotation.z > -0.2f)
        {
            Quaternion RotationZ = targetRotation;
            RotationZ = new Quaternion(TrueTransform.rotation.x, TrueTransform.rotation.y, RotationZ.z, TrueTransform.rotation.w);
            myTransform.rotation = Quaternion.Slerp(TrueTransform.rotation, RotationZ, Time.deltaTime * RotateSpeed);
            CameraRotationZ = new Quaternion(TrueTransform.rotation.x, TrueTransform.rotation.y, RotationZ.z, TrueTransform.rotation.w);
        }
    }
}
