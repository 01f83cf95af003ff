using UnityEngine;

namespace FenroLix.Const
{
    public static class ConstScreen
    {
        public const float ReferenceWidth = 1152f;
        public const float ReferenceHeight = 2048f;

        /// <summary>
        /// Canvas scale for the 1152x2048 reference: screens wider than 9:16 fit by height, the
        /// others by width.
        /// </summary>
        public static float GetScreenScale()
        {
            float width = Screen.width;
            float height = Screen.height;
            if (width / height > ReferenceWidth / ReferenceHeight)
            {
                return height / ReferenceHeight;
            }
            return width / ReferenceWidth;
        }
    }
}
