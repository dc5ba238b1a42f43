/*
 * Shows the team level-up popup. showAnimation caches the prefab, stores the new level in a static
 * field and instantiates the popup at (5000, 5000, 5000). Nothing animates until flagDidOpen
 * starts the show coroutine. That coroutine hides the LvlUp layer from the main camera and fills
 * the old and new stamina labels from TeamLevelData and the player data. It then reveals the slow
 * widgets and then the fast ones in staggered tweens, and finally checks hero unlocks for the new
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeamLvUp : MonoBehaviour
{
    public UILabel newLvl;
    public UILabel currentStamina;
    public UILabel newStamina;
    public UILabel currentMaxStamina;
    public UILabel newMaxStamina;

    public UILabel m_TitleLabel;
    public UILabel m_currentStaminaTitle;
    public UILabel m_maxStaminaTitle;

    /// <summary>
    /// Slow widgets start 0.25s apart, but each tween lasts 0.75s, so up to three animate at once.
    /// </summary>
    public const float SHOW_LABEL_INTERVAL = 0.25f;
    public const float SHOW_LABEL_DURATION = 0.75f;

    public const float SHOW_LABEL_INTERVAL_FAST = 0.0625f;
    public const float SHOW_LABEL_DURATION_FAST = 0.125f;

    public List<UIWidget> slowWidgets = new List<UIWidget>();
    public List<UIWidget> fastWidgets = new List<UIWidget>();
    private const string prefabPath = "UI/Util/UI Root Lvlup";
    private static GameObject prefab = null;

    /// <summary>
    /// These are static, so they can be set before the popup exists. previousTeamLvl must be at
    /// least 1 when show runs, because it indexes levels at level minus one.
    /// </summary>
    public static int previousTeamLvl = 0;
    public static int targetTeamLvl = 0;

    public static int staminaChange = 0;


    void Start()
    {
        m_TitleLabel.text = Global.GetErrorString("28205");
        m_currentStaminaTitle.text = Global.GetErrorString("28206");
        m_maxStaminaTitle.text = Global.GetErrorString("28207");
    }

    public static void showAnimation(int newLevel)
    {
        if (prefab == null)
        {
            prefab = Resources.Load<GameObject>(prefabPath);
        }

        // The level is passed to the new popup through this static field, because the instance is
        // not kept.
        targetTeamLvl = newLevel;

        GameObject go = Instantiate(prefab, Vector3.one * 5000f, Quaternion.identity) as GameObject;
    }


    IEnumerator show()
    {
        // Clears the LvlUp layer bit, so Camera.main stops rendering that layer.
        Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("LvlUp"));

        showNewLvlInfo(targetTeamLvl);

        // Hides every widget first, so each one only appears when its own tween starts.
        foreach (UIWidget lab in slowWidgets)
        {
            lab.enabled = false;
        }

        foreach (UIWidget lab in fastWidgets)
        {
            lab.enabled = false;
        }

        foreach (UIWidget lab in slowWidgets)
        {
            lab.enabled = true;
            Hashtable args = new Hashtable();
            args["time"] = SHOW_LABEL_DURATION;
            args["scale"] = Vector3.one * 4.2f;
            iTween.ScaleFrom(lab.gameObject, args);
            
            TweenAlpha ta = lab.GetComponent<TweenAlpha>();

            if (ta != null)
            {
                ta.duration = SHOW_LABEL_DURATION;
                ta.PlayForward();
            }
            yield return new WaitForSeconds(SHOW_LABEL_INTERVAL);
        }
        
        foreach (UIWidget lab in fastWidgets)
        {
            lab.enabled = true;
            Hashtable args = new Hashtable();
            args["time"] = SHOW_LABEL_DURATION_FAST;
            args["scale"] = Vector3.one * 1.1f;
            iTween.ScaleFrom(lab.gameObject, args);
            yield return new WaitForSeconds(SHOW_LABEL_INTERVAL_FAST);
        }

		// Runs only after every widget has been revealed.
		HeroUnlockPrompt.CheckUnlockedHero(-1,targetTeamLvl);
    }


    private void showNewLvlInfo(int targetLvl)
    {
        int currentMaxStm = TeamLevelData.levels[previousTeamLvl - 1].maxStamina;
        int newMaxStm = TeamLevelData.levels[targetLvl - 1].maxStamina;

        // Current stamina is shown as the value before the change: with 50 stamina and
        // staminaChange 20, the labels read 30 and then 50.
        int currentStam = ClientDataManager.CurrNewPlayerData.m_sPlayer.m_stamina - staminaChange;
        int newStam = ClientDataManager.CurrNewPlayerData.m_sPlayer.m_stamina;

        newLvl.text = string.Format("[b]Lv.{0}[/b]", targetLvl);
        currentStamina.text = currentStam.ToString();
        newStamina.text = newStam.ToString();
        currentMaxStamina.text = currentMaxStm.ToString();
        newMaxStamina.text = newMaxStm.ToString();
    }

    public void flagDidOpen()
    {
        // The only place show is started.
        StartCoroutine(show());   
    }

    public void close()
    {
        Destroy(gameObject);
    }
}
