/*
 * Moves a player actor toward mouse clicks on tagged objects and keeps the camera at a fixed
 * offset from it. Start sets up the NavMeshAgent, subscribes MoveCompleted to the actor's
 * movement-completed event and records the camera offset. While the left button is held, Update
 * raycasts and moves the actor toward the first matching hit in the returned array, remembering
 * that collider's object. A completed move onto the object named "BatteleEnterPos" plays camera
 * effects and starts a timer. After 0.66 seconds, Update hands map to LoadSceneNew and loads the
 * loading scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleRpgPlayerController : MonoBehaviour
{
	public GameObject PlayerObj;
	private Actor PlayerActor;

	private GameObject SelectedObj;

	public GameObject MainCamera;

	public List<string> clickableTags = new List<string>();

	private float Load_timer;
	private bool LoadingStart;

    /// <summary>
    /// Holds the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static SimpleRpgPlayerController Active = null;
    private string map = "Scene3";
    private Vector3 m_offset = Vector3.zero;
    void Awake() {
        if(Active == null) {
            Active = this;
        }
    }
	// Use this for initialization
	void Start () 
	{
		PlayerActor = PlayerObj.GetComponent<Actor>();
		PlayerObj.GetComponent<NavMeshAgent>().speed = 1.8f;
		PlayerObj.GetComponent<NavMeshAgent>().angularSpeed = 144000f;
		PlayerObj.GetComponent<NavMeshAgent>().stoppingDistance = 0.1f;
		PlayerObj.GetComponent<NavMeshAgent>().radius = 0.1f;
		PlayerActor.m_eventManager.MovementCompletedEvent += MoveCompleted;
        // Captured once; Update re-adds it each frame, so the camera follows the player's position
        // but not its rotation.
        m_offset = MainCamera.transform.position - PlayerObj.transform.position;
	}

    // Update is called once per frame
    void Update()
    {
       
        // Get the time that elapsed since last call.
        if(LoadingStart)
        {
            Load_timer += Time.deltaTime;
            if (Load_timer > 0.66f)
            {
                LoadSceneNew.toWhichMenu = map;
                Application.LoadLevel("LoadScene_New");
            }
        }
        MainCamera.transform.position = PlayerObj.transform.position + m_offset;
        if (Input.GetMouseButton(0))
        {
            Ray sceneRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] allHits = Physics.RaycastAll(sceneRay);

            foreach (RaycastHit hit in allHits)
            {
                bool movementTriggered = false;

                // walk the list of clickable tags
                for (int i = 0; i < clickableTags.Count; i++)
                {
                    // hit a clickable object
                    if (hit.transform.CompareTag(clickableTags[i]))
                    {
                        // Keeps the player's current height so the move stays level, e.g. a hit at
                        // (3, 0, 5) with the player at y 1 gives (3, 1, 5).
                        Vector3 destination = new Vector3(hit.point.x, PlayerActor.transform.position.y, hit.point.z);

                        SelectedObj = hit.collider.gameObject;

                        PlayerActor.MoveToBattleSelfPoint(destination, PlayerActor);
                        movementTriggered = true;
                        break;
                    }
                }

                // event fired!
                if (movementTriggered == true)
                {
                    // Stops at the first hit that started a move, so each frame issues at most one
                    // move order.
                    break;
                }

            }
        }
    }

	private void MoveCompleted(object param)
    {
		MovementManager.Movement movement = (MovementManager.Movement)param;

        // SelectedObj is whatever the last click targeted, so this reads the destination of the
        // move that just finished.
        if (SelectedObj.name == "BatteleEnterPos" && MainCamera != null)
        {
            MainCamera.GetComponent<Animation>().Play("BattleEnter");
            MainCamera.GetComponent<PP_RadialBlur>().enabled = true;
            StartLoadScene();
        }
        // Only point moves return the actor to idle.
        if (movement == MovementManager.Movement.MoveToPoint)
        {
            PlayerActor.StayIdle();
        }
    }

	void StartLoadScene()
	{
		LoadingStart = true;
	}
}
