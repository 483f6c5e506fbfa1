/*
 * Each xUnit test gets a new instance, so the field initializer rebuilds the scene and resets the
 * shared flags first. Bams counts BAM! marks printed over some unpaced frames. Launch aims the
 * local camera and fires the rocket launcher once. The tests then step frames and compare results
 * with expected values.
 */
using UnityEngine;
using Xunit;
using static Scene;
using static UnityEngine.Engine;

public class WeaponTests
{
    readonly Scene s = Build();

    static int Bams(int frames)
    {
        var log = new StringWriter();
        Console.SetOut(log);
        Frames(frames);
        // Splitting on the marker gives one piece more than there are matches: two marks give
        // three pieces, so 2.
        return log.ToString().Split("BAM!").Length - 1;
    }

    Rocket Launch(Vector3 from, float pitch = 0f)
    {
        var eye = PlayerCamera.inst.transform;
        (eye.position, eye.eulerAngles) = (from, new Vector3(pitch, 0, 0));
        s.local.GetComponent<RocketLauncher>().FIRE1();
        return Active<Rocket>().Last();
    }

    [Fact]
    public void TestGunSaysBamWhileHeldAfterSwapWaitOncePerCooldownUnlessIdle()
    {
        (Weapon.equipped, Input.held) = (2, true);
        s.local.GetComponent<Test_Gun>().EQUIP();
        // Counts 0, 1, 0, 1 over 8, 4, 55 and 8 frames put the first shot in frames 9 to 12 and
        // the second in frames 68 to 75.
        Assert.Equal((0, 1, 0, 1), (Bams(8), Bams(4), Bams(55), Bams(8)));
        GameState.GamePaused = true;
        Assert.Equal(0, Bams(70));
        (GameState.GamePaused, PlayerDeath.dead) = (false, true);
        Assert.Equal(0, Bams(70));
        (PlayerDeath.dead, Weapon.equipped) = (false, 0);
        Assert.Equal(0, Bams(70));
    }

    [Fact]
    public void ShotgunCastsTenHitscanRaysWhoseTrailsFlyToTheHitsAndGoButSparesWalls()
    {
        var shotgun = s.local.GetComponent<Shotgun>();
        shotgun.EQUIP();
        shotgun.FIRE1();
        // Ten rays of 4 damage take 40 from 100, leaving 60; the first trail sits on the other
        // box's front face, z 5 minus 0.5.
        Assert.Equal((60, true, 4.5f), (Health(s.other), shotgun.shotgunModelReference.activeSelf, MathF.Round(Active<TrailRenderer>()[0].transform.position.z, 3)));
        shotgun.UNEQUIP();
        Frames(20, true);
        // This wall spans z 2 to 3, between the players, so health is expected to stay 60.
        Box(new GameObject(), new Vector3(1, 2, 1)).transform.position = new Vector3(0, 1, 2.5f);
        shotgun.trail = null;
        shotgun.FIRE1();
        Assert.Equal((60, 0, false), (Health(s.other), Active<TrailRenderer>().Count, shotgun.shotgunModelReference.activeSelf));
    }

    [Fact]
    public void TestGunPlacesItsModelShownWhileEquipped()
    {
        var gun = s.local.GetComponent<Test_Gun>();
        var model = gun.modelReference.transform;
        Assert.Equal((gun.transform, gun.localPosition, gun.eulers), (model.parent, model.localPosition, model.localEulerAngles));
        gun.EQUIP();
        Assert.True(model.gameObject.activeSelf);
        gun.UNEQUIP();
        Assert.False(model.gameObject.activeSelf);
    }

    [Fact]
    public void JoiningPlayersAreListedAndOnlyTheLocalOneDies()
    {
        Assert.Equal(new[] { s.local, s.other }, NetworkManagerDM.Players.Select(p => p.identity.gameObject));
        // The other copy's connection is not NetworkServer.localConnection, so its hasAuthority is
        // false and dead stays unset.
        s.other.GetComponent<PlayerHealth>().DAMAGE(100);
        Assert.False(PlayerDeath.dead);
        s.local.GetComponent<PlayerHealth>().DAMAGE(100);
        Assert.True(PlayerDeath.dead);
    }

    [Fact]
    public void AnotherPlayersCopyLosesItsWeaponsAndModelsWhileOursWake()
    {
        Assert.Equal((null, 0, false), (s.other.GetComponent<Weapon>(), s.other.transform.Cast<Transform>().Count(), s.local.GetComponent<Test_Gun>().modelReference.activeSelf));
    }

    [Fact]
    public void LaunchedRocketDamagesWithFalloffCleansUpAndGoes()
    {
        var rocket = Launch(new Vector3(0, 1.9f, 0));
        Frames(6);
        Assert.Equal((21, null, false), (Health(s.other), rocket.ps.transform.parent, rocket.transform.Cast<Transform>().Single().gameObject.activeSelf));
        // Paced frames sleep about 16 ms each, so real-time waits such as Destroy's delay can
        // elapse over these 80.
        Frames(80, true);
        Assert.Empty(Active<Rocket>());
        var gone = NetworkManagerDM.Players[1];
        Launch(s.local.transform.position).Owner = gone;
        Active<NetworkManagerDM>()[0].OnServerDisconnect(gone);
        Frames(1);
        Assert.True(PlayerDeath.dead);
    }

    [Fact]
    public void RocketFliesPastTriggersAndItsOwnerToHitDirectlyExplodesOnTouchOrWithAge()
    {
        var trigger = Box(new GameObject(), new Vector3(1, 2, 1));
        (trigger.isTrigger, trigger.transform.position) = (true, new Vector3(0, 1, -2));
        var through = Launch(new Vector3(0, 1, -3.2f));
        var touching = Launch(new Vector3(0, 1, 5));
        var aging = Launch(new Vector3(0, 10, 0), -90f);
        Frames(3);
        Assert.Equal((-0.7f, false), (MathF.Round(through.transform.position.z, 3), touching.armed));
        Frames(9997);
        Assert.Equal((4.5f, -100, true), (MathF.Round(through.transform.position.z, 3), Health(s.other), aging.armed));
        Frames(1);
        Assert.False(aging.armed);
    }

    [Fact]
    public void RocketJumpSparesItsOwnerAndFarPlayersAndPushesHalfOnTheGround()
    {
        // From the eye at y 1.5, pitch 90 aims straight down at the floor under our own feet.
        Launch(new Vector3(0, 1.5f, 0), 90f);
        Frames(2);
        Assert.Equal((10f, 100, 100), (MathF.Round(PlayerMovement.inst.velocity.y, 3), Health(s.local), Health(s.other)));
    }
}
