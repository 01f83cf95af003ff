/*
 * Sets a sorting layer and order on renderers once, in Awake, then removes itself.
 */
using UnityEngine;

public class RenderOrder : MonoBehaviour {
	private Renderer rd;
	public int sortingOrder = 0;
    public string sortingLayer = "Default";
    public bool includeAllChilds = false;

	void Awake() {
        if (includeAllChilds)
        {
            // By default this includes this object's own Renderer and skips inactive children.
            Renderer[] rds = gameObject.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < rds.Length; ++i)
            {
                rds[i].sortingOrder = sortingOrder;
                rds[i].sortingLayerName = sortingLayer;
            }
        }
        else
        {
            rd = GetComponent<Renderer>();
            if (rd)
            {
                rd.sortingOrder = sortingOrder;
                rd.sortingLayerName = sortingLayer;
            }
        }
        // Only this component is destroyed, so the settings stay on the renderers but are never
        // applied again.
        Object.Destroy(this);
	}
}
