// Stand-in for Ferr2D terrain: a path of vertices and a terrain with a vertex colour. There is no
// renderer here, so Build has no mesh to make.
using System.Collections.Generic;
using UnityEngine;

public class Ferr2D_Path : MonoBehaviour {
  public List<Vector2> pathVerts = new List<Vector2>();
}

public class Ferr2DT_PathTerrain : MonoBehaviour {
  public Color vertexColor;

  public void Build(bool fullBuild) { }
}
