/*
 * Outlines a UI graphic by running Shadow's ApplyShadow once for each of count evenly spaced
 * angles. Each call offsets by effectDistance scaled by that angle's cosine and sine. The mesh is
 * then rebuilt from the grown vertex stream.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.beltelor.LORVARELLib.Extensions;
using Smooth.Pools;

namespace UnityEngine.UI
{
	/// <summary>
	/// Outline effect built from shadow copies placed evenly around the graphic.
	/// Increase count of iterations for better effect.
	/// </summary>
	

	public class SuperOutline : Shadow
	{
		public int count = 8;
		
		protected SuperOutline()
		{
		}
		
		public override void ModifyMesh(VertexHelper vh)
		{
			if (!this.IsActive())
				return;
				
			List<UIVertex> verts = ListPool<UIVertex>.Instance.Borrow();
			vh.GetUIVertexStream(verts);
		
			// The clamped value is stored back into count; the default of 8 gives a step of 45
			// degrees, in radians.
			count = Mathf.Clamp(count, 1, 100);
			float step = (Mathf.Deg2Rad * 360) / count;
		
			int start = 0;
			int end = verts.Count;
			
			for (int i = 0; i < count; ++i) {
				float angle = step * i;
				ApplyShadow(verts, effectColor, start, verts.Count, Mathf.Cos(angle) * effectDistance.x, Mathf.Sin(angle) * effectDistance.y);
				start = end;
				end = verts.Count;
			}
			
			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
			
			ListPool<UIVertex>.Instance.Release(verts);
		}
	}
}
