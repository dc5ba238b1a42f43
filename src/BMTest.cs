/*
 * Debug screen that draws three large buttons, each starting its own coroutine. One starts a call
 * into Utility, one loads and spawns six bundled prefabs in turn through a shared loader, and one
 * fetches the DownloadManager instance.
 */
using UnityEngine;
using System.Collections;

public class BMTest : MonoBehaviour
{
	ABLoader loader = new ABLoader();
	/// <summary>
	/// Post-incremented on each spawn, so six spawns in a row land at x = -1, 0, 1, 2, 3 and 4.
	/// </summary>
	int xpos = -1;

	IEnumerator testSpawn(string bundleName, string objectName) {
		// Runs the load on Utility's container and waits for it to finish, so loadedObject is read
		// only after this load has completed.
		yield return Utility.CoroutineContainer.StartCoroutine(loader.load(bundleName, objectName));

		GameObject  prefab = loader.loadedObject as GameObject; 
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.position = new Vector3(xpos++, 1, -9);
	}

	IEnumerator test() {
		StartCoroutine(Utility.moveStreamedAssetBundles());
		yield break;
	}

	IEnumerator test2() {
		// Each spawn is awaited before the next starts because every spawn shares one loader and
		// its single loadedObject.
		yield return StartCoroutine(testSpawn("ActorPrefab/_Weapon/Monster_6000006Wp", "Monster_6000006Wp"));
		yield return StartCoroutine(testSpawn("ActorPrefab/Weapon/Wp2_A09", "Wp2_A09"));
		yield return StartCoroutine(testSpawn("ActorPrefab/Actor/Actor204", "Actor204"));
		yield return StartCoroutine(testSpawn("ActorPrefab/Actor/Boss_5000005", "Boss_5000005"));
		yield return StartCoroutine(testSpawn("ActorPrefab/NPC/NPC_10006", "NPC_10006"));
		yield return StartCoroutine(testSpawn("ActorPrefab/Tower/TowerChuizi", "TowerChuizi"));
		yield break;
	}

	IEnumerator test3(string prefabName) {
		DownloadManager dm = DownloadManager.Instance;
		yield break;
	}


	void OnGUI() {
		if (GUILayout.Button("TestSpawn", GUILayout.Width(200), GUILayout.Height(200))) {
			StartCoroutine(test());
		}

		if (GUILayout.Button("SpawnOnly", GUILayout.Width(200), GUILayout.Height(200))) {
			StartCoroutine(test2());
		}

		if (GUILayout.Button("init", GUILayout.Width(200), GUILayout.Height(200))) {
			StartCoroutine(test3("Actor106"));
		}
	}
}
