/*
 * Carries one weapon's mesh objects and grafts them onto an actor in place of its current weapon
 * meshes, then destroys its own holder GameObject. changWeapon first decides whether the swap
 * applies. Inside a show or battle scene it always does; otherwise WeaponID must be the equipped
 * weapon, or the hero's default when nothing is equipped. A rejected swap destroys the holder at
 * once. An accepted swap copies the old mesh's parent and transform, destroys the old meshes and
 * records the new ones in the actor's lists. DestroyAllWeapon separately removes an actor's weapon
 * meshes when its m_HideWeaponWhenDie flag is 1.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class WeaponInfo : MonoBehaviour
{
    public GameObject Weapon1Mesh;
    public GameObject Weapon2Mesh;

    public enum Weapon
    {
        None = 0,
        Sword = 1,
        Bow = 2,
        Staff = 3,
        TwoHandSword = 4
    }

    int WeaponID = 0;


    public void DestroyAllWeapon(Actor m_actor)
    {
        // Only a flag value of exactly 1 destroys anything, and each list is null-checked first.
        if (m_actor.m_roleData.m_data.m_HideWeaponWhenDie == 1)
        {
            if (m_actor.Weapon1MeshList != null)
                DestroyWeapon(m_actor.Weapon1MeshList);
            if (m_actor.Weapon2MeshList != null)
                DestroyWeapon(m_actor.Weapon2MeshList);
        }
    }

    void DestroyWeapon(List<GameObject> WeaponMeshList)
    {
        for (int i = 0; i < WeaponMeshList.Count; i++)
        {
            // Unity defers Destroy until later in the frame, and this loop does not clear the
            // list; changWeapon clears it itself afterwards.
            GameObject.Destroy(WeaponMeshList[i]);
        }
    }



    public void changWeapon(Actor m_actor, int WeaponID)
    {
        BaseAttributeData heroData = DataTables.GetBaseAttributeData(m_actor.HERO_ID);
        ClientDefine.S_Equip WeaponEquip = ClientDataManager.CurrNewPlayerData.GetWeapon(m_actor.m_roleData);
        // A missing equip gives 0, which selects the default-weapon rule below.
        int defWeaponId = WeaponEquip == null ? 0 : WeaponEquip.m_tableID;
        bool change = false;
        // Outside both scenes, with nothing equipped and default 12, WeaponID 12 is accepted and
        // 13 rejected. With equip 20 only 20 is accepted.
        if (ShowScene.Active != null) change = true;
        else if (BattleScene.Active != null) change = true;
        else if (defWeaponId <= 0 && WeaponID == heroData.m_DefaultWeapon) change = true;
        else if (defWeaponId > 0 && WeaponID == defWeaponId) change = true;
        if (!change)
        {
            // A rejected swap leaves the actor's weapons as they were.
            Object.Destroy(gameObject);
            return;
        }

        // The typed branches read data.m_Type, so WeaponID must resolve to equip data there.
        EquipData data = DataTables.GetEquipData(WeaponID);
        if (Weapon1Mesh != null)
        {
            // The new meshes are moved to the actor's layer before they are attached.
            GlobalFunction.SetAllLayer(Weapon1Mesh, m_actor.gameObject.layer);
        }
        if (Weapon2Mesh != null)
        {
            GlobalFunction.SetAllLayer(Weapon2Mesh, m_actor.gameObject.layer);
        }


        // The hero's weapon type chooses the branch, not the equip's type. An equip whose type
        // does not match attaches nothing, yet the holder is still destroyed at the end.
        switch (heroData.m_WeaponType)
        {
            case (int) Weapon.None:
                // None destroys both old lists but neither clears them nor attaches new meshes.
                DestroyWeapon(m_actor.Weapon1MeshList);
                DestroyWeapon(m_actor.Weapon2MeshList);
                break;
            case (int) Weapon.Sword:
                if (data.m_Type == heroData.m_WeaponType)
                {
                    // The new mesh takes parent, world position, rotation and local scale from the
                    // first old mesh. If there is no parented old mesh, this slot is left alone.
                    if (Weapon1Mesh != null && m_actor.Weapon1MeshList.Count > 0 &&  m_actor.Weapon1MeshList[0] != null&& m_actor.Weapon1MeshList[0].transform.parent != null)
                    {
                        Weapon1Mesh.transform.parent = m_actor.Weapon1MeshList[0].transform.parent;
                        Weapon1Mesh.transform.position = m_actor.Weapon1MeshList[0].transform.position;
                        Weapon1Mesh.transform.rotation = m_actor.Weapon1MeshList[0].transform.rotation;
                        Weapon1Mesh.transform.localScale = m_actor.Weapon1MeshList[0].transform.localScale;
                        DestroyWeapon(m_actor.Weapon1MeshList);
                        // After Destroy, the list is cleared so it holds only the new mesh.
                        m_actor.Weapon1MeshList.Clear();
                        m_actor.Weapon1MeshList.Add(Weapon1Mesh);
                    }

                    if (Weapon2Mesh != null && m_actor.Weapon2MeshList.Count > 0 &&  m_actor.Weapon2MeshList[0] != null && m_actor.Weapon2MeshList[0].transform.parent != null)
                    {
                        Weapon2Mesh.transform.parent = m_actor.Weapon2MeshList[0].transform.parent;
                        Weapon2Mesh.transform.position = m_actor.Weapon2MeshList[0].transform.position;
                        Weapon2Mesh.transform.rotation = m_actor.Weapon2MeshList[0].transform.rotation;
                        Weapon2Mesh.transform.localScale = m_actor.Weapon2MeshList[0].transform.localScale;
                        DestroyWeapon(m_actor.Weapon2MeshList);
                        m_actor.Weapon2MeshList.Clear();
                        m_actor.Weapon2MeshList.Add(Weapon2Mesh);
                    }
                }

                break;
            case (int) Weapon.Bow:
                if (data.m_Type == heroData.m_WeaponType)
                {
                    if (Weapon1Mesh != null && m_actor.Weapon1MeshList.Count > 0 && m_actor.Weapon1MeshList[0] != null && m_actor.Weapon1MeshList[0].transform.parent != null)
                    {
                        Weapon1Mesh.transform.parent = m_actor.Weapon1MeshList[0].transform.parent;
                        Weapon1Mesh.transform.position = m_actor.Weapon1MeshList[0].transform.position;
                        Weapon1Mesh.transform.rotation = m_actor.Weapon1MeshList[0].transform.rotation;
                        Weapon1Mesh.transform.localScale = m_actor.Weapon1MeshList[0].transform.localScale;
                        DestroyWeapon(m_actor.Weapon1MeshList);
                        m_actor.Weapon1MeshList.Clear();
                        m_actor.Weapon1MeshList.Add(Weapon1Mesh);
                    }

                    if (Weapon2Mesh != null && m_actor.Weapon2MeshList.Count > 0 &&
                        m_actor.Weapon2MeshList[0] != null && m_actor.Weapon2MeshList[0].transform.parent != null)
                    {
                        Weapon2Mesh.transform.parent = m_actor.Weapon2MeshList[0].transform.parent;
                        Weapon2Mesh.transform.position = m_actor.Weapon2MeshList[0].transform.position;
                        Weapon2Mesh.transform.rotation = m_actor.Weapon2MeshList[0].transform.rotation;
                        Weapon2Mesh.transform.localScale = m_actor.Weapon2MeshList[0].transform.localScale;
                        DestroyWeapon(m_actor.Weapon2MeshList);
                        m_actor.Weapon2MeshList.Clear();
                        m_actor.Weapon2MeshList.Add(Weapon2Mesh);
                    }
                }
                break;
            case (int) Weapon.Staff:
                // Staff and TwoHandSword swap only the first slot; Weapon2Mesh is not attached for
                // them.
                if (data.m_Type == heroData.m_WeaponType)
                {
                    if (Weapon1Mesh != null && m_actor.Weapon1MeshList.Count > 0 && m_actor.Weapon1MeshList[0] != null && m_actor.Weapon1MeshList[0].transform.parent != null)
                    {
                        Weapon1Mesh.transform.parent = m_actor.Weapon1MeshList[0].transform.parent;
                        Weapon1Mesh.transform.position = m_actor.Weapon1MeshList[0].transform.position;
                        Weapon1Mesh.transform.rotation = m_actor.Weapon1MeshList[0].transform.rotation;
                        Weapon1Mesh.transform.localScale = m_actor.Weapon1MeshList[0].transform.localScale;
                        DestroyWeapon(m_actor.Weapon1MeshList);
                        m_actor.Weapon1MeshList.Clear();
                        m_actor.Weapon1MeshList.Add(Weapon1Mesh);
                    }
                }
                break;
            case (int) Weapon.TwoHandSword:
                if (data.m_Type == heroData.m_WeaponType)
                {
                    if (Weapon1Mesh != null && m_actor.Weapon1MeshList.Count > 0 && m_actor.Weapon1MeshList[0] != null && m_actor.Weapon1MeshList[0].transform.parent != null)
                    {
                        Weapon1Mesh.transform.parent = m_actor.Weapon1MeshList[0].transform.parent;
                        Weapon1Mesh.transform.position = m_actor.Weapon1MeshList[0].transform.position;
                        Weapon1Mesh.transform.rotation = m_actor.Weapon1MeshList[0].transform.rotation;
                        Weapon1Mesh.transform.localScale = m_actor.Weapon1MeshList[0].transform.localScale;
                        DestroyWeapon(m_actor.Weapon1MeshList);
                        m_actor.Weapon1MeshList.Clear();
                        m_actor.Weapon1MeshList.Add(Weapon1Mesh);
                    }
                }
                break;
        }

        // WeaponParticalScale is added at most once per mesh, whichever branch ran and even if
        // that mesh was not attached.
        if (Weapon1Mesh != null && Weapon1Mesh.GetComponent<WeaponParticalScale>() == null)
        {
            Weapon1Mesh.AddComponent<WeaponParticalScale>();
        }

        if (Weapon2Mesh != null && Weapon2Mesh.GetComponent<WeaponParticalScale>() == null)
        {
            Weapon2Mesh.AddComponent<WeaponParticalScale>();
        }

        // The holder is destroyed after every path through the swap, so each WeaponInfo serves a
        // single changWeapon call.
        GameObject.Destroy(gameObject);

    }

    public GameObject GetWeapon1Mesh()
    {
        // Unity's null comparison also treats a destroyed mesh as null, so null is returned in
        // that case too.
        if (Weapon1Mesh != null)
        {
            return Weapon1Mesh;
        }

        return null;
    }

    public GameObject GetWeapon2Mesh()
    {
        if (Weapon2Mesh != null)
        {
            return Weapon2Mesh;
        }

        return null;
    }
   

}
