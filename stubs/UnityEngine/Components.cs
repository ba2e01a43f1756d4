// Stand-in for the Unity engine: cameras, lights, renderers, materials, sprites and shaders.
using System.Linq;

namespace UnityEngine {
  public class Camera : Behaviour {
    /// <summary>The first enabled camera, on an active object tagged "MainCamera".</summary>
    public static Camera main => EngineHost.objects.Where(g => g.CompareTag("MainCamera"))
      .SelectMany(g => g.components).OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled);
  }

  public class Light : Behaviour {
    public Color color = Color.white;
    public float intensity = 1;
  }

  public class Renderer : Component {
    /// <summary>Set by the host, as the editor does.</summary>
    public Material sharedMaterial;
    Material own;

    /// <summary>The first read gives this renderer its own copy of the shared material.</summary>
    public Material material => own ??= new Material(sharedMaterial);
    /// <summary>A new array on each read.</summary>
    public Material[] materials => new[] { material };
  }

  public class SpriteRenderer : Renderer {
    public Color color = Color.white;
    public Sprite sprite;
  }

  public class Material : Object {
    public Shader shader;
    public Color color = Color.white;

    public Material(Shader shader) => this.shader = shader;

    public Material(Material source) {
      shader = source.shader;
      color = source.color;
      name = source.name;
    }
  }

  public class Sprite : Object {}

  public class Shader : Object {}
}
