/*
 * Chooses rendering and frame-rate settings from one of five quality tiers, and picks the tier
 * from the device's memory. checkQuality reads SystemInfo.systemMemorySize and calls setQuality.
 * setQuality sets Unity's quality level, texture limit and target frame rate, and also sets two
 * static flags on other classes.
 */
using UnityEngine;
public class GameQualityManager
{
    /// <summary>
    /// 质量等级，可以一定程度上跟 QualitySetting 中的等级对应上，但不保证完全对应
    /// </summary>
    public enum Quality : int
    {
        VeryLow,
        Low,
        Medium,
        High,
        VeryHigh
    }

    /// <summary>
    /// Every branch turns MobileBloom off and sets EffectQuality.NeedCutEffect. The tiers differ
    /// only in quality level index, texture limit and frame rate: 20, 25, 30, 30 and 35 fps from
    /// VeryLow up.
    /// </summary>
    public static void setQuality(Quality targetQuality)
    {
        switch (targetQuality)
        {
            case Quality.VeryLow:
                QualitySettings.SetQualityLevel(1);
                // masterTextureLimit drops that many top mipmap levels, so 2 renders textures at a
                // quarter of their size and 1 renders them at half.
                QualitySettings.masterTextureLimit = 2;
                MobileBloom.globallyEnabled = false;
                EffectQuality.NeedCutEffect = true;
                Application.targetFrameRate = 20;
                break;

            case Quality.Low:
                QualitySettings.SetQualityLevel(1);
                QualitySettings.masterTextureLimit = 1;
                MobileBloom.globallyEnabled = false;
                EffectQuality.NeedCutEffect = true;
                Application.targetFrameRate = 25;
                break;

            case Quality.Medium:
                QualitySettings.SetQualityLevel(0);
                QualitySettings.masterTextureLimit = 1;
                MobileBloom.globallyEnabled = false;
                EffectQuality.NeedCutEffect = true;
                Application.targetFrameRate = 30;
                break;

            // High and VeryHigh leave masterTextureLimit untouched, so it keeps the last value
            // set; after a Medium call it stays at 1.
            case Quality.High:
                QualitySettings.SetQualityLevel(0);
                MobileBloom.globallyEnabled = false;
                EffectQuality.NeedCutEffect = true;
                Application.targetFrameRate = 30;
                break;
            case Quality.VeryHigh:
                QualitySettings.SetQualityLevel(2);
                MobileBloom.globallyEnabled = false;
                EffectQuality.NeedCutEffect = true;
                Application.targetFrameRate = 35;
                break;
            // Reached only when an integer outside 0 to 4 is cast to Quality, and handled the same
            // as VeryHigh.
            default:
                QualitySettings.SetQualityLevel(2);
                MobileBloom.globallyEnabled = false;
                EffectQuality.NeedCutEffect = true;
                Application.targetFrameRate = 35;

                break;
        }
    }

    public static void checkQuality()
    {
        Debug.Log(string.Format("system memory size: {0}", SystemInfo.systemMemorySize));

        // systemMemorySize is in megabytes, so a 1024 MB device gets Medium (half-size textures,
        // 30 fps) and a 2048 MB device gets High.
        if (SystemInfo.systemMemorySize < 1500)
        {
            // 对于小内存，强制使用较低画质
            setQuality(Quality.Medium);
        }
        else
        {
            setQuality(Quality.High);
            // Set only on the High path; nothing here sets it back to false.
            NPCSpawner.cacheNPC = true;
        }
    }
}
