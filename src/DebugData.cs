/*
 * Debug settings asset; infiniteSpawning stops World from disabling spawn triggers after they
 * fire.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data Container/Debug Data", fileName = "Debug Data")]
public class DebugData : ScriptableObject
{
    public bool infiniteSpawning;
}
