/*
 * Builds small scenes of hazards and gadgets from the host's helpers, advances time with
 * Engine.Run or Engine.Frame, and checks positions, velocities, animator values, enabled flags and
 * counts of lines in the log that World.Fresh returns. Much of what the tests expect comes from
 * the stubbed physics: bodies move by their velocity each step, contacts report only when they
 * begin, and a dynamic body stops on its first solid contact with a body that is not dynamic.
 */
using Dorrotix;
using UnityEngine;
using Xunit;

/// <summary>
/// Hazards and gadgets, each in a small scene built here.
/// </summary>
public class HazardTests
{
    [Fact]
    public void BearChasesOnlyAPlayerOnItsMask()
    {
        World.Fresh();
        Scenes.Body(null, "Floor", "Floor", 0f, -0.5f, 1f, true).GetComponent<BoxCollider2D>().size = new Vector2(40f, 1f);
        GameObject bear = Scenes.Body(null, "Bear", "Untagged", 0f, 0.5f, 1f, false);
        Animator anim = bear.AddComponent<Animator>();
        Bear beast = World.Add<Bear>(bear, "targetMask", (LayerMask)(1 << 8), "blood", Scenes.Child(bear, "blood", 0f, 0f).AddComponent<ParticleSystem>());
        GameObject player = World.Victim("Player", 6f, 0.5f);
        // With the player not on layer 8, half a second must leave the bear where it started, to
        // three decimals, with Speed at 0.
        Engine.Run(0.5f);
        Assert.Equal(0f, bear.transform.position.x, 3);
        Assert.Equal(0f, anim.GetFloat("Speed"));

        // Putting the player on layer 8 brings it into the bear's targetMask (1 << 8), and the
        // next 0.3 s must show a chase at Speed 1 that has covered more than 2 units.
        player.layer = 8;
        Engine.Run(0.3f);
        Assert.Equal(1f, anim.GetFloat("Speed"));
        Assert.True(bear.transform.position.x > 2f);
        // One more second must end with x rounding to 5, so the bear halts short of the player at
        // x 6 instead of reaching it.
        Engine.Run(1f);
        Assert.Equal(5f, bear.transform.position.x, 0);

        // The player moves 6 units further away before the bear is killed, so a bear that kept
        // chasing after Kill would leave x 5 within the next half second.
        player.transform.position = new Vector3(12f, 0.5f);
        beast.Kill();
        Engine.Run(0.5f);
        Assert.Equal(5f, bear.transform.position.x, 0);
    }

