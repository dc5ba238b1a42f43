/*
 * Drives one grid cell through a timed refresh of its ground texture and item. FreshNewCell sets a
 * delay, texture and prefab index and enters DelayFresh. The cell then goes to RemoveItem, which
 * plays Close; to Rotation, which flips the ground cube and swaps the texture; and to AddItem,
 * which spawns the next item and plays Open, before settling in Normal. Update calls UpdateState
 * each frame, which checks timers or animation state and calls EnterState to do a state's one-time
 * work. InitCell enters Born, which goes to Normal on the next frame, and RotateCell enters
 * Rotation directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TBCell : MonoBehaviour {

    public enum State{
        Born = 0,
        DelayFresh = 1,
        RemoveItem = 2,
        Rotation = 3,
        AddItem  = 4,
        Normal   = 5,
    }

    public State m_currState;

    /// <summary>
    /// Indexed directly by textureID.
    /// </summary>
    public List< Texture > m_TextureList = new List< Texture >();
    /// <summary>
    /// prefabID arguments index this list from 1; a value of 0 or less means no item.
    /// </summary>
    public List< GameObject > m_ItemPrefabList = new List< GameObject >();

    public GameObject m_ItemPos = null;
    public GameObject m_ItemObj = null;
    public GameObject m_groundObj = null;

    public Texture m_currTexture;
    public Texture m_nextTexture;

    /// <summary>
    /// Accumulated z rotation of the ground cube, alternating 180 and 0 with each flip.
    /// </summary>
    public Vector3 m_nextRotate = new Vector3( 0 , 0 , 0 );

    /// <summary>
    /// A value of −1 means no item is spawned on the next Born or AddItem.
    /// </summary>
    public int m_nextPrefabIndex;

    public float m_timer;
    /// <summary>
    /// Time from entering RemoveItem until the flip starts. The next two delays are measured from
    /// entering Rotation: with the defaults, the texture changes 0.1 s into the 0.6 s flip and the
    /// item is added at 0.4 s.
    /// </summary>
    public float m_delayTimeToRotation = 1.0f;
    public float m_delayTimeToChangeTexture = 0.1f;
    public float m_delayTimeToAddItem = 0.4f;
    public float m_delayTime;

    public int m_x;
    public int m_y;
    public short m_pos;

    public void InitCell( float delayTime , int textureID , int prefabID ){
        // A child named SoilCube is required here.
        m_groundObj = transform.FindChild( "SoilCube" ).gameObject;

        m_delayTime = delayTime;

        m_currTexture = m_TextureList[ textureID ];
        m_groundObj.GetComponent< Renderer >().material.SetTexture( "_MainTex", m_currTexture );
        // prefabID 1 maps to list index 0, and prefabID 0 gives −1, which means no item.
        m_nextPrefabIndex = prefabID - 1;

        EnterState( State.Born );
    }

    public void FreshNewCell( float delayTime , int textureID , int prefabID ){
        m_delayTime = delayTime;

        m_nextTexture = m_TextureList[ textureID ];
        m_nextPrefabIndex = prefabID - 1;

        EnterState( State.DelayFresh );
    }

    public void RotateCell(){
        // Reapplies the current texture, so the flip shows no change, and sets −1 so that no new
        // item follows.
        m_nextTexture = m_currTexture;
        m_nextPrefabIndex = -1;

        EnterState( State.Rotation );
    }

    public void EnterState( State state ){
        switch( m_currState ){
            case State.Born:
            case State.Normal:
            break;
            case State.RemoveItem:
            case State.Rotation:
            case State.AddItem:
            break;
        }

        m_currState = state;
        switch( state ){
            case State.Born:
                // Plays Stand on the item's own Animations and on those found by
                // GetComponentsInChildren.
                if( m_nextPrefabIndex >= 0 ){
                    m_ItemObj = NGUITools.AddChild( m_ItemPos , m_ItemPrefabList[ m_nextPrefabIndex ] );
                }

                if( m_ItemObj != null ){
                    Animation[] baseAnims = m_ItemObj.GetComponents<Animation>();
                    foreach(Animation baseAnim in baseAnims)
                    {
                        baseAnim.Play( "Stand" );
                    }

                    Animation[] anims = m_ItemObj.GetComponentsInChildren<Animation>();
                    foreach(Animation anim in anims)
                    {
                        anim.Play( "Stand" );
                    }


                }
            break;
            case State.DelayFresh:
                m_timer = 0f;
            break;
            case State.RemoveItem:
                m_timer = 0f;
                // Close is played here; the item itself is destroyed later, on entry to Rotation.
                if( m_ItemObj != null ){
                    Animation[] baseAnims = m_ItemObj.GetComponents<Animation>();
                    foreach(Animation baseAnim in baseAnims)
                    {
                        baseAnim.Play( "Close" );
                    }

                    Animation[] anims = m_ItemObj.GetComponentsInChildren<Animation>();
                    foreach(Animation anim in anims)
                    {
                        anim.Play( "Close" );
                    }
                }
            break;
            case State.Rotation:
                Destroy( m_ItemObj );

                // Adds 180 modulo 360, so flips alternate between 180 and 0. iTween rotates the
                // ground cube there over 0.6 s with cubic ease-out and then calls RotateComplete
                // on this object.
                m_nextRotate = new Vector3( 0 , 0 , ( m_nextRotate.z + 180f ) % 360f );
                Hashtable arg = new Hashtable();
                arg["rotation"]=m_nextRotate;
                arg["time"]=0.6f;
                arg["oncomplete"]="RotateComplete";
                arg["easetype"] = iTween.EaseType.easeOutCubic;
                arg["oncompletetarget"] = gameObject;
                iTween.RotateTo( m_groundObj , arg );
                
                
                m_timer = 0f;
            break;
            case State.AddItem:
                // With a negative index m_ItemObj is not reassigned here, so the checks below act
                // on whatever it already holds.
                if( m_nextPrefabIndex >= 0 ){
                    m_ItemObj = NGUITools.AddChild( m_ItemPos , m_ItemPrefabList[ m_nextPrefabIndex ] );
                }

                if( m_ItemObj != null ){
                    Animation[] baseAnims = m_ItemObj.GetComponents<Animation>();
                    foreach(Animation baseAnim in baseAnims)
                    {
                        baseAnim.Play( "Open" );
                    }

                    Animation[] anims = m_ItemObj.GetComponentsInChildren<Animation>();
                    foreach(Animation anim in anims)
                    {
                        anim.Play("Open");
                    }


                }
                
            break;
            case State.Normal:
            break;
        }
    }

    public void UpdateState(){
        switch( m_currState ){
            case State.Born:
                EnterState( State.Normal );
            break;
            case State.DelayFresh:
                m_timer += Time.deltaTime;

                if( m_timer >= m_delayTime ){
                    EnterState( State.RemoveItem );
                }
            break;
            case State.RemoveItem:
                m_timer += Time.deltaTime;

                if( m_timer >= m_delayTimeToRotation ){
                    EnterState( State.Rotation );
                }
            break;
            case State.Rotation:
                m_timer += Time.deltaTime;

                // The swap runs once after 0.1 s; clearing m_nextTexture stops it from repeating
                // on later frames.
                if( m_timer >= m_delayTimeToChangeTexture && m_nextTexture != null ){
                    m_groundObj.GetComponent< Renderer >().material.SetTexture( "_MainTex" , m_nextTexture );
                    m_currTexture = m_nextTexture;
                    m_nextTexture = null;
                }

                // AddItem is entered on this timer alone, whether or not the iTween rotation has
                // finished.
                if( m_timer >= m_delayTimeToAddItem ){
                    EnterState( State.AddItem );
                }
            break;
            case State.AddItem:
                // Stays in AddItem until no Animation on the item is still playing Open.
                if( IsAnimationEnd("Open"))
                {
                    EnterState( State.Normal );
                }
            break;
            case State.Normal:
            break;
        }
    }

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
        UpdateState();
    }

    void RotateComplete(){

    }

    /// <summary>
    /// Returns false while any Animation on the item or its children is playing animName; otherwise
    /// returns true, including when there is no item.
    /// </summary>
    public bool IsAnimationEnd(string animName)
    {
        if(m_ItemObj!=null)
        {
            Animation[] baseAnims = m_ItemObj.GetComponents<Animation>();
            foreach(Animation baseAnim in baseAnims)
            {
                if (baseAnim.IsPlaying (animName))
                {
                    return false;
                }
            }

            Animation[] anims = m_ItemObj.GetComponentsInChildren<Animation>();
            foreach(Animation anim in anims)
            {
                if (anim.IsPlaying (animName))
                {
                    return false;
                }
            }


        }
        return true;
    }

    /// <summary>
    /// True only while m_ItemObj is null.
    /// </summary>
    public bool IsCanMove()
    {
        if(m_ItemObj != null)
        {
            return false;
        }
        return true;
    }

}
