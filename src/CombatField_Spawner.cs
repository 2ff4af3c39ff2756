/*
 * Declares an empty serializable class with no fields or behaviour.
 */
using UnityEngine;
using System;

[Serializable]
public class CombatField_Spawner
{

}
