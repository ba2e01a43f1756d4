/*
 * Tests small gameplay and effect scripts and helper types: rigid body movers, particle trigger
 * handlers, a UI outline mesh effect, bitwise and pair comparers, path reversal, random sprite and
 * tween scripts, terrain colouring, material changers, collision ignoring, define validation and
 * ad listener callbacks. Scripts are added through add so their fields are set before they wake;
 * engine tests reset EngineHost first and advance physics with frame.
 */
using System.Collections.Generic;
using Assets.MiniScripts.Util;
using com.beltelor.LORVARELGame.AdNetworks;
using com.beltelor.LORVARELGame.BuildTools.Data;
using DG.Tweening;
using Smooth.Compare.Comparers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The small effect scripts and the helpers beside them, on the stand-in engine.</summary>
public class MiniScriptsTest {
  /// <summary> Adds a script with its serialized fields set before it wakes, as a loaded scene does. </summary>
  static T add<T>(GameObject go, params (string, object)[] fields) where T : Component {
    // The earlier active state is remembered so add works on inactive objects too and leaves them
    // inactive.
    var active = go.activeSelf;
    go.SetActive(false);
    var c = go.AddComponent<T>();
    foreach (var (name, value) in fields) EngineHost.setField(c, name, value);
    go.SetActive(active);
    return c;
  }

  [Fact]
  public void bodiesAreMovedCappedAndSetEachPhysicsStep() {
    EngineHost.reset();
    var go = new GameObject();
    var body = go.AddComponent<Rigidbody2D>();
    // Impulse mode adds the move vector once per physics step.
    add<RigidBody2DMove>(go, ("mode", ForceMode2D.Impulse), ("move", new Vector2(2, -4)));
    add<RigidBody2DLimitVelocity>(go, ("velocityLimit", new Vector2(5, 5)));
    body.velocity = new Vector2(4, 7);
    EngineHost.frame();
    // Capped before the step's impulse: 4 stays, 7 becomes 5; then the impulse adds (2, -4).
    Assert.Equal(new Vector2(6, 1), body.velocity);
    EngineHost.frame();
    // Only the positive direction is capped: -3 stays.
    Assert.Equal(new Vector2(7, -3), body.velocity);

    // The velocity setter acts when its object becomes active, not while it stays inactive.
    var other = new GameObject().AddComponent<Rigidbody2D>();
    var setter = new GameObject();
    setter.SetActive(false);
    add<Rigidbody2DChangeVelocity>(setter, ("bodies", new[] { other }), ("velocity", new Vector2(1, 2)));
    Assert.Equal(new Vector2(0, 0), other.velocity);
    setter.SetActive(true);
    Assert.Equal(new Vector2(1, 2), other.velocity);
  }

  [Fact]
  public void particleTriggersChangeTheParticlesInside() {
    EngineHost.reset();
    var go = new GameObject();
    var ps = go.AddComponent<ParticleSystem>();
    var target = new GameObject().transform;
    target.position = new Vector3(10, 0, 0);
    // Three handlers share one particle system; the trigger message runs each of them on the
    // particle inside.
    add<OnParticleTriggerMoveTo>(go, ("moveTo", target), ("speed", 60f));
    add<OnParticleTriggerChangeLifetime>(go, ("remainingLifetime", 0.5f));
    add<OnParticleTriggerChangeColor>(go, ("color", new Color(1, 0, 0)));
    ps.inside.Add(new ParticleSystem.Particle { position = new Vector3(0, 0, 0), remainingLifetime = 3 });
    EngineHost.frame();

    go.SendMessage("OnParticleTrigger");
    var p = ps.inside[0];
    // 60 per second for one frame of 1/60 s.
    Assert.Equal(1, p.position.x, 4);
    Assert.Equal(0.5f, p.remainingLifetime);
    // startColor is stored as bytes, so a red of 1 reads as 255.
    Assert.Equal(255, p.startColor.r);
    Assert.Equal(0, p.startColor.g);
  }

  [Fact]
  public void superOutlineAppendsOneCopyPerPassAndKeepsTheGraphicLast() {
    EngineHost.reset();
    var outline = new GameObject().AddComponent<SuperOutline>();
    var vh = new VertexHelper();
    var quad = new List<UIVertex>();
    for (var i = 0; i < 6; i++) quad.Add(new UIVertex { position = new Vector3(i, 0, 0) });
    vh.AddUIVertexTriangleStream(quad);

    // A six-vertex quad becomes 54 vertices: eight shifted copies of the 6, then the original 6 at
    // indices 48 to 53.
    outline.ModifyMesh(vh);
    var verts = new List<UIVertex>();
    vh.GetUIVertexStream(verts);
    Assert.Equal(54, verts.Count);
    for (var i = 0; i < 6; i++) Assert.Equal(quad[i].position, verts[48 + i].position);
    // The first pass goes right by effectDistance.x at angle 0.
    Assert.Equal(1, verts[0].position.x, 4);
  }

