/*
 * Shows a given number of star objects, cloning the hidden template under the same parent whenever
 * more are needed and keeping the clones for reuse. A smaller count only deactivates the surplus
 * stars, so the list never shrinks.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStarCountHelper : MonoBehaviour{
	public GameObject m_starGameObject;
	public List<GameObject> gameObjects = new List<GameObject>();
	// Use this for initialization
	void Awake () {
		m_starGameObject.SetActive(false);
	}

	public void SetCount (int count){
		if (count >= gameObjects.Count) {
			for (int i = 0; i < count; i++) {
				if (i < gameObjects.Count) {
					gameObjects [i].SetActive (true);
				} else {
					GameObject obj = GameObject.Instantiate (m_starGameObject, m_starGameObject.transform.parent);
					obj.SetActive (true);
					gameObjects.Add (obj);
				}
			}
		} else {
			for (int i = 0; i < gameObjects.Count; i++) {
				if (i < count) {
					gameObjects [i].SetActive (true);
				} else {
					gameObjects [i].SetActive (false);
				}
			}
		}
	}
}
