using GameCore;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Component with no fields and an empty Start, so it does nothing by itself.
/// </summary>
public class TipUIMag :MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	}
}
