using UnityEngine;
using UnityEngine.Serialization;


[AddComponentMenu("")] // Hide post processing scripts from the add component menu since it is added to a parent script already.
//基类    共有的 全局的函数  
public class PostProcessBase : MonoBehaviour
{
    public Shader shader; //用到的shader  继承的话 只要定义shader就可以了
    private Material m_Material;
    public bool m_isEffectEnd = true;
    /// <summary>
    /// 创建材质
    /// </summary>
    protected Material material
    {
        get
        {
            // Built lazily on first use, so shader must be set before the first read.
            if (m_Material == null)
            {
                m_Material = new Material(shader);//创建材质
                // HideAndDontSave keeps the material out of the scene and hierarchy, so it has to
                // be destroyed by hand, as OnDisable does.
                m_Material.hideFlags = HideFlags.HideAndDontSave; //尽量不保存
            }
            return m_Material;
        }
    }

    /// <summary>
    /// Checks for supported image effects on initialization once.
    /// By deactivating the script any script component referencing it will
    /// no longer fire it's image effects.
    /// 不支持图像效果 取消此脚本
    /// </summary>
    protected void Start()
    {
        
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        // A missing or unsupported shader disables the effect instead of blitting with it.
        if (!shader || !shader.isSupported)
            enabled = false;
    }

    /// <summary>
    /// Cleans up and destroys the created material when this script is deactivated
    /// OnDisable() is called when the behaviour becomes disabled or inactive.
    /// https://docs.unity3d.com/Documentation/ScriptReference/MonoBehaviour.OnDisable.html
    /// </summary>
    protected void OnDisable()
    {
        // DestroyImmediate also works in edit mode, where Destroy cannot be used; the next
        // material read builds a new one.
        if (m_Material)
        {
            //Destroy material if it exists
            DestroyImmediate(m_Material);
        }
    }
}
