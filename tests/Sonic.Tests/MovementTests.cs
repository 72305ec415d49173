/*
 * Tests Sonic's movement against planes added to the shared Physics.ground list: a 20-degree
 * slope, flat ground and open air. Each test lays its ground after the Game constructor has
 * cleared the scene, spawns Sonic and drives him with Tick.
 */
using RoR2;
using System;
using UnityEngine;
using Xunit;

namespace SonicTests;

public class MovementTests : Game
{
    [Fact]
    public void OnASlopeSonicSlidesDownhillFacingItWithAPushThatShrinksAsHeSpeedsUp()
    {
        // The normal (sin20, cos20, 0) leans toward +x, so downhill is +x.
        float sin20 = (float)Math.Sin(20 * Math.PI / 180);
        Physics.ground.Add(new Plane(new Vector3(sin20, (float)Math.Cos(20 * Math.PI / 180), 0), Vector3.zero));
        GameObject sonic = SpawnSonic(Vector3.zero);
        CharacterMotor motor = sonic.GetComponent<CharacterMotor>();
        // The first tick is kept out of the measured loop.
        Tick();
        for (int i = 0; i < 30; i++)
        {
            Vector3 before = motor.velocity;
            Tick();
            // Each tick adds 0.7·sin20 ≈ 0.239 to x-velocity, divided by speed/5 + 1; at speed 5
            // the push halves to about 0.120.
            Assert.Equal(0.7f * sin20 / (before.magnitude / 5 + 1), motor.velocity.x - before.x, 4);
        }
        Assert.True(motor.isGrounded && sonic.transform.position.x > 0);
        Assert.Equal(1f, sonic.GetComponent<CharacterDirection>().forward.x, 4);
        Assert.True(sonic.GetComponent<ModelLocator>().normalizeToFloor);
    }

    [Fact]
    public void AtRestOnFlatGroundSonicStaysPut()
    {
        Physics.ground.Add(new Plane(Vector3.up, Vector3.zero));
        GameObject sonic = SpawnSonic(Vector3.zero);
        Tick(5);
        // On flat ground Sonic gets no push, so there is no drift and no floor tilt.
        Assert.Equal(Vector3.zero, sonic.transform.position);
        Assert.False(sonic.GetComponent<ModelLocator>().normalizeToFloor);
    }

    [Fact]
    public void FallingSonicGainsAQuarterDownwardPerTickBeyondGravityAndNothingWhileRising()
    {
        CharacterMotor motor = SpawnSonic(new Vector3(0, 50, 0)).GetComponent<CharacterMotor>();
        motor.velocity = new Vector3(0, -1, 0);
        Tick();
        // Adding back the starting -1 leaves only this tick's change.
        float fallingGain = motor.velocity.y + 1;
        motor.velocity = new Vector3(0, 5, 0);
        Tick();
        // Gravity is the same both ways, so the difference is the extra quarter lost while
        // falling.
        Assert.Equal(-0.25f, fallingGain - (motor.velocity.y - 5), 4);
    }
}
