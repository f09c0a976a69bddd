using UnityEngine;

/// <summary>
/// The plain material of a menu model, put back when its outline is switched off.
/// </summary>
public class MaterialData : MonoBehaviour
{
	public Material NormalMat;
}
