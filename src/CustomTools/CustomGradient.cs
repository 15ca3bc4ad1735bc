/*
 * UI mesh effect that replaces every vertex colour of its Graphic with a vertical blend. The blend
 * runs from bottomColor at the lowest vertex to topColor at the highest. ModifyMesh unpacks the
 * vertex stream, recolours it and rebuilds the mesh from it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace CustomTools
{
    [AddComponentMenu("UI/Effects/CustomGradient")]
    public class CustomGradient : BaseMeshEffect
    {
		[SerializeField] private Color32 topColor = Color.white;
		[SerializeField] private Color32 bottomColor = Color.black;

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
				return;

			List<UIVertex> vertexList = new List<UIVertex>();
			vh.GetUIVertexStream(vertexList);

			ModifyVertices(vertexList);

			vh.Clear();
			vh.AddUIVertexTriangleStream(vertexList);
		}

		public void ModifyVertices(List<UIVertex> vertexList)
		{
			int count = vertexList.Count;
			if (count == 0)
				return;

			float bottomY = vertexList[0].position.y;
			float topY = vertexList[0].position.y;
			for (int i = 1; i < count; i++)
			{
				float y = vertexList[i].position.y;
				if (y > topY)
					topY = y;
				else if (y < bottomY)
					bottomY = y;
			}

			float uiElementHeight = topY - bottomY;
			for (int i = 0; i < count; i++)
			{
				var tv = vertexList[i];
				// The blend factor is the vertex's height within the element. Example: with
				// bottomY -10 and topY 30, a vertex at y 10 gets 0.5, halfway between the colours.
				tv.color = Color32.Lerp(bottomColor, topColor, (tv.position.y - bottomY) / uiElementHeight);
				vertexList[i] = tv;
			}
		}
	}
}
