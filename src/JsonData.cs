/*
 * Holds one JSON string in a ScriptableObject so it can be saved as an asset.
 */
using UnityEngine;
public class JsonData : ScriptableObject
{
    public string sJsonData;
    public JsonData()
	{
    }
}
