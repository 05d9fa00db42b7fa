/*
 * Keeps its GameObject listed in GameMgr.Instance.WindowLists only while it is enabled.
 */
using UnityEngine;

public class LoadShowAdmob : MonoBehaviour
{	  
	void OnEnable ()
	{
		GameMgr.Instance.WindowLists.Add(gameObject);
	}
    private void OnDisable()
    { 
            GameMgr.Instance.WindowLists.Remove(gameObject); 
    }
  
}
