/*
 * Replaces a UI graphic's mesh with a ring or pie-shaped sector cut from its sprite. ModifyMesh
 * clamps the public fields, builds an outer arc of vertices and then either a matching inner arc
 * or one centre vertex, and joins them into triangles. ConvertUV maps each point of the unit
 * square into the sprite's outer UV rectangle. SetCurtting sets every field at once, and the Image
 * and RectTransform on the same object are looked up lazily and cached.
 */
using System.Collections.Generic;
using UnityEngine.Sprites;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    /// <summary>
    /// 环形裁切图像
    /// </summary>
    public class RingCuttingImage : BaseMeshEffect
    {
        /// <summary>
        /// Cached on the first ModifyMesh call.
        /// </summary>
        private RectTransform selfTrans = null;
        private Image image = null;
        /// <summary>
        /// 角度，360完整
        /// </summary>
        public float angle = 0f;

        /// <summary>
        /// Degrees where the arc begins, turning about the z axis from +x; clamped to 0..360 on
        /// each rebuild.
        /// </summary>
        public float angleStart = 0f;

        /// <summary>
        /// x is the inner radius and y the outer radius, both as fractions of rect width clamped to
        /// 0..0.5; x at or below 0 gives a filled sector.
        /// </summary>
        public Vector2 radiusRange;

        /// <summary>
        /// 顶点数量单位
        /// </summary>
        public float verticeCountPerAngle;

        protected RingCuttingImage()
        {
        }

        public void SetCurtting(float angleStart, float angle, float radiusStart, float radiusEnd, float verticeCountPerAngle = 1f)
        {
            this.angleStart = angleStart;
            this.angle = angle;
            radiusRange = new Vector2(radiusStart, radiusEnd);
            this.verticeCountPerAngle = verticeCountPerAngle;
            if (!image)
                image = this.GetComponent<Image>();
            // Resizes the rect to the sprite, which changes the width that vertex positions are
            // scaled by.
            image.SetNativeSize();
        }

        int getVerticeCountByAngle()
        {
            // At least 2 so the arc has one segment: 1 per degree over 90 degrees gives 90
            // vertices, and angle 0 still gives 2.
            return Mathf.Max((int)(verticeCountPerAngle * angle), 2);
        }


        public override void ModifyMesh(VertexHelper vh)
        {
            angle = Mathf.Clamp(angle, 0f, 360f);
            angleStart = Mathf.Clamp(angleStart, 0f, 360f);
            radiusRange.x = Mathf.Clamp(radiusRange.x, 0f, 0.5f);
            radiusRange.y = Mathf.Clamp(radiusRange.y, 0f, 0.5f);

            if (!selfTrans)
                selfTrans = this.GetComponent<RectTransform>();

            if (!image)
                image = this.GetComponent<Image>();

            var sprite = image.overrideSprite;
            Vector4 spriteUV = sprite != null
                ? DataUtility.GetOuterUV(sprite)
                : Vector4.zero;

            var verticeCount = getVerticeCountByAngle();
            // Dividing by count minus one puts the last vertex exactly at angleStart + angle; 90
            // degrees over 90 vertices steps about 1.011 degrees.
            var eachVAngle = angle / (verticeCount - 1);

            bool isCircle = radiusRange.x <= 0;
            var outerVertices = new List<UIVertex>(verticeCount);
            var innerVertices = new List<UIVertex>(isCircle ? 1 : verticeCount);
            var verticeMergeList = new List<UIVertex>(verticeCount + (isCircle ? 1 : verticeCount));

            for (int index = 0; index < verticeCount; index++)
            {
                var vertice = new UIVertex();

                Quaternion rotation = Quaternion.AngleAxis(angleStart + eachVAngle * index, Vector3.forward);
                Vector2 pos = rotation * Vector3.right;
                // Scaled by width only, so the shape stays circular and radius 0.5 reaches half
                // the width from the local origin.
                vertice.position = pos * selfTrans.rect.width* radiusRange.y;
                
                vertice.color = image.color;
                // Radius fraction plus 0.5 lands in the 0..1 square; outer radius 0.5 at 0 degrees
                // gives (1, 0.5).
                vertice.uv0 = ConvertUV( spriteUV, pos*radiusRange.y + new Vector2(0.5f, 0.5f));
                outerVertices.Add(vertice);
                verticeMergeList.Add(vertice);
            }

            // Inner vertices take indices verticeCount to 2*verticeCount-1, at the same angles as
            // the outer ones.
            if (!isCircle)
            {
                for (int index = 0; index < verticeCount; index++)
                {
                    var vertice = new UIVertex();
                    Quaternion rotation = Quaternion.AngleAxis(angleStart + eachVAngle * index, Vector3.forward);
                    Vector2 pos = rotation * Vector3.right;
                    vertice.position = pos * selfTrans.rect.width * radiusRange.x;
                    vertice.color = image.color;
                    vertice.uv0 = ConvertUV(spriteUV, pos * radiusRange.x + new Vector2(0.5f, 0.5f));
                    innerVertices.Add(vertice);
                    verticeMergeList.Add(vertice);
                }
            }
            else
            {
                // A single centre vertex becomes the last index, shared by every fan triangle.
                var vertice = new UIVertex();
                vertice.position = Vector2.zero;
                vertice.color = image.color;
                vertice.uv0 = ConvertUV(spriteUV, new Vector2(0.5f, 0.5f));
                innerVertices.Add(vertice);
                verticeMergeList.Add(vertice);
            }

            
            List<int> triangles;

            if (isCircle)
            {
                //半径范围太小时，当作实心圆处理
                var triangleCount = 3 * (verticeCount-1);
                triangles = new List<int>(triangleCount);
                for (int index=0;index<verticeCount-1; index++)
                {
                    //0与最后一个之间
                    triangles.Add(index);
                    triangles.Add(verticeMergeList.Count - 1);//최중앙넣기
                    triangles.Add(index + 1);
                }
            }
            else
            {
                var triangleCount = 6 * (verticeCount - 1);
                triangles = new List<int>(triangleCount);
                for (int index = 0; index < verticeCount-1; index++)
                {
                    // Each segment is a quad split into two triangles over outer i, i+1 and inner
                    // i, i+1.
                    triangles.Add(index);
                    triangles.Add(verticeCount + index);
                    triangles.Add(index + 1);

                    triangles.Add(index + 1);
                    triangles.Add(verticeCount + index);
                    triangles.Add(verticeCount + index + 1);
                }
            }

            // Clearing drops the Image's own quad so only the ring remains.
            vh.Clear();
            vh.AddUIVertexStream(verticeMergeList, triangles);
        }


        Vector2 ConvertUV(Vector4 spriteUV, Vector2 InZeroOneUV)
        {
            InZeroOneUV.x = Mathf.Lerp(spriteUV.x, spriteUV.z, InZeroOneUV.x);
            InZeroOneUV.y = Mathf.Lerp(spriteUV.y, spriteUV.w, InZeroOneUV.y);
            return InZeroOneUV;
        }
    }
}
