//The host's part: loads the plugin as BepInEx does, starts the game and plays its loop while Sonic's skills are pressed
using EntityStates;
using R2API;
using RoR2;
using UnityEngine;
using Object = UnityEngine.Object;

//The loader
new GameObject("BepInEx_Manager").AddComponent<Sonic.Sonic>();

//The game's start: the catalog, the ground, Sonic and an enemy ahead
BodyCatalog.Init();
SurvivorDef survivor = SurvivorAPI.survivorDefs.First(def => def.name == "Sonic");
// The only ground that Physics.Raycast checks is this flat plane at y = 0, where CharacterMotor
// snaps grounded bodies.
Physics.ground.Add(new Plane(Vector3.up, Vector3.zero));
GameObject sonic = Object.Instantiate(survivor.bodyPrefab);
sonic.GetComponent<TeamComponent>().teamIndex = TeamIndex.Player;
// Resources builds a stock body for this path, with 100 health, a hurt box, and Body and Weapon
// machines that start in Idle.
GameObject enemy = Object.Instantiate(Resources.Load<GameObject>("Prefabs/CharacterBodies/LemurianBody"));
enemy.GetComponent<TeamComponent>().teamIndex = TeamIndex.Monster;
enemy.transform.position = new Vector3(0, 0, 8);

SkillLocator skills = sonic.GetComponent<SkillLocator>();
// Array.Find gives null if Sonic has no machine named Weapon, and the wait below would then throw.
EntityStateMachine weapon = EntityStateMachine.FindByCustomName(sonic, "Weapon");
CharacterMotor motor = sonic.GetComponent<CharacterMotor>();
ChildLocator childLocator = sonic.GetComponent<ModelLocator>().modelTransform.GetComponent<ChildLocator>();
Transform head = childLocator.FindChild(childLocator.FindChildIndex("Head"));
// One tick runs the motor once before the first skill, so a body resting on the plane starts that
// skill grounded.
Tick();
foreach ((string name, GenericSkill skill) in new[] { ("primary (ground)", skills.primary), ("primary (air)", skills.primary),
    ("secondary", skills.secondary), ("utility", skills.utility), ("special", skills.special) })
{
    sonic.GetComponent<InputBankTest>().aimDirection = enemy.transform.position - sonic.transform.position;
    skill.ExecuteIfReady();
    // A do-while is needed because the queued state is entered only inside Tick; checking first
    // would still see the old Idle and end at once.
    do
    {
        Tick();
    } while (!(weapon.state is Idle));
    Console.WriteLine($"{name}: position {sonic.transform.position} velocity {motor.velocity} grounded {motor.isGrounded} jumpCount {motor.jumpCount} " +
        $"weapon {weapon.state.GetType().Name} enemy health {enemy.GetComponent<HealthComponent>().health} cubes {Object.FindObjectsOfType<Renderer>().Length} head cubes {head.childCount}");
}

//The game's fixed tick
static void Tick()
{
    // Managers run first, then state machines, then motors, so the motor moves any velocity that a
    // state sets in the same tick.
    foreach (Sonic.SonicManager manager in Object.FindObjectsOfType<Sonic.SonicManager>())
        manager.FixedUpdate();
    foreach (EntityStateMachine machine in Object.FindObjectsOfType<EntityStateMachine>())
        machine.FixedUpdate();
    foreach (CharacterMotor characterMotor in Object.FindObjectsOfType<CharacterMotor>())
        characterMotor.FixedUpdate();
}
