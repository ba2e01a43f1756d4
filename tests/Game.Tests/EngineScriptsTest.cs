/*
 * Tests engine scripts by driving them through EngineHost frames: a position copier, a car that
 * climbs and shoots, Base36 conversion, RSA signature checking, the WWW error wrapper and enum
 * value listing. Each test begins with EngineHost.reset so objects, input and time from one test
 * do not leak into the next, and serialized private fields are set by name through
 * EngineHost.setField.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Assets.MiniScripts.Util;
using com.beltelor.Cryptography;
using com.beltelor.LORVARELLib;
using com.beltelor.LORVARELLib.Utilities;
using UnityEngine;
using Xunit;

/// <summary>Scripts that need only the engine, run on the stand-in.</summary>
public class EngineScriptsTest {
  [Fact]
  public void changePositionCopiesTheWorldPositionOnly() {
    EngineHost.reset();
    var parent = new GameObject("parent").transform;
    parent.rotation = Quaternion.Euler(0, 90, 0);
    var moved = new GameObject("moved").transform;
    // Passing false keeps the local values, so the child sits under a parent rotated 90 degrees
    // about y.
    moved.SetParent(parent, false);
    moved.localRotation = Quaternion.Euler(0, 0, 30);
    var target = new GameObject("target").transform;
    target.position = new Vector3(3, 4, 5);
    var mover = moved.gameObject.AddComponent<ChangePosition>();
    EngineHost.setField(mover, "objectToMove", moved);

    // The world position must match the target despite the parent's rotation, while the child's
    // own 30-degree z rotation stays.
    mover.MoveToPosition(target);

    Assert.Equal(0, (moved.position - target.position).magnitude, 4);
    Assert.Equal(30, moved.localEulerAngles.z, 3);
  }

  [Fact]
  public void dragonCarClimbsWithUpHeldAndShootsEveryDelay() {
    EngineHost.reset();
    var bullet = EngineHost.asPrefab(new GameObject("bullet"));
    var car = new GameObject("car");
    car.transform.position = new Vector3(2, 0, 0);
    var body = car.AddComponent<Rigidbody2D>();
    var muzzle = new GameObject("muzzle");
    muzzle.transform.SetParent(car.transform, false);
    muzzle.transform.localPosition = new Vector3(1, 0.5f, 0);
    muzzle.AddComponent<DragonCarPrototypeBulletPosition>();
    var dragon = car.AddComponent<DragonCarPrototype>();
    EngineHost.setField(dragon, "rb", body);
    EngineHost.setField(dragon, "force", 50f);
    EngineHost.setField(dragon, "velocityCap", 1.5f);
    EngineHost.setField(dragon, "slowDown", 0.1f);
    EngineHost.setField(dragon, "forceRight", 3f);
    EngineHost.setField(dragon, "bullets", new[] { bullet });
    EngineHost.setField(dragon, "bulletShootDelay", 0.5f);
    Input.keysDown.Add(KeyCode.UpArrow);

    // Per step: 0 + 0.1 toward 0.25, then the force adds 50 × 0.02; next step 1.1 - 0.1 + 1.
    EngineHost.frame(2);
    // The horizontal velocity is set to forceRight, 3, on each step.
    Assert.Equal(3, body.velocity.x);
    Assert.Equal(2, body.velocity.y, 4);
    // Capped at 1.5 before the step's force is applied.
    EngineHost.frame();
    // 1.5 after the cap plus the step's 1 gives 2.5.
    Assert.Equal(2.5f, body.velocity.y, 4);

    EngineHost.run(1);
    var shots = EngineHost.objects.Where(g => g.name == "bullet(Clone)").ToList();
    // Shots at 0, 0.5 and 1.0 s.
    Assert.Equal(3, shots.Count);
    // Each bullet appears at the car's position (2, 0, 0) plus the muzzle offset (1, 0.5, 0).
    Assert.All(shots, s => Assert.Equal(new Vector3(3, 0.5f, 0), s.transform.position));
    // Powered up past the last prefab, it keeps shooting that one.
    dragon.PowerUpBullet();
    // Another half second adds one shot, making four.
    EngineHost.run(0.5f);
    Assert.Equal(4, EngineHost.objects.Count(g => g.name == "bullet(Clone)"));
  }

  [Fact]
  public void base36EncodesAndDecodesUppercaseOnly() {
    EngineHost.reset();
    // 71 = 1 × 36 + 35, and digit 35 is Z.
    Assert.Equal("1Z", Base36.Encode(71));
    Assert.Equal("0", Base36.Encode(0));
    Assert.Equal(71, Base36.Decode("1Z"));
    // Lower-case digits are refused; Decode reports that with -1 instead of throwing.
    Assert.Equal(-1, Base36.Decode("1z"));
  }

  [Fact]
  public void cryptUtilAcceptsOnlyTheSignedBytes() {
    EngineHost.reset();
    using var rsa = RSA.Create(2048);
    var key = rsa.ExportSubjectPublicKeyInfo();
    var data = Encoding.UTF8.GetBytes("purchase receipt");
    // SHA-1 with PKCS#1 v1.5 padding under a 2048-bit key, passed to the check as DER
    // SubjectPublicKeyInfo bytes.
    var signature = rsa.SignData(data, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);

    Assert.True(CryptUtil.VerifySignature_2048_Bit_PKCS1_v1_5(data, signature, key));
    // Flipping one bit of the data must make the same signature fail.
    data[3] ^= 1;
    Assert.False(CryptUtil.VerifySignature_2048_Bit_PKCS1_v1_5(data, signature, key));
  }

  [Fact]
  public void wwwErrorReadsTheRequestsErrorWhenShown() {
    EngineHost.reset();
    // A URL with no scheme makes the request fail, so error is set once isDone.
    var www = new WWW("no scheme");
    var error = new WWWError(www);
    SpinWait.SpinUntil(() => www.isDone);

    Assert.NotNull(www.error);
    Assert.Equal($"WWWError[{www.error}]", error.ToString());
  }

  /// <summary>
  /// B shares A's value 1.
  /// </summary>
  enum Aliased { A = 1, B = 1, C = 2 }

  [Fact]
  public void enumUtilsRepeatsAliasedValues() {
    EngineHost.reset();
    // One entry per declared member; the alias B comes out as A because both hold the same value.
    Assert.Equal(new[] { Aliased.A, Aliased.A, Aliased.C }, EnumUtils.GetValues<Aliased>());
  }
}
