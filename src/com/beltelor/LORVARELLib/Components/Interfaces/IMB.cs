/*
 * Each interface names one Unity message with the exact method name and signature Unity looks up
 * by name, so implementing it makes the compiler check that spelling.
 */
namespace com.beltelor.LORVARELLib.Components.Interfaces {
  // Unity messages a behaviour declares it handles.
  public interface IMB_Awake { void Awake(); }
  public interface IMB_Start { void Start(); }
  public interface IMB_OnEnable { void OnEnable(); }
  public interface IMB_Update { void Update(); }
  public interface IMB_FixedUpdate { void FixedUpdate(); }
  public interface IMB_OnValidate { void OnValidate(); }
  public interface IMB_OnParticleTrigger { void OnParticleTrigger(); }
  public interface IMB_OnDrawGizmos { void OnDrawGizmos(); }
}
