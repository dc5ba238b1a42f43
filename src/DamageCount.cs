/*
 * Builds a post-battle damage table for both teams. The code first clears both grids, then finds
 * the single highest damage across allies and enemies. It adds up to five cells per side from the
 * shared GlobalFunction dictionaries and scales every cell against that common maximum. Both grids
 * are repositioned after the frame ends. The cell prefabs are loaded from Resources on first use
 * and cached.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class DamageCount : MonoBehaviour
{
    public UIGrid AllyDamageCellGrid;
    public UIGrid EnemyDamageCellGrid;
	public GameObject m_Obj1;
	public GameObject m_Obj2;
    private GameObject _allyPrefab;
    /// <summary>
    /// Loaded on first access and cached. If the resource is not found, the field stays null and
    /// the load is tried again on every access.
    /// </summary>
    public GameObject allyCellPrefab
    {
        get
        {
            if (_allyPrefab == null)
            {
                _allyPrefab = Resources.Load("UI/Result/allyDmgCell", typeof(GameObject)) as GameObject;
            }
            return _allyPrefab;
        }
    }
    private GameObject _enemyPrefab;
    public GameObject enemyCellPrefab
    {
        get
        {
            if (_enemyPrefab == null)
            {
                _enemyPrefab = Resources.Load("UI/Result/enemyDmgCell", typeof(GameObject)) as GameObject;
            }
            return _enemyPrefab;
        }
    }

    void Start()
    {
		if(m_Obj1 != null && m_Obj2 != null)
		{
	 	    m_Obj1.transform.GetComponent<UILabel>().text= Global.GetErrorString("28219");				
	 	   	m_Obj2.transform.GetComponent<UILabel>().text= Global.GetErrorString("28220");			
		}
	}
    public void showDamageCount()
    {

        // 清空Grid里的旧条目
        foreach (Transform t in AllyDamageCellGrid.transform)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old cells are still
            // under the grids until then; delayedReposition waits for the end of the frame before
            // repositioning.
            Destroy(t.gameObject);
        }
        foreach (Transform t in EnemyDamageCellGrid.transform)
        {
            Destroy(t.gameObject);
        }
        // 计算最高伤害
        float maxDamage = 0;
        foreach (GlobalFunction.DamageDealerInfo each in GlobalFunction.allyDamageDictionary.Values)
        {
            maxDamage = maxDamage < each.DamageDealt ? each.DamageDealt : maxDamage;
        }
        foreach (GlobalFunction.DamageDealerInfo each in GlobalFunction.enemyDamageDictionary.Values)
        {
            maxDamage = maxDamage < each.DamageDealt ? each.DamageDealt : maxDamage;
        }
        
        // At most five cells are added per side, in the dictionary's enumeration order; nothing
        // here sorts the entries by damage.
        int count = 0;
        foreach (GlobalFunction.DamageDealerInfo each in GlobalFunction.allyDamageDictionary.Values)
        {
            if (count < 5)
            {
                GameObject say = NGUITools.AddChild(AllyDamageCellGrid.gameObject, allyCellPrefab);
                DamageCountCell allySay = say.GetComponent<DamageCountCell>();
                allySay.showDamage(each, maxDamage);
            }
            else
            {
                break;
            }
            count++;
        }
        count = 0;
        foreach (GlobalFunction.DamageDealerInfo each in GlobalFunction.enemyDamageDictionary.Values)
        {
            if (count < 5)
            {
                GameObject say = NGUITools.AddChild(EnemyDamageCellGrid.gameObject, enemyCellPrefab);
                DamageCountCell allySay = say.GetComponent<DamageCountCell>();
                allySay.showDamage(each, maxDamage);
            }
            else
            {
                break;
            }
            count++;
        }
        StartCoroutine(delayedReposition());

    }
    /// <summary>
    /// Flags both grids to reposition once the frame has ended.
    /// </summary>
    System.Collections.IEnumerator delayedReposition()
    {
        yield return new WaitForEndOfFrame();
        AllyDamageCellGrid.repositionNow = true;
        EnemyDamageCellGrid.repositionNow = true;
    }

}
