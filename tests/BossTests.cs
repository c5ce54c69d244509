/*
 * Tests the boss fights of worlds 1 to 6. Each test starts a boss level with Play, advances
 * simulated time with EngineHost.Run, and checks boss positions, counts of active spawned clones,
 * Spine animation names, the HP bar's clip width and the logged output. Time steps add up within a
 * test: each Run continues from where the previous one stopped, so changing one duration shifts
 * every later assertion. Hits go through Program.Hit with a collision tag. The attack value set on
 * the player before a hit decides the damage, which shows as the remaining fraction in the HP bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torronor;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using State = PlatformerMotor2D.MotorState;

public class BossTests : GameTest
{
    /// <summary>
    /// These three decoded values are only ever used as prefab names, passed to Active to count
    /// live clones.
    /// </summary>
    private static readonly string Skill1 = EncryptManager.decode("OC0YQgYQGS0rARRdUA==");
    private static readonly string Skill2 = EncryptManager.decode("OC0YQgYQGS0rARRdVg==");
    private static readonly string Effect = EncryptManager.decode("OCoLSA8WGS0vBxVLUA==");

    private static int Active(string prefab)
    {
        // FindObjectsOfType returns active objects only, so despawned pooled clones are not
        // counted. Only names carrying Unity's "(Clone)" suffix match, which leaves out the prefab
        // itself.
        return Object.FindObjectsOfType<Transform>().Count(t => t.name == prefab + "(Clone)");
    }

    private static Vector3 Pos(string name)
    {
        // GameObject.Find sees only active objects, so an inactive or destroyed name makes this
        // throw instead of returning a position.
        return GameObject.Find(name).transform.position;
    }

    private static string Anim(string boss, int track)
    {
        // GetCurrent returns null for an empty track, so asking for a track with nothing playing
        // throws rather than giving a name.
        return Find<SkeletonAnimation>(boss).state.GetCurrent(track).Animation.Name;
    }

    private static void Visit(string boss, params (float time, string point)[] stops)
    {
        // Each stop's time is counted from the previous stop. Positions are compared with exact
        // Vector3 equality, so the boss must have arrived, not merely be close.
        foreach (var stop in stops)
        {
            EngineHost.Run(stop.time);
            Assert.Equal(Pos(stop.point), Pos(boss));
        }
    }

    private static void Hit(string boss, string tag)
    {
        Program.Hit(GameObject.Find(boss), tag);
    }

    private static int Stars()
    {
        // Only active Star1 to Star5 objects count, so the result is the number of stars the
        // finish popup revealed.
        return Enumerable.Range(1, 5).Count(i => GameObject.Find("Star" + i) != null);
    }

    [Fact]
    public void Job23_TenshinhanCyclesSkill1Skill2ExpandSkill3AndBackToSkill1()
    {
        // Cumulative timeline: at 2.1 s the boss stands at pointStand1, at 4.1 s it flies, at 6.1
        // s and 8.1 s come the 32-shot volleys, at 9.6 s it lands at pointStand2, and at 14.1 s
        // the Skill1 volley repeats.
        Play(1, 5);
        EngineHost.Run(2.1f);
        Assert.Equal(Pos("pointStand1"), Pos("BossTenshinhan"));
        Assert.Equal(4, Active(Skill1));
        EngineHost.Run(2f);
        Assert.Equal(Pos("pointFly"), Pos("BossTenshinhan"));
        Assert.NotNull(GameObject.Find("FireBoss"));
        EngineHost.Run(2f);
        Assert.Equal(32, Active(Skill2));
        EngineHost.Run(2f);
        Assert.Equal(32, Active(EncryptManager.decode("OC0YQgYQGS0rARRdVw==")));
        EngineHost.Run(1.5f);
        Assert.Equal(Pos("pointStand2"), Pos("BossTenshinhan"));
        Assert.Equal(2, Active(EncryptManager.decode("OC0YQgYQGS0rARRdUQ==")));
        // FireBoss exists only while the boss is at pointFly and is gone once it lands.
        Assert.Null(GameObject.Find("FireBoss"));
        EngineHost.Run(4.5f);
        Assert.Equal(Pos("pointStand2"), Pos("BossTenshinhan"));
        // Still at pointStand2 because the cycle fires Skill1 again without moving back to
        // pointStand1.
        Assert.Equal(4, Active(Skill1));
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void Job24_PicolloFiresSkill1AndSkill2VolleysSummonsTwoHelpersAndIdles()
    {
        // Cumulative timeline: 2.1 s brings 8 Skill1 clones at pointStand1, 6.4 s brings 32 Skill2
        // clones at pointStand2, and 7.6 s brings two helpers at pointFly.
        Play(2, 5);
        EngineHost.Run(2.1f);
        Assert.Equal(Pos("pointStand1"), Pos("BossPicollo"));
        Assert.Equal(8, Active(Skill1));
        EngineHost.Run(4.3f);
        Assert.Equal(Pos("pointStand2"), Pos("BossPicollo"));
        Assert.Equal(32, Active(Skill2));
        EngineHost.Run(1.2f);
        Assert.Equal(Pos("pointFly"), Pos("BossPicollo"));
        Assert.Equal(2, Active("Helper"));
        // The boss reaches pointIdle 10.6 s in and is still there 10 s later, so it does not
        // restart its cycle.
        Visit("BossPicollo", (3f, "pointIdle"), (10f, "pointIdle"));
        Assert.Empty(Object.FindObjectsOfType<BulletBoss>());
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void Job25_VegetaRunsTheSixStopCycle()
    {
        Play(3, 5);
        // Cumulative stops at 2.1, 4.1 and 7.1 s. The Skill1 volley is counted 1.5 s after
        // reaching fly1.
        Visit("BossVegeta", (2.1f, "stand1"), (2f, "stand3"), (3f, "fly1"));
        EngineHost.Run(1.5f);
        Assert.Equal(8, Active(Skill1));
        Visit("BossVegeta", (2.5f, "fly2"));
        EngineHost.Run(2.5f);
        // The four homing shots burst where the player stood.
        Assert.Equal(4, Active(Effect));
        // The last stop, stand1, is reached 20.5 s in. This shows the cycle restarting after
        // stand2.
        Visit("BossVegeta", (1.5f, "fly3"), (3.2f, "stand2"), (2.2f, "stand1"));
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void Job26_Boss4StandsTakesHitsAndDies()
    {
        Play(4, 5);
        Vector3 start = Pos("Boss4");
        // Over 10 s Boss4 neither moves nor fires, so the test must start its shooting with Send.
        EngineHost.Run(10f);
        Assert.Equal(start, Pos("Boss4"));
        Assert.Empty(Object.FindObjectsOfType<BulletBoss>());
        // The log must hold exactly one line ending with this coroutine start message.
        Assert.Equal(1, Count(EncryptManager.decode("LgAbSw==") + "' couldn't be started"));
        Send("Boss4", "Shoot");
        EngineHost.Run(0.6f);
        ControllerManager.GetSongoku().attack = 60;
        Hit("Boss4", Tags.BOX_FIGHTING);
        Assert.Equal(1, Count("PlaySound " + EncryptManager.decode("FQoyRh8HGQ==")));
        // Attack 60 leaves 0.4 of the bar, so Boss4's full HP works out as 100 (40 / 100).
        Assert.Equal(0.4f, BossHP.Instance.barChild.ClipRect.width, 3);
        EngineHost.Run(0.5f);
        // Both shots are in flight: their impacts die with the boss and leave no effect.
        int effects = Active(Effect);
        Hit("Boss4", Tags.BOX_FIGHTING);
        Assert.Equal(effects + 1, Active(Effect));
        // The second hit, 0.5 s after the first, lands outside the hurt window: 40 - 60 kills.
        Assert.Equal("death", Anim("Boss4", 0));
        Assert.True(ControllerManager.Instance.gameOver);
        EngineHost.Run(2.1f);
        Assert.Null(GameObject.Find("Boss4"));
        // Boss4's finish popup reveals all five stars.
        Assert.Equal(5, Stars());
    }

    [Fact]
    public void Job27_Boss5RunsTheSixStopCycleAndSummonsAHelperWhenNoneIsLeft()
    {
        Play(5, 5);
        Visit("Boss5", (2.1f, "stand1"), (2f, "stand3"), (3f, "fly1"));
        // The helper appears at standSpawn by the time the boss reaches fly1, 7.1 s in.
        Assert.Equal(Pos("standSpawn"), Pos("Helper(Clone)"));
        Visit("Boss5", (4f, "fly2"), (4f, "fly3"), (3.2f, "stand2"), (2.2f, "stand1"), (7f, "fly1"));
        // After the full cycle and a second visit to fly1, 27.5 s in, there is still one helper:
        // the first one is still alive, so no new one is summoned.
        Assert.Equal(1, Active("Helper"));
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void Job28_HitsHurtTheBossAndItsDeathEndsTheLevelWithTheFinishPopup()
    {
        Play(1, 5);
        EngineHost.Run(1.1f);
        // With attack 50, two hits at once would empty the bar. The 0.5 width shows that the
        // second hit lands inside the hurt window: it shows an effect but deals no damage and
        // plays no sound.
        ControllerManager.GetSongoku().attack = 50;
        Hit("BossTenshinhan", Tags.BOX_FIGHTING);
        Hit("BossTenshinhan", Tags.BOX_FIGHTING);
        Assert.Equal(2, Active(Effect));
        Assert.Equal(1, Count("PlaySound " + EncryptManager.decode("FwoDcQIcGQ==")));
        Assert.Equal("hit", Anim("BossTenshinhan", 1));
        Assert.Equal(0.5f, BossHP.Instance.barChild.ClipRect.width, 3);
        EngineHost.Run(0.5f);
        // The third hit, 0.5 s later, is past the window and deals the last 50, so the bar reads
        // 0.
        Assert.Equal(3, Active(Skill1));
        Hit("BossTenshinhan", Tags.BOX_FIGHTING);
        Assert.Equal(0f, BossHP.Instance.barChild.ClipRect.width, 3);
        // The death removes the boss's live Skill1 clones at once.
        Assert.Equal(0, Active(Skill1));
        Assert.Equal("death", Anim("BossTenshinhan", 0));
        Assert.True(ControllerManager.Instance.gameOver);
        // The dead boss stays at pointStand1 with no popup for 1.9 s. It is gone by 2.1 s, leaving
        // three of the five stars shown.
        EngineHost.Run(1.9f);
        Assert.Equal(0, Active(Skill1));
        Assert.Equal(Pos("pointStand1"), Pos("BossTenshinhan"));
        Assert.Null(GameObject.Find("PopupFinishBoss"));
        EngineHost.Run(0.2f);
        Assert.Null(GameObject.Find("BossTenshinhan"));
        Assert.Equal(3, Stars());
    }

    [Fact]
    public void OtherBossesTakeBulletsAfterTheHurtWindowAndDieMidMoveOrVolleyWithTheirStars()
    {
        // Picollo and Boss5 die while moving to their next stop, Vegeta with homing shots in flight,
        // then Tenshinhan, Vegeta and Boss5 while gliding to a stop that fires on arrival, Picollo to
        // one that summons.
        var bosses = new[]
        {
            (2, "BossPicollo", EncryptManager.decode("EwYOcQIcGQ=="), 2.7f, 4),
            (3, "BossVegeta", EncryptManager.decode("FQoyRh8HGQ=="), 12f, 5),
            (5, "Boss5", EncryptManager.decode("FQoyRh8HGQ=="), 9.5f, 5),
            (1, "BossTenshinhan", EncryptManager.decode("FwoDcQIcGQ=="), 8.5f, 3),
            (3, "BossVegeta", EncryptManager.decode("FQoyRh8HGQ=="), 17f, 5),
            (5, "Boss5", EncryptManager.decode("FQoyRh8HGQ=="), 17f, 5),
            (2, "BossPicollo", EncryptManager.decode("EwYOcQIcGQ=="), 5.8f, 4)
        };
        // Each tuple holds the world, the boss object, the decoded hurt-sound log line, the time
        // to wait before hitting, and the expected star count.
        foreach (var (world, boss, hurt, time, stars) in bosses)
        {
            Play(world, 5);
            EngineHost.Run(time);
            // Log counts build up across iterations, so the hurt sound is compared against a
            // baseline taken before these hits.
            int sounds = Count(hurt);
            ControllerManager.GetSongoku().attack = 60;
            Hit(boss, Tags.BULLET_PLAYER);
            // The second hit at 0.48 s still falls inside the hurt window: only one sound plays
            // and the bar stays at 0.4, which is 60 of 100 HP taken.
            EngineHost.Run(0.48f);
            Hit(boss, Tags.BULLET_PLAYER);
            Assert.Equal(0, Active("KameBullet"));
            Assert.Equal(sounds + 1, Count(hurt));
            Assert.Equal(0.4f, BossHP.Instance.barChild.ClipRect.width, 3);
            // At 0.52 s the window is over, so the third hit deals the remaining 40 and kills the
            // boss.
            EngineHost.Run(0.04f);
            int helpers = Active("Helper");
            Hit(boss, Tags.BULLET_PLAYER);
            // The helper count is compared with its value just before the kill: a boss dying on
            // its way to a summoning stop spawns no helper.
            Assert.Equal(helpers, Active("Helper"));
            Assert.Empty(Object.FindObjectsOfType<BulletBoss>());
            Assert.True(ControllerManager.Instance.gameOver);
            EngineHost.Run(2.1f);
            // No boss bullets appear in the 2.1 s after the kill, even for bosses that would have
            // fired on arrival.
            Assert.Empty(Object.FindObjectsOfType<BulletBoss>());
            Assert.Equal(stars, Stars());
        }
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void Job29_BossAIHurtExplodesTakesDamageAndDiesOneSecondLater()
    {
        Play(6, 5);
        // With attack 30, each counted hit removes 0.3 of the bar.
        ControllerManager.GetSongoku().attack = 30;
        Hit("BossAI", Tags.BULLET_PLAYER);
        Hit("BossAI", Tags.BULLET_PLAYER);
        Assert.Equal(0, Active("KameBullet"));
        // ExplosionArrs holds prefab names, and Active is summed over them. One explosion here
        // means the second, simultaneous bullet was absorbed by the hurt window.
        Assert.Equal(1, Constants.ExplosionArrs.Sum(Active));
        Assert.Equal(0.7f, BossHP.Instance.barChild.ClipRect.width, 3);
        EngineHost.Run(0.3f);
        Hit("BossAI", Tags.BOX_FIGHTING);
        // The fist hit 0.3 s after the first bullet is still inside the window, so the bar stays
        // at 0.7.
        Assert.Equal(0.7f, BossHP.Instance.barChild.ClipRect.width, 3);
        for (int i = 0; i < 3; i++)
        {
            EngineHost.Run(0.04f);
            Hit("BossAI", Tags.BOX_FIGHTING);
            EngineHost.Run(0.3f);
        }
        // The loop's hits fall 0.34 s after the previous counted hit, so all three count: 0.7 - 3
        // × 0.3 = -0.2. The bar is not clamped at zero.
        Assert.Equal(-0.2f, BossHP.Instance.barChild.ClipRect.width, 3);
        // Four counted hits give four explosions.
        Assert.Equal(4, Constants.ExplosionArrs.Sum(Active));
        // A move command after death must not replace the death animation.
        Send("BossAI", "MoveLeft");
        Assert.Equal("death", Anim("BossAI", 0));
        // The fatal hit came 0.3 s before this point, so the boss still exists 0.9 s after death
        // and is gone by 1.0 s.
        EngineHost.Run(0.6f);
        Assert.Equal("death", Anim("BossAI", 0));
        EngineHost.Run(0.1f);
        Assert.Null(GameObject.Find("BossAI"));
    }

    [Fact]
    public void BossAIShootsTheWayItFacesAndFiresAtMostEveryFireRateDelay()
    {
        Play(6, 5);
        var ai = Find<BossAI>("BossAI");
        Send("BossAI", "Shoot");
        // The boss shoots once facing its default way, then again after flipping. Two bullets more
        // than 4 units from the gun tip on opposite sides show that each shot follows the facing.
        ai.FlipFaceAsisX(true);
        Send("BossAI", "Shoot");
        EngineHost.Run(0.5f);
        float tip = ai.gunTip.position.x;
        var xs = Object.FindObjectsOfType<BulletBoss>().Where(b => b.name == ai.bullets[0].name + "(Clone)")
            .Select(b => b.transform.position.x).OrderBy(x => x).ToList();
        Assert.Equal(2, xs.Count);
        Assert.True(xs[0] < tip - 4 && xs[1] > tip + 4);
        // Each Fire animation on track 1 is its own TrackEntry, so counting distinct entries over
        // 45 single steps counts the shots fired, limited by the fire-rate delay.
        var fires = new HashSet<Spine.TrackEntry>();
        Send("BossAI", "Fire");
        for (int i = 0; i < 45; i++)
        {
            fires.Add(Find<SkeletonAnimation>("BossAI").state.GetCurrent(1));
            EngineHost.Run(0);
        }
        Assert.Equal(5, fires.Count);
        // fightTip is switched on by hand so the test can show that StopFire switches it off.
        ai.fightTip.SetActive(true);
        Send("BossAI", "StopFire");
        var last = Find<SkeletonAnimation>("BossAI").state.GetCurrent(1);
        EngineHost.Run(0.5f);
        // No new fire entry starts in the 0.5 s after StopFire.
        Assert.Same(last, Find<SkeletonAnimation>("BossAI").state.GetCurrent(1));
        Assert.False(ai.fightTip.activeSelf);
    }

    [Fact]
    public void BossAIDodgesAKameOnlyWhenTheRollBeatsRatioExpElseShowsTheEffectOrDefies()
    {
        Play(6, 5);
        var ai = Find<BossAI>("BossAI");
        var motor = Find<PlatformerMotor2D>("BossAI");
        var kame = PoolUtils.Spawn("KameBullet", Vector3.zero, Quaternion.identity).gameObject;
        // With ratioExp 99 the roll never beats the ratio, so the boss stays Grounded. At -1 every
        // roll beats it and the boss jumps.
        ai.ratioExp = 99;
        Send("BossAI", "OnDetectedPlayer", kame);
        Assert.Equal(State.Grounded, motor.motorState);
        ai.ratioExp = -1;
        Send("BossAI", "OnDetectedPlayer", kame);
        Assert.Equal(State.Jumping, motor.motorState);
        string effect = EncryptManager.decode("OCoLSA8WGS06GgZc");
        var punch = new GameObject("Punch");
        var seen = new HashSet<string>();
        for (int i = 0; i < 10; i++)
        {
            // Track 1 is reset each round so a new "defiant" animation can be detected.
            ai.SetAnimationState(1, "none");
            int before = Active(effect);
            Send("BossAI", "OnDetectedPlayer", punch);
            // The effect-count change is joined with the track-1 animation name. "1none" means the
            // effect showed, and "0defiant" means the boss defied instead.
            string outcome = Active(effect) - before + Anim("BossAI", 1);
            Assert.Contains(outcome, new[] { "1none", "0defiant" });
            seen.Add(outcome);
        }
        // Ten random rolls are expected to produce both outcomes.
        Assert.Equal(2, seen.Count);
    }

    [Fact]
    public void BossAIMovesAndJumpsThroughItsControllerAndItsBodyFollowsTheMotor()
    {
        Play(6, 5);
        var motor = Find<PlatformerMotor2D>("BossAI");
        EngineHost.Run(0.1f);
        Assert.Equal("idle", Anim("BossAI", 0));
        var moves = new[] { ("MoveLeft", -1), ("MoveRight", 1), ("MoveLeftJump", -1), ("MoveRightJump", 1) };
        foreach (var (move, dir) in moves)
        {
            float x = Pos("BossAI").x;
            Send("BossAI", move);
            EngineHost.Run(0.5f);
            // Each move must change x in its own direction within 0.5 s, play walk, and for jump
            // moves switch to jump 0.2 s later.
            Assert.Equal(dir, Math.Sign(Pos("BossAI").x - x));
            Assert.Equal("walk", Anim("BossAI", 0));
            EngineHost.Run(0.2f);
            Assert.Equal(move.EndsWith("Jump") ? "jump" : "walk", Anim("BossAI", 0));
            Send("BossAI", "StopWalk");
            // After StopWalk, 1.5 s is long enough for a jumping boss to land and return to idle.
            EngineHost.Run(1.5f);
            Assert.Equal("idle", Anim("BossAI", 0));
        }
        Send("BossAI", "Jump");
        EngineHost.Run(0.26f);
        // JumpUp at 0.2 s cuts the rise short: a full jump rises for 0.4 s.
        Assert.Equal(State.Falling, motor.motorState);
        Assert.Equal("jump", Anim("BossAI", 0));
    }
}
