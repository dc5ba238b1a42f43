/*
 * Settings panel with four on/off toggles shown as sliders: background music, sound effects, a
 * setting stored under "System", and notices. The slider, label, state and button lists are
 * parallel, so one index refers to one setting everywhere. UpdateUI loads the saved PlayerPrefs
 * values into the sliders. Each RefreshSlider method snaps its slider to 0 or 1, updates the label
 * text, colour and state, applies the music and effects switches to SoundManager, and saves the
 * value. SliderClick flips a toggle based on its stored state. Close plays the scale tween in
 * reverse, and Update hides MainObj once a 0.3 second countdown ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class SystemSet : MonoBehaviour
{
    public GameObject MainObj;
    public TweenPosition tween;

    /// <summary>
    /// Set by Close; while true, Update counts down m_ChangeCapTime and then hides the panel.
    /// </summary>
    bool CanChangeCapInfo = false;

    /// <summary>
    /// Delay in seconds before MainObj is hidden; Close resets it each time.
    /// </summary>
    float m_ChangeCapTime = 0.3f; 

    /// <summary>
    /// Index 0 is music, 1 is effects, 2 is the "System" key and 3 is notices, across all of these
    /// lists.
    /// </summary>
    public List<UISlider> m_SliderList = new List<UISlider>();
    public List<GameObject> m_SliderObj = new List<GameObject>();
    public List<UILabel> m_LabelList = new List<UILabel>();
    /// <summary>
    /// State 1 means on and 2 means off; SliderClick treats any value other than 2 as on.
    /// </summary>
    public List<int> m_StateList = new List<int>();
    public List<GameObject> m_SliderBtn = new List<GameObject>();

    public GameObject CloseBtn;

    public TweenScale MainScale;

    public UILabel m_TitleLabel;
    public UILabel m_Label0;
    public UILabel m_Label1;
    public UILabel m_Label2;
    public UILabel m_Label3;

    // Use this for initialization
    void Start()
    {
        // Clicking either MainObj or the close button starts the closing sequence.
        UIEventListener.Get(MainObj).onClick = Close;
        UIEventListener.Get(CloseBtn).onClick = Close;

        // All toggle buttons share one handler, which identifies the setting by the button's
        // position in m_SliderBtn.
        foreach (GameObject g in m_SliderBtn)
        {
            UIEventListener.Get(g).onClick = SliderClick;
        }

        m_TitleLabel.text = Global.GetErrorString("28166");
        m_Label0.text = Global.GetErrorString("28169");
        m_Label1.text = Global.GetErrorString("28170");
        m_Label2.text = Global.GetErrorString("28171");
        m_Label3.text = Global.GetErrorString("28782");
    }

    // Update is called once per frame
    void Update()
    {
        if(CanChangeCapInfo)
        {
            // With 0.016 second frames, the timer drops to -0.004 after 19 frames, and MainObj is
            // hidden on the 20th.
            if (m_ChangeCapTime > 0)
            {
                m_ChangeCapTime -= Time.deltaTime;
            }
            else
            {
                CanChangeCapInfo = false;
                m_ChangeCapTime = 0f;
                MainObj.SetActive(false);
            }
        }
    }
    void Close(GameObject obj)
    {
        // Enabling the tween and playing it backwards runs the scale animation toward its start
        // value while the timer runs.
        TweenScale tween = MainScale.gameObject.GetComponent<TweenScale>();
        tween.enabled = true;
        tween.PlayReverse();
        CanChangeCapInfo = true;
        // Restarting the timer means a repeated close click delays the hide by a full 0.3 seconds
        // again.
        m_ChangeCapTime = 0.3f; 
    }

    public void RefreshSlider0()
    {

        // Values above 0.5 snap to on; for example 0.6 becomes 1 and exactly 0.5 becomes 0.
        if (m_SliderList[0].value > 0.5f)
        {
            m_SliderList[0].value = 1;
            m_LabelList[0].text = Global.GetErrorString("3000069");
            m_StateList[0] = 1;
            m_LabelList[0].color = Color.green;

            SoundManager.Active.EnableBGM = true;
            // The slider has just been snapped, so the saved value is exactly 1 or 0.
            PlayerPrefs.SetFloat("EnableBGM", m_SliderList[0].value);
        }
        else
        {
            m_SliderList[0].value = 0;
            m_LabelList[0].text = Global.GetErrorString("3000070");
            // State 2 marks the toggle as off, so the next SliderClick turns it back on.
            m_StateList[0] = 2;
            m_LabelList[0].color = Color.red;

            SoundManager.Active.EnableBGM = false;
            PlayerPrefs.SetFloat("EnableBGM", m_SliderList[0].value);
        }
    }

    public void RefreshSlider1()
    {
        if (m_SliderList[1].value > 0.5f)
        {
            m_SliderList[1].value = 1;
            m_LabelList[1].text = Global.GetErrorString("3000069");
            m_StateList[1] = 1;
            m_LabelList[1].color = Color.green;

            SoundManager.Active.EnableSFX = true;
            PlayerPrefs.SetFloat("EnableSFX", m_SliderList[1].value);
        }
        else
        {
            m_SliderList[1].value = 0;
            m_LabelList[1].text = Global.GetErrorString("3000070");
            m_StateList[1] = 2;
            m_LabelList[1].color = Color.red;

            SoundManager.Active.EnableSFX = false;
            PlayerPrefs.SetFloat("EnableSFX", m_SliderList[1].value);
        }
    }

    public void RefreshSlider2()
    {
        if (m_SliderList[2].value > 0.5f)
        {
            m_SliderList[2].value = 1;
            m_LabelList[2].text = Global.GetErrorString("3000069");
            m_StateList[2] = 1;
            m_LabelList[2].color = Color.green;

            // This setting only changes the slider and PlayerPrefs; SoundManager is not touched.
            PlayerPrefs.SetFloat("System", m_SliderList[2].value);
        }
        else
        {
            m_SliderList[2].value = 0;
            m_LabelList[2].text = Global.GetErrorString("3000070");
            m_StateList[2] = 2;
            m_LabelList[2].color = Color.red;

            PlayerPrefs.SetFloat("System", m_SliderList[2].value);
        }
    }

    public void RefreshSlider3()
    {
        if (m_SliderList[3].value > 0.5f)
        {
            m_SliderList[3].value = 1;
            m_LabelList[3].text = Global.GetErrorString("3000069");
            m_StateList[3] = 1;
            m_LabelList[3].color = Color.green;

            // Like index 2, the notice toggle only saves its value.
            PlayerPrefs.SetFloat("IsShowNotice", m_SliderList[3].value);
        }
        else
        {
            m_SliderList[3].value = 0;
            m_LabelList[3].text = Global.GetErrorString("3000070");
            m_StateList[3] = 2;
            m_LabelList[3].color = Color.red;

            PlayerPrefs.SetFloat("IsShowNotice", m_SliderList[3].value);
        }
    }

    public void GetLocationEnableBGMData()
    {
        if (PlayerPrefs.HasKey("EnableBGM"))
        {
            // A saved value of 1 or more turns the toggle on and 0 or less turns it off. A value
            // strictly between 0 and 1 leaves the slider as it is, and a missing key defaults to
            // on.
            if (PlayerPrefs.GetFloat("EnableBGM") >= 1)
            {
                m_SliderList[0].value = 1;
            }
            else if (PlayerPrefs.GetFloat("EnableBGM") <= 0)
            {
                m_SliderList[0].value = 0;
            }
        }
        else
        {
            m_SliderList[0].value = 1;
        }
    }

    public void GetLocationEnableSFXData()
    {
        if (PlayerPrefs.HasKey("EnableSFX"))
        {
            if (PlayerPrefs.GetFloat("EnableSFX") >= 1)
            {
                m_SliderList[1].value = 1;
            }
            else if (PlayerPrefs.GetFloat("EnableSFX") <= 0)
            {
                m_SliderList[1].value = 0;
            }
        }
        else
        {
            m_SliderList[1].value = 1;
        }
    }

    /// <summary>
    /// Loads all four saved settings into their sliders in index order 0, 1, 2, 3.
    /// </summary>
    public void UpdateUI()
    {
        GetLocationEnableBGMData();
        GetLocationEnableSFXData();
        GetLocationSystemSetData();
        GetLocationShowNoticeData();
    }

    public void GetLocationSystemSetData()
    {
        // When the key is missing this setting defaults to off, and a saved value is applied as
        // is, without being snapped to 0 or 1.
        float value = 0f;
        if (PlayerPrefs.HasKey("System"))
        {
            value = PlayerPrefs.GetFloat("System");
        }

        m_SliderList[2].value = value;
    }


    public void GetLocationShowNoticeData()
    {
        if (PlayerPrefs.HasKey("IsShowNotice"))
        {
            if (PlayerPrefs.GetFloat("IsShowNotice") >= 1)
            {
                m_SliderList[3].value = 1;
            }
            else if (PlayerPrefs.GetFloat("IsShowNotice") <= 0)
            {
                m_SliderList[3].value = 0;
            }
        }
        else
        {
            m_SliderList[3].value = 1;
        }
    }

    void SliderClick(GameObject Btn)
    {
        // The clicked button's position in m_SliderBtn selects the setting, so that list must be
        // in the same order as the others.
        int index = m_SliderBtn.IndexOf(Btn);

        // An off toggle (state 2) turns on; any other state turns off.
        if (m_StateList[index] == 2)
        {
            m_SliderList[index].value = 1;
            m_LabelList[index].text = Global.GetErrorString("3000069");
            m_StateList[index] = 1;
            m_LabelList[index].color = Color.green;

            // Only indexes 0, 1 and 3 have effects beyond the slider, label and state in this
            // handler.
            if (index == 0)
            {
                SoundManager.Active.EnableBGM = true;
                PlayerPrefs.SetFloat("EnableBGM", m_SliderList[index].value);
            }
            else if (index == 1)
            {
                SoundManager.Active.EnableSFX = true;
                PlayerPrefs.SetFloat("EnableSFX", m_SliderList[index].value);
            }
            else if (index == 3)
            {
                PlayerPrefs.SetFloat("IsShowNotice", m_SliderList[index].value);
            }
        }
        else
        {
            m_SliderList[index].value = 0;
            m_LabelList[index].text = Global.GetErrorString("3000070");
            m_StateList[index] = 2;
            m_LabelList[index].color = Color.red;
            if (index == 0)
            {
                SoundManager.Active.EnableBGM = false;
                PlayerPrefs.SetFloat("EnableBGM", m_SliderList[index].value);
            }
            else if (index == 1)
            {
                SoundManager.Active.EnableSFX = false;
                PlayerPrefs.SetFloat("EnableSFX", m_SliderList[index].value);
            }
            else if (index == 3)
            {
                PlayerPrefs.SetFloat("IsShowNotice", m_SliderList[index].value);
            }
        }
    }
}