  [Fact]
  public void comparersUseBitsAndOrderPairsByKeyThenValue() {
    var b32 = new Blittable32EqComparer<float>();
    // The blittable comparers compare raw bits, so 0 and -0, equal as numbers, differ.
    Assert.False(b32.Equals(0f, -0f));
    // The hash is the float's 32-bit pattern.
    Assert.Equal(System.BitConverter.SingleToInt32Bits(1.5f), b32.GetHashCode(1.5f));
    Assert.True(new Blittable64EqComparer<double>().Equals(2.5, 2.5));
    Assert.False(new Blittable64EqComparer<double>().Equals(0.0, -0.0));

    var cmp = new KeyValuePairComparer<int, string>();
    // Keys decide first, so 1 sorts before 2 whatever the values; equal keys fall back to the
    // values, and "b" comes after "a".
    Assert.True(cmp.Compare(new KeyValuePair<int, string>(1, "b"), new KeyValuePair<int, string>(2, "a")) < 0);
    Assert.True(cmp.Compare(new KeyValuePair<int, string>(1, "b"), new KeyValuePair<int, string>(1, "a")) > 0);
    var eq = new KeyValuePairEqComparer<int, int>();
    Assert.True(eq.Equals(new KeyValuePair<int, int>(1, 2), new KeyValuePair<int, int>(1, 2)));
    // The hash depends on which number is the key and which the value, so the swapped pair hashes
    // differently.
    Assert.NotEqual(eq.GetHashCode(new KeyValuePair<int, int>(1, 2)), eq.GetHashCode(new KeyValuePair<int, int>(2, 1)));
  }

  [Fact]
  public void swapPlacesReversesTheFerrPath() {
    EngineHost.reset();
    var go = new GameObject();
    var path = go.AddComponent<Ferr2D_Path>();
    path.pathVerts.AddRange(new[] { new Vector2(1, 0), new Vector2(2, 0), new Vector2(3, 0) });
    // SwapCordinates reverses pathVerts in place; the middle point stays where it is.
    go.AddComponent<SwapPlacesFerrPath>().SwapCordinates();
    Assert.Equal(new[] { new Vector2(3, 0), new Vector2(2, 0), new Vector2(1, 0) }, path.pathVerts);
  }

  [Fact]
  public void randomScriptsPickOneIndexForAllPacksAndDrawWithinTheirRanges() {
    EngineHost.reset();
    Sprite[] sprites(int n) { var a = new Sprite[n]; for (var i = 0; i < n; i++) a[i] = new Sprite(); return a; }
    var (a, b) = (sprites(3), sprites(3));
    b[1] = null;
    var go = new GameObject();
    var (ra, rb) = (go.AddComponent<SpriteRenderer>(), new GameObject().AddComponent<SpriteRenderer>());
    var keep = new Sprite();
    // SpritePack elements are filled field by field in the array itself, with no constructor call.
    var packs = new RandomSpriteMultiple.SpritePack[2];
    packs[0].spriteRenderer = ra; packs[0].spriteToAssign = a;
    packs[1].spriteRenderer = rb; packs[1].spriteToAssign = b;
    add<RandomSpriteMultiple>(go, ("spritePacks", packs));
    // Twelve seeds give different random picks; one index serves both packs, and a null sprite in
    // the second keeps the renderer's own.
    for (var seed = 0; seed < 12; seed++) {
      Random.InitState(seed);
      rb.sprite = keep;
      EngineHost.frame();
      var i = System.Array.IndexOf(a, ra.sprite);
      Assert.True(i >= 0);
      // A null entry keeps the renderer's sprite; otherwise the same index is used.
      Assert.Same(b[i] ?? keep, rb.sprite);
      // Destroying and re-adding the script gives the next seed a fresh pick.
      Object.Destroy(go.GetComponent<RandomSpriteMultiple>());
      add<RandomSpriteMultiple>(go, ("spritePacks", packs));
    }

    var anim = go.AddComponent<DOTweenAnimation>();
    var rotator = new GameObject();
    // The duration of each listed animation is set to a value between from and to.
    add<RandomDoTweenDuration>(rotator, ("animations", new[] { anim }), ("from", 2f), ("to", 3f));
    Assert.InRange(anim.duration, 2f, 3f);
    add<RandomRotateAnimation>(rotator, ("startRotation", new Vector3(0, 0, 60)), ("endRotation", new Vector3(0, 0, 120)));
    // The rotation rate is drawn between the start and end z values, 60 and 120; the bounds allow
    // 0.1 degree of slack.
    EngineHost.run(0.5f);
    // Between 60 and 120 degrees per second for half a second.
    Assert.InRange(rotator.transform.localEulerAngles.z, 29.9f, 60.1f);
  }

