// The start (no Unity counterpart): the battle modes' part of the missing scene and prefab files (Scenes.cs says what
// a line means): the sweep window and its result cells.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        static partial void ShapeModesPrefabs()
        {
            // The sweep window: its root is the object it shows and hides; the result cells in a grid inside the
            // vertical scroll view (a 600x400 window).
            foreach (GameObject prefab in Prefab("UI/Sweep/Sweep", ": Sweep"))
            {
                Refer(prefab, "MainObj", prefab);
                Nest(prefab, "m_Scrollview", "m_Grid");
                Path(prefab, "m_Scrollview", false).AddComponent<UIPanel>().SetRect(0, 0, 600, 400);
                Path(prefab, "m_Scrollview", false).GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
                Path(prefab, "m_Scrollview/m_Grid", false).GetComponent<UIGrid>().maxPerLine = 1;
            }
            // A run's cell: its exp, gold, skill points and five drops (each its frame, background, icon and count, and the
            // owned/needed count of a shard); the bonus cell's four items, each named "Item" with its index three levels
            // under the cell (the code reads the cell's name from there).
            foreach (GameObject prefab in Prefab("UI/Sweep/SweepCell", ": SweepCell"))
            {
                Items(prefab, "m_FightItem", "Item0", "Item1", "Item2", "Item3", "Item4");
                foreach (SweepCell.FightItem item in prefab.GetComponent<SweepCell>().m_FightItem)
                {
                    item.m_ItemNum = Path(item.ItemObj, "m_ItemNum", true);
                    item.m_CurrentNum.transform.SetParent(item.m_ItemNum.transform, false);
                    item.m_Need.transform.SetParent(item.m_ItemNum.transform, false);
                }
            }
            foreach (GameObject prefab in Prefab("UI/Sweep/SweepEWaiCell", ": SweepEWaiCell"))
            {
                Items(prefab, "m_SweepOverItem", "Items/Grid/Item0", "Items/Grid/Item1", "Items/Grid/Item2", "Items/Grid/Item3");
            }
        }

        static partial void BuildModes(string scene)
        {
        }
    }
}
