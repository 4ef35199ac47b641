using UnityEngine;
using Random = UnityEngine.Random;

namespace BelroVel
{
    // Atributes
    [RequireComponent(typeof(UIWidget))]

    /// <summary>
    /// Resize widget.
    /// </summary>
    internal class WidgetResize : MonoBehaviour
    {
        /// <summary>
        /// Labels of the widget.
        /// </summary>
        [SerializeField]
        private UILabel[] p_Labels;

        /// <summary>
        /// Widget.
        /// </summary>
        private UIWidget p_Widget;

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
            p_Widget = GetComponent<UIWidget>();
            p_InitWidth = p_Widget.width;
        }

        /// <summary>
        /// Update.
        /// </summary>
        private void Update()
        {
            // Find max width
            int maxWidth = 0;
            // An empty label array leaves the widget at its starting width.
            for (int i = 0; i < p_Labels.Length; i++)
            {
                maxWidth = System.Math.Max(maxWidth, p_Labels[i].width);
            }

            // Check
            int width = System.Math.Max(p_InitWidth, maxWidth);

            // Assigning only on change avoids rebuilding the widget every frame.
            if (p_Widget.width != width)
            {
                p_Widget.width = width;
            }
        }
    }
}
