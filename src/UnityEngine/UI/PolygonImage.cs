using System.Collections.Generic;
using UnityEngine.Sprites;

namespace UnityEngine.UI
{
    /// <summary>
    /// Replaces the Image's quad with the sprite's own polygon (sprite.vertices and triangles),
    /// mapped from the sprite bounds into the rect, so only the visible shape is drawn.
    /// </summary>
    public class PolygonImage : BaseMeshEffect
    {
        private Image image = null;

        protected PolygonImage()
        {
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!image)
                image = this.GetComponent<Image>();

            Sprite sprite = image != null ? image.overrideSprite : null;
            if (sprite == null)
                return;

            Rect rect = image.rectTransform.rect;
            Vector4 spriteUV = DataUtility.GetOuterUV(sprite);
            Vector2[] spriteVertices = sprite.vertices;
            ushort[] spriteTriangles = sprite.triangles;
            Vector2 center = sprite.bounds.center;
            Vector2 size = sprite.bounds.size;

            var vertices = new List<UIVertex>(spriteVertices.Length);
            for (int i = 0; i < spriteVertices.Length; i++)
            {
                // 0..1 inside the sprite bounds, the same mapping ImageHelper's hit test uses.
                float x = (spriteVertices[i].x - center.x) / size.x + 0.5f;
                float y = (spriteVertices[i].y - center.y) / size.y + 0.5f;
                var vertice = new UIVertex();
                vertice.position = new Vector3(Mathf.Lerp(rect.xMin, rect.xMax, x), Mathf.Lerp(rect.yMin, rect.yMax, y), 0f);
                vertice.color = image.color;
                vertice.uv0 = new Vector2(Mathf.Lerp(spriteUV.x, spriteUV.z, x), Mathf.Lerp(spriteUV.y, spriteUV.w, y));
                vertices.Add(vertice);
            }

            var triangles = new List<int>(spriteTriangles.Length);
            for (int i = 0; i < spriteTriangles.Length; i++)
            {
                triangles.Add(spriteTriangles[i]);
            }

            vh.Clear();
            vh.AddUIVertexStream(vertices, triangles);
        }
    }
}
