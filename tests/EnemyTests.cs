/*
 * Checks enemy behaviour on level 1: approach distances, shooting and melee damage to
 * GameModel.Health, running away when hurt, death into ragdolls with kill counting, and the
 * training dummy's wake-up trigger. Only keeps one enemy by destroying the other named ones and
 * placing it on the z axis. WaitForHit steps frames until the player's health changes, so the
 * damage assertions read the health right after a hit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : GameTest
{
    static void Frame() { Wait(1 / 30f); }

    /// <summary>
    /// Starts level 1 itself, so a test that calls it must not start the level again.
    /// </summary>
    static T Only<T>(string name, float z) where T : Component
    {
        StartLevel(1);
        foreach (string other in new[] { "Gunman", "Melee", "Spider" }.Where(n => n != name)) Object.Destroy(Find(other));
        Find(name).transform.position = new Vector3(0, 0, z);
        return Get<T>(name);
    }

    /// <summary>
    /// Steps up to 120 frames (4 s at 1/30 s each) and stops as soon as Health differs from its
    /// value at entry. A nonzero step makes the player alternate +step and -step along x, so the
    /// player keeps moving but stays near one place.
    /// </summary>
    static void WaitForHit(float step = 0)
    {
        float health = GameModel.Health;
        for (int i = 0; i < 120 && GameModel.Health == health; i++)
        {
            GameModel.Player.cc.Move(new Vector3(i % 2 == 0 ? step : -step, 0, 0));
            Frame();
        }
    }

    [Fact]
    public void GunmanStopsAtEightMetresAndShootsWhileItSeesThePlayerLessIfHeRuns()
    {
        var gunman = Only<EnemyStickman>("Gunman", 14);
        // A fixed weapon is set so the expected damage below does not depend on the weapon the
        // gunman was given.
        SetField(gunman, "_weapon", WeaponTypes.Pistol1);
        WaitForHit();
        Assert.InRange(gunman.transform.position.z, 7.8f, 8);
        // The first hit leaves Health at 1 - 1.155/30. The later total of 1 - 1.5015/30 means the
        // hit taken while moving removes 0.3 of that first hit's amount.
        Assert.Equal(1 - 1.1f * 1.05f / 30, GameModel.Health, 5);
        Assert.True(Active("BloodImpact(Clone)"));
        Assert.True(Active("Pistol(Clone)"));
        WaitForHit(0.1f);
        Assert.Equal(1 - 1.3f * 1.1f * 1.05f / 30, GameModel.Health, 5);
        Assert.InRange(gunman.transform.position.z, 7.8f, 8);
        var wall = Find("Wall");
        wall.transform.position = new Vector3(0, 0, 4);
        // The wall now stands between the gunman and the player. Health must stay unchanged for
        // half a second while the gunman moves closer than z 7.
        wall.GetComponent<BoxCollider>().size = new Vector3(4, 4, 1);
        Wait(0.5f);
        Assert.Equal(1 - 1.3f * 1.1f * 1.05f / 30, GameModel.Health, 5);
        Assert.True(gunman.transform.position.z < 7);
    }

    [Fact]
    public void BigGunmanStillShootsThePlayerCloseInFront()
    {
        var gunman = Only<EnemyStickman>("Gunman", 1.5f);
        SetField(gunman, "_weapon", WeaponTypes.Pistol1);
        // At 1.4 scale and only 1.5 units away, the gunman must still land at least one shot.
        gunman.transform.localScale = Vector3.one * 1.4f;
        WaitForHit();
        Assert.True(GameModel.Health < 1);
    }

    [Fact]
    public void StickmenRunAwayWhenHurtOnlyIfSet()
    {
        StartLevel(1);
        foreach (string name in new[] { "Gunman", "Melee" })
        {
            var enemy = Get<EnemyBase>(name);
            var agent = enemy.GetComponent<NavMeshAgent>();
            enemy.GetDamage(0.1f);
            Frame();
            // Without SetRunsAway, damage leaves the agent's destination at its default of zero.
            // With it, the destination matches the enemy's private target and lies within 15
            // units.
            Assert.Equal(Vector3.zero, agent.destination);
            enemy.SetRunsAway(true);
            enemy.GetDamage(0.1f);
            Frame();
            Assert.Equal(Field<Vector3>(enemy, "_targetVector3"), agent.destination);
            Assert.True(Vector3.Distance(agent.destination, enemy.transform.position) < 15);
        }
    }

    [Fact]
    public void ShotGunmanDiesIntoARagdollCountsAKillAndLeavesTheEnemyList()
    {
        StartLevel(1);
        var gunman = Find("Gunman").transform;
        Assert.Contains(GameModel.EnemiesList, t => ReferenceEquals(t, gunman));
        GameModel.CollectWeaponInvoke(WeaponTypes.Ak47);
        GameModel.ActiveWeapon = WeaponTypes.Ak47;
        StandIn.Press("Fire1");
        Wait(0.7f);
        // At 0.7 s of firing the gunman still stands. By 0.8 s it is gone, and the ragdoll appears
        // at its last z, rounded to whole units.
        Assert.True(Active("Gunman"));
        Vector3 at = gunman.position;
        Wait(0.1f);
        Assert.False(Active("Gunman"));
        Assert.Equal(at.z, Find("Ragdoll(Clone)").transform.position.z, 0);
        Assert.Equal(1, GameModel.Kills);
        Assert.DoesNotContain(GameModel.EnemiesList, t => ReferenceEquals(t, gunman));
    }

    [Fact]
    public void WinningTheLevelKillsEveryEnemy()
    {
        StartLevel(1);
        // Moving the player to z -40 must trigger the win within one frame. The win kills all five
        // enemies, and none is left holding an EnemyBase.
        Find("Player").transform.position = new Vector3(0, 0, -40);
        Frame();
        Assert.True(Active("WinPanel"));
        Assert.False(Active("Gunman") || Active("Melee") || Active("Spider") || Active("Enemy(Clone)"));
        Assert.Equal(5, GameModel.Kills);
        Assert.True(Active("SpiderRagdoll(Clone)"));
        Assert.DoesNotContain(GameModel.EnemiesList, t => t.GetComponent<EnemyBase>() != null);
    }

    [Fact]
    public void MeleeKeepsOneWeaponFollowsAndHitsInRange()
    {
        var melee = Only<EnemyStickmanMelee>("Melee", 12);
        // Exactly one of the three weapon names may appear among the melee enemy's children.
        Assert.Single(melee.GetComponentsInChildren<Transform>(), t => new[] { "Bat", "Knife", "Axe" }.Contains(t.name));
        Frame();
        Assert.Equal("playing Run", Field<Animation>(melee, "_characterAnimation").Describe());
        WaitForHit();
        Assert.True(GameModel.Health < 1);
        Assert.True(Printed("StartAttack!"));
        Assert.InRange(melee.transform.position.magnitude, 0, 2);
        Assert.True(Active("BloodImpact(Clone)"));
    }

    [Fact]
    public void DeadMeleeDropsItsWeaponAndItsRagdollGoesAfterFifteenSeconds()
    {
        StartLevel(1);
        var melee = Get<EnemyStickmanMelee>("Melee");
        var weapon = melee.GetComponentsInChildren<Transform>().Single(t => new[] { "Bat", "Knife", "Axe" }.Contains(t.name));
        melee.GetDamage(1);
        Frame();
        Assert.False(Active("Melee"));
        Assert.Equal(1, GameModel.Kills);
        // On death the weapon is moved under Level1 and given a Rigidbody, so it falls on its own.
        Assert.Equal("Level1", weapon.parent.name);
        Assert.NotNull(weapon.GetComponent<Rigidbody>());
        var ragdoll = Find("Ragdoll(Clone)");
        Assert.Equal(melee.transform.localScale, ragdoll.transform.localScale);
        // Starting the timer at 14.5 s brackets the 15-second limit: the ragdoll is still there
        // after 0.4 more seconds and gone after 0.6.
        SetField(ragdoll.GetComponent<DestroyAfterTime>(), "_timer", 14.5f);
        Wait(0.4f);
        Assert.True(Active("Ragdoll(Clone)"));
        Wait(0.2f);
        Assert.False(Active("Ragdoll(Clone)"));
    }

    [Fact]
    public void SpiderWalksUpShootsLavaHarderFromAfarAndDiesIntoItsRagdoll()
    {
        var spider = Only<EnemySpider>("Spider", 20);
        SetField(spider, "_playerRadiusShoot", 12f);
        Frame();
        Assert.Equal("playing Walk", Field<Animation>(spider, "_characterAnimation").Describe());
        for (int i = 0; i < 90 && !Active("LavaBall(Clone)"); i++) Frame();
        Assert.InRange(spider.transform.position.z, 11.8f, 12);
        // Fired from about 12 units away, the lava ball moves at 1000/30. From 8 units away it
        // moves at 300/30.
        Assert.Equal(1000 / 30f, Find("LavaBall(Clone)").GetComponent<Rigidbody>().velocity.magnitude, 3);
        spider.transform.position = new Vector3(0, 0, 8);
        Wait(0.4f);
        var ball = StandIn.SceneObjects().Last(g => g.name == "LavaBall(Clone)");
        Assert.Equal(300 / 30f, ball.GetComponent<Rigidbody>().velocity.magnitude, 3);
        spider.GetDamage(3.1f);
        Frame();
        Assert.False(Active("Spider"));
        Assert.True(Active("SpiderRagdoll(Clone)"));
        Assert.Equal(1, GameModel.Kills);
    }

    [Fact]
    public void TrainingEnemyIgnoresShotsUntilItsTriggerWakesItThenDies()
    {
        StartLevel(1);
        var dummy = Get<TrainingEnemy>("TrainingEnemy");
        var player = Find("Player").transform;
        player.position = new Vector3(4, 0, 0);
        GameModel.CollectWeaponInvoke(WeaponTypes.Ak47);
        GameModel.ActiveWeapon = WeaponTypes.Ak47;
        StandIn.Press("Fire1");
        Wait(0.3f);
        // The shot from x 4 lands at z 11.5, and _health is still expected at 0.2, because the
        // dummy has not been woken.
        Assert.Equal(new Vector3(4, 0, 11.5f), Find("BulletImpact(Clone)").transform.position);
        Assert.Equal(0.2f, Field<float>(dummy, "_health"));
        StandIn.Release("Fire1");
        player.position = new Vector3(4, 0, 4);
        Frame();
        // Walking to (4, 0, 4) must use up the trigger within one frame and put the dummy's
        // animator in its Start state. Only then do shots destroy it.
        Assert.False(Active("TrainingTrigger"));
        Assert.Equal("Start", dummy.GetComponent<Animator>().state);
        StandIn.Press("Fire1");
        Wait(0.3f);
        Assert.True(dummy == null);
        Assert.Equal("Death", Get<Animator>("TrainingEnemy").state);
        Assert.False(Active("TrainingBody"));
    }
}
