using UnityEngine;
using Random = UnityEngine.Random;

namespace BelroVel
{
    // Atributes
    [RequireComponent(typeof(UISprite))]

    /// <summary>
    /// Resize head.
    /// </summary>
    internal class HeaderResize : MonoBehaviour
    {
        /// <summary>
        /// Title.
        /// </summary>
        [SerializeField]
        private UILabel p_Title;

        /// <summary>
        /// Sprite.
        /// </summary>
        private UISprite p_Sprite;

        /// <summary>
        /// Init width.
        /// </summary>
        private int p_InitWidth;

        /// <summary>
        /// Init.
        /// </summary>
        private void Start()
        {
            // Init
            p_Sprite = GetComponent<UISprite>();
            // Width is read in Start, so the editor-set size is the minimum.
            p_InitWidth = p_Sprite.width;
        }

        /// <summary>
        /// Update.
        /// </summary>
        private void Update()
        {
            // The header keeps at least its starting width and otherwise stays 100 units wider
            // than the title, for example a 300-wide title gives 400.
            int width = System.Math.Max(p_InitWidth, p_Title.width + 100);

            // Writing only on change avoids marking the widget dirty every frame.
            if (p_Sprite.width != width)
            {
                p_Sprite.width = width;
            }
        }
    }
}
