/*
 * A battle scene type that adds nothing to BattleScene and only inherits its behaviour.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using tornevan.Bundle;
using UnityEngine;

public class BattleSceneProtect : BattleScene
{
}
