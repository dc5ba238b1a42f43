/*
 * Empty component with no fields, methods or behaviour.
 */
using UnityEngine;

public class SkillLevelup : MonoBehaviour
{

}
