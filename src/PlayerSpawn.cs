/*
 * Marker component carrying a radar level number for a spawn point.
 */
using UnityEngine;

public class PlayerSpawn : MonoBehaviour {
    public int radarLevel;
}
