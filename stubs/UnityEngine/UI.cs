// Stand-in for the Unity engine: UI components and mesh effects, pointer events, UnityEvent.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine {
  public class Canvas : Behaviour {}

  public struct UIVertex {
    public Vector3 position;
    public Color32 color;
  }
}

namespace UnityEngine.EventSystems {
  public abstract class UIBehaviour : MonoBehaviour {
    public virtual bool IsActive() => isActiveAndEnabled;
  }

  /// <summary>Made by the host (EngineHost.click and the like).</summary>
  public class PointerEventData {}

  public interface IPointerClickHandler {
    void OnPointerClick(PointerEventData eventData);
  }

  public interface IPointerDownHandler {
    void OnPointerDown(PointerEventData eventData);
  }

  public interface IPointerUpHandler {
    void OnPointerUp(PointerEventData eventData);
  }
}

namespace UnityEngine.Events {
  public delegate void UnityAction();

  /// <summary>Listeners added at run time; a clone starts with none.</summary>
  [Serializable]
  public class UnityEvent {
    readonly List<UnityAction> calls = new List<UnityAction>();

    public void AddListener(UnityAction call) => calls.Add(call);
    public void RemoveListener(UnityAction call) => calls.Remove(call);

    public void Invoke() {
      foreach (var call in calls.ToArray()) call();
    }
  }
}

namespace UnityEngine.UI {
  public class Text : UIBehaviour {
    public string text;
  }

  public class Image : UIBehaviour {}

  public class Selectable : UIBehaviour {}

  public class Button : Selectable, IPointerClickHandler {
    public UnityEvent onClick = new UnityEvent();

    public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
  }

  /// <summary>The mesh a graphic hands its effects: a vertex stream the host fills and reads back.</summary>
  public class VertexHelper {
    readonly List<UIVertex> vertices = new List<UIVertex>();

    public void GetUIVertexStream(List<UIVertex> stream) {
      stream.Clear();
      stream.AddRange(vertices);
    }

    public void Clear() => vertices.Clear();
    public void AddUIVertexTriangleStream(List<UIVertex> stream) => vertices.AddRange(stream);
  }

  public abstract class BaseMeshEffect : UIBehaviour {
    public abstract void ModifyMesh(VertexHelper vh);
  }

  public class Shadow : BaseMeshEffect {
    public Color effectColor = new Color(0, 0, 0, 0.5f);
    public Vector2 effectDistance = new Vector2(1, -1);

    protected Shadow() {}

    /// <summary>One shadow copy, drawn under the graphic.</summary>
    public override void ModifyMesh(VertexHelper vh) {
      if (!IsActive()) return;
      var verts = new List<UIVertex>();
      vh.GetUIVertexStream(verts);
      ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
      vh.Clear();
      vh.AddUIVertexTriangleStream(verts);
    }

    /// <summary>
    /// Appends an untouched copy of each vertex in [start, end), then moves the one in place by (x, y)
    /// and gives it color: the shadow stays at [start, end) and the untouched copies come last, drawn
    /// on top.
    /// </summary>
    protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y) {
      for (var i = start; i < end; i++) {
        var v = verts[i];
        verts.Add(v);
        v.position += new Vector3(x, y, 0);
        v.color = color;
        verts[i] = v;
      }
    }
  }
}
