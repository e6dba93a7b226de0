/*
 * Draws a four-direction outline around UI text and scales the offset to the font size that
 * best-fit sizing chose, so the outline keeps its proportion as the text shrinks.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Effects/Extensions/BestFit Outline")]
	public class BestFitOutline : Shadow
	{
		protected BestFitOutline()
		{ }

		public override void ModifyMesh(Mesh mesh)
		{
			if (!IsActive())
				return;

			var output = new List<UIVertex>();
			using (var helper = new VertexHelper(mesh))
			{
				helper.GetUIVertexStream(output);
			}
			
			Text text = GetComponent<Text>();
			float scale = 1;
			if ((bool)text && text.resizeTextForBestFit)
			{
				// Ratio of the fitted size to the maximum size minus one, for example 29 / (31 -
				// 1) ≈ 0.97; without best fit the scale stays 1.
				scale = (float)text.cachedTextGenerator.fontSizeUsedForBestFit / (text.resizeTextMaxSize - 1);
			}

			// Each pass starts at the block the previous pass appended, giving copies offset to
			// (+x,+y), (+x,-y), (-x,+y) and (-x,-y).
			int start = 0;
			int end = output.Count;
			ApplyShadowZeroAlloc(output, effectColor, start, output.Count, effectDistance.x * scale, effectDistance.y * scale);

			start = end;
			end = output.Count;
			ApplyShadowZeroAlloc(output, effectColor, start, output.Count, effectDistance.x * scale, -effectDistance.y * scale);

			start = end;
			end = output.Count;
			ApplyShadowZeroAlloc(output, effectColor, start, output.Count, -effectDistance.x * scale, effectDistance.y * scale);

			start = end;
			end = output.Count;
			ApplyShadowZeroAlloc(output, effectColor, start, output.Count, -effectDistance.x * scale, -effectDistance.y * scale);

			// The enlarged vertex list is rebuilt into the mesh as triangles.
			using (var helper = new VertexHelper())
			{
				helper.AddUIVertexTriangleStream(output);
				helper.FillMesh(mesh);
			}
		}
	}
}
