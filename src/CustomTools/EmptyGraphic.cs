/*
 * A UI Graphic that draws nothing: each mesh-population override either adds no vertices or clears
 * the mesh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CustomTools
{
	public class EmptyGraphic: Graphic
	{
		protected override void OnFillVBO( List< UIVertex > vbo )
		{
		}
		
		protected override void OnPopulateMesh( Mesh m)
		{
			m.Clear( false );
		}
		
		protected override void OnPopulateMesh( VertexHelper vh )
		{
			vh.Clear();
		}
	}
}
