/*
 * Preloads asset bundles in two ways. Instances start one load per AddLoader call, pass each
 * loaded object to its callback and let wait block a coroutine until every load has reported back.
 * The static part keeps the current formation's role and weapon bundles held, keeping and loading
 * only names new since the last call and releasing the ones dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Preloader
{
	public delegate void loaded(GameObject obj);

	/// <summary>
	/// Loads started by AddLoader whose callback has not yet run; wait polls it until it reaches
	/// zero.
	/// </summary>
	short m_count;

	public Preloader()
	{

	}

	public void AddLoader(int roleid, string rolebundle, loaded callback)
	{
		// Counted before the coroutine starts, so a wait begun right after AddLoader already sees
		// this load as pending.
		++m_count;
		FxPool.Instance.preloadFxOfActor(roleid, rolebundle);
		Utility.CoroutineContainer.StartCoroutine(load(rolebundle, callback));
	}

	IEnumerator load(string bundleName, loaded callback)
	{
		var loader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(loader.load(bundleName, string.Empty, null, false, false));
		// The callback runs before the count drops, so wait resumes only after it; a loaded object
		// that is not a GameObject arrives as null.
		callback(loader.loadedObject as GameObject);
		--m_count;
	}

	/// <summary>
	/// Yields one frame at a time while loads are pending; with none pending it finishes at once.
	/// </summary>
	public IEnumerator wait()
	{
		while (m_count > 0)
			yield return null;
	}

	static List<string> g_lastRole = new List<string>();
	static List<string> g_lastWeapon = new List<string>();

	public static void Reset()
	{
		g_init = false;
		g_lastRole.Clear();
		g_lastWeapon.Clear();
	}

	static bool g_init = false;

	/// <summary>
	/// With first set, only the first call runs and later first calls return; calls without it do
	/// nothing until that has happened, and Reset clears the flag again.
	/// </summary>
	public static void preloadCurrentFormation(bool first = false)
	{
		EquipData defaultWeapon = DataTables.GetEquipData(0);
		if (first)
		{
			if (g_init)
				return;
			g_init = true;
		}
		else
		{
			if (!g_init)
				return;
		}
		Debug.Log("do preload...");
		var roleList = new List<string>();
		var weaponList = new List<string>();
		ClientDefine.S_Formation currFormation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
		if (currFormation != null)
		{
			foreach (var pair in currFormation.unitMap)
			{
				var role = pair.Value;
				if (role == null)
					continue;
				roleList.Add(role.m_data.m_Prefab);
				ClientDefine.S_Equip weapon = ClientDataManager.CurrNewPlayerData.GetWeapon(role);
				if (weapon != null && weapon.m_tableID > 0)
				{
					// Weapons are deduplicated by prefab name, roles are not.
					bool dup = false;
					for (int j = 0; j < weaponList.Count; ++j)
					{
						if (weaponList[j] == weapon.m_data.m_Prefab)
						{
							dup = true;
							break;
						}
					}
					if (!dup)
						weaponList.Add(weapon.m_data.m_Prefab);
				}
			}
		}

		for (int i = 0; i < roleList.Count; ++i)
		{
			string rolename = roleList[i];
			// If no entry was removed, the name was not in the previous set, so its bundle is
			// newly kept and loaded. Example: previous A and B, now B and C: B is removed from the
			// list, C is loaded, A remains and is released below.
			int j = g_lastRole.Count;
			for (int k = 0; k < j; ++k)
			{
				if (g_lastRole[k] == rolename)
				{
					g_lastRole.RemoveAt(k);
					break;
				}
			}
			if (j == g_lastRole.Count)
			{
				DownloadManager.keepBundle(rolename);
				ABLoader loader = new ABLoader();
				Utility.CoroutineContainer.StartCoroutine(loader.load(rolename, string.Empty, null, false, false));
			}
		}
		for (int i = 0; i < g_lastRole.Count; ++i)
			DownloadManager.unkeepBundle(g_lastRole[i]);
		// Stored so the next call compares against this formation.
		g_lastRole = roleList;

		for (int i = 0; i < weaponList.Count; ++i)
		{
			string weaponname = weaponList[i];
			int j = g_lastWeapon.Count;
			for (int k = 0; k < j; ++k)
			{
				if (g_lastWeapon[k] == weaponname)
				{
					g_lastWeapon.RemoveAt(k);
					break;
				}
			}
			if (j == g_lastWeapon.Count)
			{
				DownloadManager.keepBundle(weaponname);
				ABLoader loader = new ABLoader();
				Utility.CoroutineContainer.StartCoroutine(loader.load(weaponname, string.Empty, null, false, false));
			}
		}
		for (int i = 0; i < g_lastWeapon.Count; ++i)
			DownloadManager.unkeepBundle(g_lastWeapon[i]);
		g_lastWeapon = weaponList;
	}
}
