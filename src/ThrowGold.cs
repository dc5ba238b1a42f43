/*
 * Keeps a pool of gold coin objects and scatters them with random physics forces from a point.
 * Once a coin comes to rest, it is sent with iTween to the gold icon, where it is counted and
 * destroyed. splash activates up to ten pooled coins, creating more from the prefab when the pool
 * is short. checkSplashed runs every 0.15 s and treats an active coin that moved at most 0.02
 * units since its last check as landed. Coins sent to the icon leave the pool, so later splashes
 * create replacements.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThrowGold : MonoBehaviour {
	private const float Gold_FLIGHT_LENGTH_MIN = 0.8f;
	private const float Gold_FLIGHT_LENGTH_MAX = 0.7f;
	private const float Gold_FLIGHT_DELAY_MIN = 0.1f;
	private const float Gold_FLIGHT_DELAY_MAX = 0.3f;
	private const int MAX_DISPLAY_Gold_COUNT = 10;
	private const int MIN_DISPLAY_Gold_COUNT = 1;
	
	public GameObject GoldPrefab;
	public Transform GoldIcon ;
	
	public Vector2 XForceRange = new Vector2(-20, 20);
	public Vector2 YForceRange = new Vector2(30, 50);
	public Vector2 ZForceRange = new Vector2(-50, 50);
	
	List<Transform> Golds = new List<Transform>();
	
	public void splash(int count, Vector3 position) {
		// count is clamped to 1..10: a splash of 0 still shows one coin, and 25 shows ten.
		if (count > MAX_DISPLAY_Gold_COUNT) {
			count = MAX_DISPLAY_Gold_COUNT;
		}
		
		if (count < MIN_DISPLAY_Gold_COUNT) {
			count = MIN_DISPLAY_Gold_COUNT;
		}
		
		// The pool grows only by the shortfall; for example, 3 pooled coins and a count of 7
		// creates 4.
		if (Golds.Count < count) {
			createGold(count - Golds.Count);
		}
		
		int index = 0;
		for (index = 0; index < count; index ++) {
			Transform GoldItem = Golds[index];
			
			GoldItem.gameObject.SetActive(true);
			// Each coin restarts 0.7 units above position and gets a random force within the three
			// configured ranges.
			GoldItem.position = position + new Vector3(0, Gold_FLIGHT_LENGTH_MAX, 0);
			GoldItem.GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(XForceRange.x, XForceRange.y), Random.Range(YForceRange.x, YForceRange.y), Random.Range(ZForceRange.x, ZForceRange.y)), ForceMode.Force);
		}
		
		// Pooled coins beyond count are hidden.
		for (; index < Golds.Count; index ++) {
			Transform GoldItem = Golds[index];
			GoldItem.gameObject.SetActive(false);
		}
	}
	
	private void createGold(int count) {
		for (int index = 0; index < count; index ++) {
			Transform GoldItem = Instantiate(GoldPrefab).transform;
			
			Golds.Add(GoldItem);
			// New coins are parented under this object with unit local scale.
			GoldItem.parent = transform;
			GoldItem.localScale = Vector3.one;
		}
	}
	
	private void init() {
		if (GoldPrefab == null) {
            GoldPrefab = Resources.Load<GameObject>("UI/Trial/GoldNew");
		}

        // Uses GoldTarget's registered transform when one exists; otherwise the Inspector value is
        // kept.
        if (GoldTarget.GoldTargetTransform != null) {
            GoldIcon = GoldTarget.GoldTargetTransform ;
        }
	}
	
	Dictionary<Transform, Vector3> lastPos = new Dictionary<Transform, Vector3>();
	
	private bool notMoved(Transform t) {
		// Returns true only from a coin's second check onward, since the first check just records
		// its local position. Example: positions 0.01 apart on two checks 0.15 s apart return
		// true.
		bool not = lastPos.ContainsKey(t) && (lastPos[t] - t.localPosition).magnitude <= 0.02f;
		lastPos[t] = t.localPosition;
		return not;
	}
	
	private void checkSplashed() {
		if (Golds.Count <= 0) {
			return;
		}
		
		int count = Golds.Count;
		for (int i = 0; i < Golds.Count; i ++) {
			Transform item = Golds[i];
			// Only active coins are tested, so hidden pool items never fly.
			if (item != null && item.gameObject.activeSelf && notMoved(item)) {//check looks like it's already splashed
				float duration = Random.Range(Gold_FLIGHT_LENGTH_MIN, Gold_FLIGHT_LENGTH_MAX);
				float delay = Random.Range(Gold_FLIGHT_DELAY_MIN, Gold_FLIGHT_DELAY_MAX);
				GoldFlight(item.gameObject, duration, delay);
			}
		}
	}
	
	private void GoldFlight(GameObject d, float duration, float delay){
		Hashtable p = new Hashtable();
		p["position"]=GoldIcon.position;
		p["time"]=duration;
		p["delay"]=delay;		
		p["oncomplete"]="GoldMoveComplete";
		p["oncompletetarget"]=gameObject;
		p["oncompleteparams"]=d;
		
		iTween.MoveTo(d,p);
		
		// The coin leaves the pool and the position history right away, so it is not sent twice
		// and a later splash cannot reuse it mid-flight.
		Golds.Remove(d.transform);
		lastPos.Remove(d.transform);
	}
	
	private void GoldMoveComplete(GameObject d) {
		// When a battle scene is active, each arriving coin adds one to the mountain UI's gold
		// count.
		if (BattleScene.Active != null) {
			BattleScene.Active.m_BattleUI.GetComponent<UIMountain>().GoldPointNow ++;
		}
		
		d.SetActive(false);
		Destroy(d);
		
	}
	void FixedUpdate() {
		// Each physics step, adds gravity × mass as a force to every pooled coin, which
		// accelerates each by an extra one g.
		for (int i = 0; i < Golds.Count; i ++) {
			Transform item = Golds[i];
			if (item != null) {
				item.GetComponent<Rigidbody>().AddForce(Physics.gravity * item.GetComponent<Rigidbody>().mass);
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		init();

		InvokeRepeating("checkSplashed", 0f, 0.15f);//把不规矩的Gold归回
	}
}
