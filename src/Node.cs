using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A point of a wave path; a node with no connections is a path's end, where units escape.
/// </summary>
public class Node : MonoBehaviour
{
	public List<Node> NodeConnections = new List<Node>();
	public float pathWidth;
}
