/*
 * Checks what loading the plugin in the Game static constructor registered: one Sonic survivor
 * whose body is a renamed clone of the Merc prefab, added to the body catalog. It also checks the
 * four skill slots that replace Merc's, their states and stocks, and base stats and assets
 * borrowed from other bodies.
 */
using EntityStates;
using R2API;
using RoR2;
using RoR2.Skills;
using System.Linq;
using UnityEngine;
using Xunit;

namespace SonicTests;

public class RegistrationTests : Game
{
    [Fact]
    public void PluginRegistersSonicAsMercCloneWithItsSkillsAndStats()
    {
        // Assert.Single also fails if two survivors carry the name.
        GameObject prefab = Assert.Single(SurvivorAPI.survivorDefs, def => def.name == "Sonic").bodyPrefab;
        Assert.Equal("Prefabs/CharacterBodies/SonicBody", prefab.name);
        // A clone, not the Merc prefab edited in place.
        Assert.NotSame(Resources.Load<GameObject>("Prefabs/CharacterBodies/MercBody"), prefab);
        // Filled by BodyCatalog.Init through its getAdditionalEntries event.
        Assert.Contains(prefab, BodyCatalog.allBodyPrefabs);
        HuntressTracker tracker = prefab.GetComponent<HuntressTracker>();
        Assert.Equal((45f, 40f), (tracker.maxTrackingAngle, tracker.maxTrackingDistance));
        Assert.NotNull(prefab.GetComponent<Sonic.SonicManager>());

        //The Merc skills are gone: the body's only skills are the four new slots
        SkillLocator locator = prefab.GetComponent<SkillLocator>();
        GenericSkill[] slots = { locator.primary, locator.secondary, locator.utility, locator.special };
        // Array equality is ordered, so the children must hold exactly these four skills in slot
        // order.
        Assert.Equal(slots, prefab.GetComponentsInChildren<GenericSkill>());
        SkillDef[] defs = slots.Select(slot => slot.skillFamily.variants[0].skillDef).ToArray();
        var skills = defs.Select(def => (def.skillName, def.activationState.stateType, def.activationStateMachineName));
        // Every skill runs on the Weapon machine, so each press replaces whatever state that
        // machine holds.
        Assert.Equal(new[] { ("SONIC_PRIMARY", typeof(Sonic.SonicPrimary), "Weapon"), ("SONIC_SECONDARY", typeof(Sonic.FPSSecondary), "Weapon"),
            ("SONIC_UTILITY", typeof(Sonic.FPSUtility), "Weapon"), ("SONIC_SPECIAL", typeof(Sonic.FPSSpecial), "Weapon") }, skills);
        //Each skill holds the stock that a press takes and regains it
        Assert.All(defs, def => Assert.True(def.baseMaxStock >= def.requiredStock && def.rechargeStock > 0));

        CharacterBody body = prefab.GetComponent<CharacterBody>();
        // Base move speed 30, one jump and damage 10, compared as one tuple.
        Assert.Equal((30f, 1, 10f), (body.baseMoveSpeed, body.baseJumpCount, body.baseDamage));
        CharacterBody.BodyFlags flags = CharacterBody.BodyFlags.IgnoreFallDamage | CharacterBody.BodyFlags.SprintAnyDirection | CharacterBody.BodyFlags.ResistantToAOE;
        // Masking lets the body carry other flags too.
        Assert.Equal(flags, body.bodyFlags & flags);
        // Same reference: the crosshair and pod are shared with Commando and Toolbot, not copied.
        Assert.Same(Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponent<CharacterBody>().crosshairPrefab, body.crosshairPrefab);
        Assert.Same(Resources.Load<GameObject>("Prefabs/CharacterBodies/ToolbotBody").GetComponent<CharacterBody>().preferredPodPrefab, body.preferredPodPrefab);
    }
}
