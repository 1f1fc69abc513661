/*
 * Draws an outline around UI Text by placing eight tinted, offset copies of the glyph mesh under
 * it: four diagonal and four along the axes. Each copy comes from Shadow's ApplyShadowZeroAlloc.
 * When the Text's material uses the "Text Effects/Fancy Text" shader, the copies get their uv1 set
 * to zero.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

/* Outline with blending
 */

[AddComponentMenu("UI/EvriNia Effects/Better Outline")]
[RequireComponent(typeof(Text))]
public class BetterOutline : Shadow
{
    protected BetterOutline()
    {

    }
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        var verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);

        int vCount = verts.Count;

        var start = 0;
        var end = 0;

        for (var x = -1; x <= 1; x++)
        {
            for (var y = -1; y <= 1; y++)
            {
                if (x != 0 && y != 0)
                {
                    // ApplyShadowZeroAlloc shifts and tints the given range in place and appends
                    // an untouched copy. Each pass therefore works on the previous pass's copy,
                    // and the real text ends up last, drawn on top.
                    start = end;
                    end = verts.Count;
                    // 0.707 is about 1/√2, so diagonal copies sit about as far out as the
                    // axis-aligned ones.
                    ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, x * effectDistance.x * 0.707f, y * effectDistance.y * 0.707f);
                }
            }
        }

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, 0);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, 0);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, -effectDistance.y);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, effectDistance.y);

        if (gameObject.GetComponent<Text>().material.shader == Shader.Find("Text Effects/Fancy Text"))
        {
            // Covers only the outline copies. With 100 text vertices the mesh grows to 900, and
            // the first 800 are changed.
            for (int a = 0; a < verts.Count - vCount; a++)
            {
                UIVertex newVertex = verts[a];
                newVertex.uv1 = (new Vector2(0, 0));
                verts[a] = newVertex;
            }
        }

        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }
}
