using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The paths of wave mode; units spawn at the NPCSpawns nodes.
/// </summary>
public class NodeNetwork : MonoBehaviour
{
	public List<Node> NPCSpawns = new List<Node>();
}
