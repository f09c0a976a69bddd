/*
 * Holds prefab lists. SpawnEnemy instantiates a copy of the chosen enemy prefab at the world
 * origin with no rotation. GetCharacter and GetBoss return the stored prefab itself, not an
 * instance. An index outside a list throws ArgumentOutOfRangeException.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour {
	public static SpawnManager instance;

	public List<GameObject> EnemiesPool = new List<GameObject>();
	public List<GameObject> CharacterPool = new List<GameObject>();
	public List<GameObject> BossPool = new List<GameObject>();

	public void Init () {
		instance = this;
	}

	public void SpawnEnemy (out GameObject enemy, int prefab = 0)
	{
		enemy = Instantiate(EnemiesPool[prefab], Vector3.zero, Quaternion.identity);
	}

	public GameObject GetCharacter (int index)
	{
		return CharacterPool[index];
	}

	public GameObject GetBoss (int index)
	{
		return BossPool[index];
	}
}
