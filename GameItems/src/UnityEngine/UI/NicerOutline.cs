/*
 * Draws an outline around a UI graphic by adding eight offset, recoloured copies of its mesh
 * behind the original: four diagonals and four straight sides. ModifyMesh pulls the triangle
 * vertex stream, ModifyVertices grows it, and the stream is written back. The setters mark the
 * graphic's vertices dirty so changes redraw. For best-fit text the offset shrinks with the font
 * size actually used.
 */
using UnityEngine;
using UI = UnityEngine.UI;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Nicer Outline")]
    public class NicerOutline : BaseMeshEffect
    {
        [SerializeField]
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        [SerializeField]
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        [SerializeField]
        private bool m_UseGraphicAlpha = true;
        public Color effectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                // Each axis is clamped to between -600 and 600 before comparing, so (700, -900)
                // becomes (600, -600); an unchanged value skips the redraw.
                if (value.x > 600) value.x = 600;
                if (value.x < -600) value.x = -600;
                if (value.y > 600) value.y = 600;
                if (value.y < -600) value.y = -600;

                if (m_EffectDistance == value)
                    return;

                m_EffectDistance = value;

                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        public bool useGraphicAlpha
        {
            get { return m_UseGraphicAlpha; }
            set
            {
                m_UseGraphicAlpha = value;
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        /// <summary>
        /// Each vertex in [start, end) is first copied unchanged to the end of the list, and then
        /// the one left in place is moved by (x, y) and recoloured. The range becomes shadow, and
        /// the originals follow it and draw on top.
        /// </summary>
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            int count = verts.Count * 2;
            if (verts.Capacity < count)
                verts.Capacity = count;

            for (int i = start; i < end; ++i)
            {
                UIVertex vt = verts[i];
                verts.Add(vt);

                Vector3 v = vt.position;
                v.x += x;
                v.y += y;
                vt.position = v;
                var newColor = color;
                // With graphic alpha on, the effect alpha is scaled by the vertex's: an effect
                // alpha of 128 on a vertex of alpha 128 gives 64.
                if (m_UseGraphicAlpha)
                    newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
                vt.color = newColor;
                verts[i] = vt;
            }
        }

        public override void ModifyMesh(VertexHelper vertexHelper)
        {
            if (!IsActive())
                return;

            var verts = new List<UIVertex>();
            vertexHelper.GetUIVertexStream(verts);

            // The list keeps triangle order, and each pass adds as many vertices as it shadows, so
            // the count stays a multiple of three.
            ModifyVertices(verts);
            vertexHelper.Clear();
            vertexHelper.AddUIVertexTriangleStream(verts);
        }

        public void ModifyVertices(List<UIVertex> verts)
        {
            if (!IsActive())
                return;

            var text = GetComponent<Text>();
            var textSizeMultiplyer = 1f;
            if (text && text.resizeTextForBestFit)
                textSizeMultiplyer = (float)text.cachedTextGenerator.fontSizeUsedForBestFit / (text.resizeTextMaxSize-1);
               
            var distanceX =  effectDistance.x * textSizeMultiplyer;
            var distanceY = effectDistance.y * textSizeMultiplyer;

            int start = 0;
            int end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, distanceX, distanceY);

            // Each later pass shadows only the originals the previous pass appended, so a mesh of
            // N vertices ends with 9N: eight shadow sets, then the originals.
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, distanceX, -distanceY);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -distanceX, distanceY);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -distanceX, -distanceY);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, distanceX, 0f);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -distanceX, 0f);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0f, distanceY);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0f, -distanceY);
        }
    }
}
