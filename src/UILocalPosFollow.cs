using UnityEngine;
using FenroLix.Common.Mono;

public class UILocalPosFollow : CachedMono {
	public GameObject parentObj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (parentObj != null) {
			// Copies local position only, so both line up when they share a parent.
			CachedTransform.localPosition = parentObj.transform.localPosition;	
		}
	}
}
