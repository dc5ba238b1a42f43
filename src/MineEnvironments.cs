/*
 * Plays the lift descent. It snaps the wall camera to a fixed height, tweens it to the lift
 * camera's position with iTween, spins the lift gears, and stops them through a delayed Invoke.
 */
using UnityEngine;
using System.Collections;

public class MineEnvironments : MonoBehaviour
{
    const float LIFT_MOVE_DURATION = 5.0f;
    public GameObject bridge;
    public GameObject wallCam;
    public GameObject liftCam;

    public MiningPlatform lift;
    public MiningPlatform outerLift;

    public void liftDown()
    {
        float target = bridge.transform.position.y + 5.63f;
        wallCam.transform.position = new Vector3(wallCam.transform.position.x, 38, wallCam.transform.position.z);

        Hashtable liftPosOptions = new Hashtable();
        liftPosOptions["position"] = liftCam.transform.position;
        liftPosOptions["time"] = LIFT_MOVE_DURATION;
        liftPosOptions["easeType"] = iTween.EaseType.easeOutCubic;

        iTween.MoveTo(wallCam, liftPosOptions);

        lift.gearsBeginRotation();
        // Invoke calls by method name; the gears stop at 4 seconds, one second before the 5-second
        // tween ends.
        Invoke("liftStopped", LIFT_MOVE_DURATION - 1);
    }

    void liftStopped()
    {
        lift.gearsStopRotation();
    }    

    // Use this for initialization
    void Start()
    {

    }
}
