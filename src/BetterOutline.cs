// edit triangles instead of vertices

using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[AddComponentMenu("UI/ToJ Effects/Better Outline", 0)]
[RequireComponent(typeof(Text))]
public class BetterOutline : Shadow 
{	
	protected BetterOutline() {}

	public override void ModifyMesh(VertexHelper vh)
	{
		if (!this.IsActive())
			return;

		var verts = new List<UIVertex>();
		vh.GetUIVertexStream(verts);

		var neededCpacity = verts.Count;

		// start and end mark the block holding the current unshifted glyphs. Each
		// ApplyShadowZeroAlloc pass recolors and offsets verts[start..end) and appends an
		// unshifted copy, which the next pass then works on. With n input vertices the list grows
		// by n per pass and ends at 9n.
		var start = 0;
		var end = 0;
		for (int x = -1; x <= 1; x++) 
		{
		    for (int y = -1; y <= 1; y++)
		    {
		        // Skipping any zero axis leaves the four diagonal corners. The four straight sides
		        // are added after the loop.
		        if (x == 0 || y == 0)
		            continue;

		        start = end;
		        end = verts.Count;
		        // 0.707 is about 1/√2, so for equal x and y distances a diagonal offset is as long
		        // as the axis offsets below.
		        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, x * effectDistance.x * 0.707f, y * effectDistance.y * 0.707f);
		    }
		}
        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, 0f);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, 0f);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0f, -effectDistance.y);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0f, effectDistance.y);

        var outputIsFancyText = GetComponent<Text>().material.shader == Shader.Find("Text Effects/Fancy Text");
        if (outputIsFancyText)
        {
            // verts.Count - neededCpacity is the 8n outline vertices at the front of the list.
            // Only their uv1 is zeroed; the last block of real glyphs keeps its own.
            for (int i = 0; i < verts.Count - neededCpacity; i++)
            {
                var vert = verts[i];
                vert.uv1 = new Vector2(0, 0);
                verts[i] = vert;
            }
        }

        // GetUIVertexStream returned a triangle list, so the mesh is rebuilt as triangles with the
        // outline copies first and the glyphs drawn last, on top.
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }
}
