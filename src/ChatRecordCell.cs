/*
 * Unity component exposing two public UILabel fields, which Unity serializes so they can be
 * assigned in the Inspector; it holds no logic of its own.
 */
using UnityEngine;

public class ChatRecordCell : MonoBehaviour
{
    public UILabel  m_Type  ;
    public UILabel  m_Des   ;
}
