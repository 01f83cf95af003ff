/*
 * Each frame, writes the integer index into the attached Image's material as the shader float
 * "_index".
 */
using UnityEngine;
using UnityEngine.UI;


public class UIMatAnimKey : MonoBehaviour
{
    Image img;

    public int index = 1;

    // Update is called once per frame
    void Update()
    {
        if (img == null)
        {
            img = GetComponent<Image>();
        }

        // Unity's bool check skips a missing Image or material.
        if (img && img.material)
        {
            img.material.SetFloat(Shader.PropertyToID("_index"), index);
        }
    }
}
