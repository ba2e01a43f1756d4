// Stand-in for the WindySprite asset: a sprite that sways in the wind. Only the sprite it shows is
// kept; there is no renderer here, so regenerate has no mesh to rebuild.
using UnityEngine;

public class WindySprite : MonoBehaviour {
  public Sprite sprite;

  public void regenerate(bool full) { }
}