    [Fact]
    public void BearKillsAPlayerItTouchesAndDiesOnce()
    {
        var log = World.Fresh();
        GameObject bear = Scenes.Body(null, "Bear", "Untagged", 0f, 0f, 1f, true);
        bear.GetComponent<BoxCollider2D>().isTrigger = true;
        bear.AddComponent<Animator>();
        Bear beast = World.Add<Bear>(bear, "blood", Scenes.Child(bear, "blood", 0f, 0f).AddComponent<ParticleSystem>());
        GameObject player = World.Victim("Player", 0.5f, 0f);
        // The player overlaps the bear's trigger box from the start, 0.5 apart with a 1-unit box;
        // it must still live after 0.1 s and be gone by 0.3 s, so the kill comes some time after
        // the contact begins.
        Engine.Run(0.1f);
        Assert.True(player);
        Engine.Run(0.2f);
        Assert.False(player);

        // The second Kill checks that a repeated call does not replay the blood particles or the
        // Die trigger.
        beast.Kill();
        beast.Kill();
        Assert.Equal(1, World.Count(log, "blood: Play particles"));
        Assert.Equal(1, World.Count(log, "Bear: trigger Die"));
        Assert.True(bear.GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(bear.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void BombExplodesOnContactAndKillsOnlyWithinItsRadius()
    {
        World.Fresh();
        GameObject effect = new GameObject("Explosion");
        // The bomb's bottom starts 2.75 above the floor's top, so under gravity it meets the floor
        // after about 0.75 s, well within the 1.5 s run.
        GameObject bomb = Scenes.Body(null, "Bomb", "Untagged", 0f, 3f, 0.5f, false);
        World.Add<Bomb>(bomb, "explosionEffect", effect);
        Scenes.Body(null, "Floor", "Floor", 0f, -0.5f, 1f, true);
        // Near at x 1.6 and far at x 3 bracket the blast: one must die and the other live.
        GameObject near = World.Victim("Near", 1.6f, 0f), far = World.Victim("Far", 3f, 0f);
        Engine.Run(1.5f);
        Assert.False(bomb);
        Assert.False(near);
        Assert.True(far);
        Assert.Equal(0f, GameObject.Find("Explosion(Clone)").transform.position.x, 3);
    }

    [Fact]
    public void CanonFiresOnlyAtAKillableInItsLine()
    {
        World.Fresh();
        // The shell template sits 20 units below, out of the canon's rightward line, so it cannot
        // itself be the thing the canon sees.
        GameObject shell = Scenes.Body(null, "Shell", "Untagged", 0f, -20f, 0.2f, true);
        GameObject canon = new GameObject("Canon");
        World.Add<Canon>(canon, "direction", Vector2.right, "shootPoint", Scenes.Child(canon, "Muzzle", 0.5f, 0f).transform, "bomb", shell);
        // A wall 3 units ahead in the canon's line must draw no shot over 0.2 s while it lacks
        // Destructable.
        GameObject wall = Scenes.Body(null, "Wall", "Untagged", 3f, 0f, 1f, true);
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("Shell(Clone)"));

        // Once the wall has Destructable, a single frame must produce a shell clone moving right
        // at 20.
        wall.AddComponent<Destructable>();
        Engine.Frame();
        Assert.Equal(20f, GameObject.Find("Shell(Clone)").GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void SpikesKillByTheirModeUntilTheyLandOnTheFloor()
    {
        World.Fresh();
        GameObject spared = World.Victim("A", 0f, 0f), struck = World.Victim("B", 3f, 0f), stabbed = World.Victim("C", 6f, 0f);
        // Each spike pairs a mode with a kind of box: a Trigger-mode spike on a solid box must
        // spare A, a Collider-mode spike on a solid box must kill B, and Trigger-mode destructable
        // spikes on a trigger box must kill C.
        Scenes.Body(null, "Trigger only", "Untagged", 0f, 0.5f, 1f, true).AddComponent<Spikes>().mode = Spikes.Mode.Trigger;
        Scenes.Body(null, "Collider", "Untagged", 3f, 0.5f, 1f, true).AddComponent<Spikes>().mode = Spikes.Mode.Collider;
        GameObject killable = Scenes.Body(null, "Destructable", "Untagged", 6f, 0.5f, 1f, true);
        killable.GetComponent<BoxCollider2D>().isTrigger = true;
        killable.AddComponent<DestructableSpikes>().mode = Spikes.Mode.Trigger;
        Engine.Run(0.1f);
        Assert.True(spared);
        Assert.False(struck);
        Assert.False(stabbed);
        // The effect of this Kill is checked later, after more frames, by the object being gone.
        killable.GetComponent<DestructableSpikes>().Kill();

        Scenes.Body(null, "Floor", "Floor", 10f, -0.5f, 1f, true);
        // The falling spikes' bottom starts 1.5 above the floor's top, so they land after about
        // 0.55 s, before the 1 s run ends.
        GameObject falling = Scenes.Body(null, "Falling", "Untagged", 10f, 2f, 1f, false);
        World.Add<Spikes>(falling, "mode", Spikes.Mode.Both, "deactivateOnGround", true, "disableCollisionOnGround", true);
        Engine.Run(1f);
        // D appears at the landed spikes and must survive, so landing has ended their killing.
        GameObject late = World.Victim("D", 10.5f, 0.5f);
        Engine.Run(0.1f);
        Assert.True(late);
        Assert.False(killable);
        // The collider is still enabled 0.1 s after D appears but disabled a second later, with
        // the body kinematic, so disableCollisionOnGround acts only after a delay.
        Assert.True(falling.GetComponent<Collider2D>().enabled);
        Engine.Run(1f);
        Assert.False(falling.GetComponent<Collider2D>().enabled);
        Assert.True(falling.GetComponent<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void GuilhotinaDropsItsKnifeOnceOnATargetBelow()
    {
        World.Fresh();
        Rigidbody2D knife = Scenes.Body(null, "Knife", "Untagged", 0f, 5f, 1f, true).GetComponent<Rigidbody2D>();
        GameObject frame = Scenes.Child(null, "Guilhotina", 0f, 6f);
        World.Add<Guilhotina>(frame, "targetMask", (LayerMask)(1 << 8), "knife", knife);
        // With nothing on layer 8 below, 0.2 s must leave the knife kinematic.
        Engine.Run(0.2f);
        Assert.True(knife.isKinematic);

        // A player on layer 8 below the frame at y 6 must release the knife within one frame,
        // making it dynamic with a downward velocity of 10.
        World.Victim("Player", 0.5f, 0f).layer = 8;
        Engine.Frame();
        Assert.False(knife.isKinematic);
        Assert.Equal(-10f, knife.velocity.y);
        // The knife is made kinematic again while the player is still below; it must stay so,
        // which shows the drop happens only once.
        knife.isKinematic = true;
        Engine.Run(0.2f);
        Assert.True(knife.isKinematic);
    }

    [Fact]
    public void JumperLaunchesAJumpable()
    {
        World.Fresh();
        GameObject pad = Scenes.Body(null, "Jumper", "Untagged", 0f, 0f, 1f, true);
        pad.GetComponent<BoxCollider2D>().isTrigger = true;
        Animator anim = pad.AddComponent<Animator>();
        pad.AddComponent<Jumper>();
        // The bear's bottom starts 1 unit above the pad's top, so it enters the trigger after
        // about 0.45 s; by 0.6 s the pad must have set Jump and thrown it upward faster than 15.
        GameObject bear = Scenes.Body(null, "Bear", "Untagged", 0f, 2f, 1f, false);
        bear.AddComponent<Animator>();
        bear.AddComponent<Bear>();
        Engine.Run(0.6f);
        Assert.True(anim.GetBool("Jump"));
        Assert.True(bear.GetComponent<Rigidbody2D>().velocity.y > 15f);
    }

    [Fact]
    public void MoveLoopGoesBackToTheFirstPointAfterTheLast()
    {
        World.Fresh();
        GameObject mover = Scenes.Body(null, "Mover", "Untagged", 0f, 0f, 0.2f, true);
        Transform[] points = { Scenes.Child(null, "P0", 0f, 0f).transform, Scenes.Child(null, "P1", 1f, 0f).transform };
        World.Add<MoveLoop>(mover, "points", points, "canMove", true, "speed", 1.5f);
        GameObject fast = Scenes.Body(null, "Fast", "Untagged", 0f, 0f, 0.2f, true);
        World.Add<MoveLoop>(fast, "points", points, "canMove", true);
        // fastBack starts at 1 and is lowered only by positions after Fast has passed 0.95, so it
        // measures the return to the first point, not the start.
        float farthest = 0f, fastFarthest = 0f, fastBack = 1f;
        // Mover runs at speed 1.5 and Fast at the component's default; in 72 frames Mover must
        // pass x 0.95 and end below 0.6, and Fast must reach the far point and come back near 0.
        for (int i = 0; i < 72; i++)
        {
            Engine.Frame();
            farthest = System.Math.Max(farthest, mover.transform.position.x);
            fastFarthest = System.Math.Max(fastFarthest, fast.transform.position.x);
            if (fastFarthest > 0.95f)
            {
                fastBack = System.Math.Min(fastBack, fast.transform.position.x);
            }
        }
        Assert.True(farthest > 0.95f);
        Assert.True(mover.transform.position.x < 0.6f);
        Assert.True(fastBack < 0.05f);
    }

    [Fact]
    public void RotateTurnsAtItsSpeedInDegreesPerSecond()
    {
        World.Fresh();
        GameObject wheel = new GameObject("Wheel");
        wheel.AddComponent<Rotate>();
        // Rotate at its default speed must turn 40 degrees about z in one second; only z and w are
        // compared because a pure z turn leaves x and y at 0.
        Engine.Run(1f);
        Quaternion expected = Quaternion.Euler(0f, 0f, 40f);
        Assert.Equal(expected.z, wheel.transform.rotation.z, 2);
        Assert.Equal(expected.w, wheel.transform.rotation.w, 2);
    }

    [Fact]
    public void PlayOnHitSoundsOnlyAboveItsThreshold()
    {
        var log = World.Fresh();
        Scenes.Boot();
        Scenes.Body(null, "Ground", "Untagged", 20f, -0.5f, 1f, true);
        Scenes.Body(null, "Ground", "Untagged", 25f, -0.5f, 1f, true);
        // Slow's bottom falls about 0.9 and Fast's about 2.9 onto their ground blocks, so they
        // land at about 4.2 and 7.5 after roughly 0.43 s and 0.77 s.
        Scenes.Body(null, "Slow", "Untagged", 20f, 1f, 0.2f, false).AddComponent<PlayOnHit>();
        Scenes.Body(null, "Fast", "Untagged", 25f, 3f, 0.2f, false).AddComponent<PlayOnHit>();
        // By 0.5 s only Slow has landed, and it must make no sound; after Fast lands there must be
        // exactly one, so the threshold lies between the two landing speeds.
        Engine.Run(0.5f);
        Assert.Equal(0, World.Count(log, "Sfx: PlayOneShot hit"));
        Engine.Run(1f);
        Assert.Equal(1, World.Count(log, "Sfx: PlayOneShot hit"));
    }

    [Fact]
    public void LightFlickersEveryPeriod()
    {
        World.Fresh();
        GameObject lamp = new GameObject("Lamp");
        Light light = lamp.AddComponent<Light>();
        lamp.AddComponent<WFX_LightFlicker>();
        int flips = 0;
        // Each frame compares enabled before and after, so a toggle and a toggle back within one
        // frame would count as no flip.
        for (int i = 0; i < 60; i++)
        {
            bool was = light.enabled;
            Engine.Frame();
            flips += light.enabled != was ? 1 : 0;
        }
        Assert.InRange(flips, 15, 20);
    }
}