  [Fact]
  public void terrainTakesTheSpriteColourAndRestoresItsOwn() {
    EngineHost.reset();
    var sprite = new GameObject().AddComponent<SpriteRenderer>();
    sprite.color = new Color(1, 0, 0);
    var go = new GameObject();
    go.SetActive(false);
    var fer = go.AddComponent<Ferr2DT_PathTerrain>();
    fer.vertexColor = new Color(0, 0, 1);
    // With UpdateType.Update the sprite colour is copied on activation and again each frame.
    var script = add<FerTerrainColorFromSprite>(go, ("update", FerTerrainColorFromSprite.UpdateType.Update), ("colorFromSprite", sprite));
    go.SetActive(true);
    Assert.Equal(sprite.color, fer.vertexColor);
    sprite.color = new Color(0, 1, 0);
    EngineHost.frame();
    Assert.Equal(sprite.color, fer.vertexColor);
    // RestoreColor brings back the blue the terrain had before the script first changed it.
    script.RestoreColor();
    Assert.Equal(new Color(0, 0, 1), fer.vertexColor);
  }

  [Fact]
  public void materialScriptsChangeOnlyTheirOwnMaterial() {
    EngineHost.reset();
    var shared = new Material(new Shader());
    var go = new GameObject();
    var rend = go.AddComponent<Renderer>();
    rend.sharedMaterial = shared;
    var newShader = new Shader();
    // The shader change must land on the renderer's own material, so the shared material keeps its
    // shader.
    var changer = add<ChangeMaterialShader>(go, ("shader", newShader));
    EngineHost.frame();
    changer.ChangeShader();
    Assert.Same(newShader, rend.material.shader);
    Assert.NotSame(newShader, shared.shader);

    var tween = add<TweenFerColor>(go, ("color", new Color(0, 1, 0)));
    EngineHost.frame();
    // A half-second tween run for a full second ends exactly at green on the renderer's material,
    // while the shared one stays white.
    tween.StartColorTween(0.5f);
    EngineHost.run(1);
    Assert.Equal(new Color(0, 1, 0), rend.material.color);
    Assert.Equal(Color.white, shared.color);
  }

  [Fact]
  public void ignoreCollisionAppliesEachPairOnEnable() {
    EngineHost.reset();
    var (c1, c2) = (new GameObject().AddComponent<Collider2D>(), new GameObject().AddComponent<Collider2D>());
    var go = new GameObject();
    go.SetActive(false);
    var ignore = go.AddComponent<IgnoreCollision>();
    // Colliders is a non-public nested type, so the array and its element are built by reflection;
    // the element is written back after its fields are set, which a value-type element needs.
    var pairs = System.Array.CreateInstance(typeof(IgnoreCollision).GetNestedType("Colliders", System.Reflection.BindingFlags.NonPublic), 1);
    var pair = pairs.GetValue(0);
    foreach (var (f, v) in new (string, object)[] { ("collider1", c1), ("collider2", c2), ("ignore", true) })
      pair.GetType().GetField(f).SetValue(pair, v);
    pairs.SetValue(pair, 0);
    EngineHost.setField(ignore, "colliders", pairs);
    // Activation hands each pair's ignore flag to the physics engine.
    go.SetActive(true);
    Assert.True(Physics2D.GetIgnoreCollision(c1, c2));
  }

  [Fact]
  public void unknownRestrictedNamesAreDisabledNotRemoved() {
    var defines = new[] { new DefineInfo { define = "ADS" }, new DefineInfo { define = "OLD" } };
    var available = ScriptableObject.CreateInstance<AvailableDefines>();
    available.availableDefines = new[] { new AvailableDefines.Define { name = "ADS" } };
    // A define whose name is not among the available ones is switched off but kept in the array;
    // the available names also become the inspector's options.
    defines.onValidate(available);
    Assert.True(defines[0].active);
    Assert.False(defines[1].active);
    Assert.Equal(new[] { "ADS" }, DefineInfo.inspectorNameOptions);
    // With no available list, every define is switched off.
    defines.onValidate(null);
    Assert.False(defines[0].active);
  }

  [Fact]
  public void adListenersForwardCallbacksAndIgnoreThemWithoutSubscribers() {
    var calls = new List<string>();
    var display = new StartAppAdDisplayListener();
    // A call made before any handler is attached does nothing and does not throw.
    display.adClicked();
    display.onAdClicked += () => calls.Add("clicked");
    display.adClicked();
    // The failure callback gets the id as passed, so it records "failed 7".
    var loader = new SALoaderDelegateHandler(_ => calls.Add("loaded"), id => calls.Add("failed " + id));
    loader.didFailToLoadAd(7);
    var events = new StartAppAdEventListener();
    // A failure with no handler attached is ignored too; only the three subscribed calls are
    // recorded.
    events.onFailedToReceiveAd();
    events.receiveAd += () => calls.Add("received");
    events.onReceiveAd();
    Assert.Equal(new[] { "clicked", "failed 7", "received" }, calls);
  }
}
