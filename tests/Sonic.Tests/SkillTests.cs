/*
 * Plays Sonic's four skills on flat ground and checks the states they enter and what they do to
 * his motion. Every skill runs on the Weapon machine, so the tests press through
 * GenericSkill.ExecuteIfReady and the interrupt priorities, then tick until the machine is Idle
 * again. The constructor lays the ground, spawns Sonic at the origin and ticks once before each
 * test.
 */
using EntityStates;
using RoR2;
using System.Linq;
using UnityEngine;
using Xunit;

namespace SonicTests;

public class SkillTests : Game
{
    private readonly GameObject mySonic;
    private readonly CharacterMotor myMotor;
    private readonly SkillLocator mySkills;

    public SkillTests()
    {
        Physics.ground.Add(new Plane(Vector3.up, Vector3.zero));
        mySonic = SpawnSonic(Vector3.zero);
        myMotor = mySonic.GetComponent<CharacterMotor>();
        mySkills = mySonic.GetComponent<SkillLocator>();
        Tick();
    }

    private EntityState WeaponState => EntityStateMachine.FindByCustomName(mySonic, "Weapon").state;

    //The ground hop: the hop's 1 plus 25 along the ground's normal, slowed walking for half a second
    private void Hop()
    {
        Assert.True(mySkills.primary.ExecuteIfReady());
        // Runs only the Weapon machine, so the hop state enters and pushes without the motor
        // applying gravity; y-velocity is therefore exactly 1 + 25.
        EntityStateMachine.FindByCustomName(mySonic, "Weapon").FixedUpdate();
        Assert.Equal((26f, 0.75f), (myMotor.velocity.y, myMotor.walkSpeedPenaltyCoefficient));
        // The hop holds the machine for about 25 ticks.
        Assert.InRange(PlayUntilMain(mySonic), 24, 26);
        // The slowdown ends as the machine returns to Idle.
        Assert.Equal(1f, myMotor.walkSpeedPenaltyCoefficient);
    }

    [Fact]
    public void HomingAttackReachesTheEnemyHitsItAndBouncesSonicUp()
    {
        GameObject enemy = Spawn(Resources.Load<GameObject>("Prefabs/CharacterBodies/LemurianBody"), TeamIndex.Monster, new Vector3(0, 0, 10));
        // High health keeps the enemy alive so the damage dealt can be read.
        enemy.GetComponent<HealthComponent>().health = 1000;
        Hop();
        // Aimed straight at the enemy, 10 units along z.
        Press(mySonic, mySkills.primary, enemy.transform.position - mySonic.transform.position);
        float damage = mySonic.GetComponent<CharacterBody>().damage;
        // Either 10 or 20 times Sonic's damage is accepted.
        Assert.Contains(1000 - enemy.GetComponent<HealthComponent>().health, new[] { 10 * damage, 20 * damage });
        Assert.InRange(Vector3.Distance(mySonic.transform.position, enemy.transform.position), 0, 3);
        // A precision of 0 means y-velocity only has to round to 20.
        Assert.Equal(20f, myMotor.velocity.y, 0);
    }

    [Fact]
    public void AirDashMovesAlongTheFacingThenEndsAt12UsingAJumpUntilNoneAreLeft()
    {
        // A +z velocity for one tick before the hop; the dash is later checked along z.
        myMotor.velocity = new Vector3(0, 0, 10);
        Tick();
        Hop();
        for (int jumpCount = 1; jumpCount <= 2; jumpCount++)
        {
            Assert.True(mySkills.primary.ExecuteIfReady());
            Tick();
            Assert.Equal(35f, myMotor.velocity.z);
            Assert.InRange(PlayUntilMain(mySonic), 12, 14);
            // Speed rounded to one decimal; jumpCount rises by one per dash, 1 then 2.
            Assert.Equal((12f, jumpCount), ((float)System.Math.Round(myMotor.velocity.magnitude, 1), myMotor.jumpCount));
        }
        // With both jumps used, a third press makes no dash: Weapon is Idle after 2 ticks and
        // jumpCount stays 2.
        Assert.Equal((2, 2), (Press(mySonic, mySkills.primary, Vector3.zero), myMotor.jumpCount));
    }

    [Fact]
    public void DuringADashAUtilityPressIsRefusedAndASecondaryPressIsTaken()
    {
        Hop();
        Assert.True(mySkills.primary.ExecuteIfReady());
        Tick();
        // SetInterruptState refuses when the dash's minimum interrupt priority exceeds the
        // utility's priority.
        Assert.False(mySkills.utility.ExecuteIfReady());
        Assert.True(mySkills.secondary.ExecuteIfReady());
        Tick();
        // The pending secondary state is only entered on the tick after the press.
        Assert.IsType<Sonic.FPSSecondary>(WeaponState);
    }

    [Fact]
    public void SecondaryMakesACubeOfRandomColourWhereSonicStands()
    {
        Vector3[] places = { Vector3.zero, new Vector3(5, 0, 3) };
        foreach (Vector3 place in places)
        {
            mySonic.transform.position = place;
            // Two ticks: one to enter the secondary state, one to return to Idle.
            Assert.Equal(2, Press(mySonic, mySkills.secondary, Vector3.zero));
        }
        Renderer[] cubes = Object.FindObjectsOfType<Renderer>();
        // Assumes the only renderers in the cleared scene are the two cubes, found in creation
        // order.
        Assert.Equal(places, cubes.Select(cube => cube.transform.position));
        Assert.All(cubes.Select(cube => cube.material.color), color => Assert.True(new[] { color.r, color.g, color.b }.All(c => c >= 0 && c <= 1)));
    }

    [Fact]
    public void UtilityAndSpecialEnterThenHandBackToTheMainStateOnTheNextTick()
    {
        foreach ((GenericSkill skill, System.Type state) in new[] { (mySkills.utility, typeof(Sonic.FPSUtility)), (mySkills.special, typeof(Sonic.FPSSpecial)) })
        {
            Assert.True(skill.ExecuteIfReady());
            Tick();
            Assert.IsType(state, WeaponState);
            Tick();
            Assert.IsType<Idle>(WeaponState);
            // Neither skill moves Sonic nor gives him velocity.
            Assert.Equal((Vector3.zero, Vector3.zero), (mySonic.transform.position, myMotor.velocity));
        }
    }
}
