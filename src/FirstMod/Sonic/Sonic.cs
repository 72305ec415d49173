/*
 * Builds a playable survivor by cloning the Merc body prefab, giving it a target tracker and the
 * SonicManager component, and swapping its skills for four new single-variant skill families.
 * Awake first strips the cloned skill components, then attaches empty families, registers the body
 * and survivor, tunes stats, and builds four SkillDefs. Each family's one variant slot is created
 * empty and filled only at the end, after its SkillDef exists. The tracker added here is what
 * SonicPrimary reads to choose a homing target.
 */
using BepInEx;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using System;
using R2API.Utils;
using R2API;
using EntityStates;

namespace Sonic
{
    /// <summary>
    /// The plugin needs r2api loaded first, plus the three submodules whose APIs Awake calls:
    /// SurvivorAPI, LoadoutAPI and PrefabAPI.
    /// </summary>
    [BepInDependency("com.bepis.r2api")]
    [R2APISubmoduleDependency(nameof(SurvivorAPI))]
    [R2APISubmoduleDependency(nameof(LoadoutAPI))]
    [R2APISubmoduleDependency(nameof(PrefabAPI))]

    [BepInPlugin("com.Taldatia.Sonic", "Sonic", "0.0.2")]
    public class Sonic : BaseUnityPlugin
    {
        /// <summary>
        /// Holds the cloned body prefab. The BodyCatalog lambda captures this field, so it must
        /// still point at the clone whenever the catalog later asks for extra entries.
        /// </summary>
        private GameObject myCharacter;
      
        public void Awake()
        {
            // The clone is registered under the new path, so the edits below change only this copy
            // and leave the original Merc prefab as it was.
            myCharacter = PrefabAPI.InstantiateClone(Resources.Load<GameObject>("Prefabs/CharacterBodies/MercBody"), "Prefabs/CharacterBodies/SonicBody");
            
            // SonicPrimary gets this component on each spawned body to pick its homing target, so
            // these two limits decide which enemies it can lock onto.
            HuntressTracker Tracker = myCharacter.AddComponent<HuntressTracker>();
            Tracker.maxTrackingAngle = 45;
			Tracker.maxTrackingDistance = 40;

            //Add self
            myCharacter.AddComponent<SonicManager>();

            //Clean Skillset
            foreach (GenericSkill BadSkill in myCharacter.GetComponentsInChildren<GenericSkill>())
            {
                // DestroyImmediate removes the components at once instead of at the end of the
                // frame, so none of Merc's skills are still attached when the new GenericSkills
                // are added.
                UnityEngine.Object.DestroyImmediate(BadSkill);
            }
            //Add new skillset
            SkillLocator myLocator = myCharacter.GetComponent<SkillLocator>();
            // Set by reflection to an empty array so the locator's list no longer refers to the
            // components just destroyed.
            myLocator.SetFieldValue("allSkills", new GenericSkill[0]);

            //Add primary
            myLocator.primary = myCharacter.AddComponent<GenericSkill>();
            SkillFamily primaryFamily = ScriptableObject.CreateInstance<SkillFamily>();
            // The array gets one slot, left empty until its SkillDef is built at the end of Awake;
            // until then the family has no usable variant.
            primaryFamily.variants = new SkillFamily.Variant[1];
            LoadoutAPI.AddSkillFamily(primaryFamily);
            // The backing field is written by reflection to tie the new GenericSkill to its
            // family. The same four steps repeat below for the secondary, utility and special
            // slots.
            myLocator.primary.SetFieldValue("_skillFamily", primaryFamily);
            //Add secondary
            myLocator.secondary = myCharacter.AddComponent<GenericSkill>();
            SkillFamily secondaryFamily = ScriptableObject.CreateInstance<SkillFamily>();
            secondaryFamily.variants = new SkillFamily.Variant[1];
            LoadoutAPI.AddSkillFamily(secondaryFamily);
            myLocator.secondary.SetFieldValue("_skillFamily", secondaryFamily);
            //Add utility
            myLocator.utility = myCharacter.AddComponent<GenericSkill>();
            SkillFamily utilityFamily = ScriptableObject.CreateInstance<SkillFamily>();
            utilityFamily.variants = new SkillFamily.Variant[1];
            LoadoutAPI.AddSkillFamily(utilityFamily);
            myLocator.utility.SetFieldValue("_skillFamily", utilityFamily);
            //Add special
            myLocator.special = myCharacter.AddComponent<GenericSkill>();
            SkillFamily specialFamily = ScriptableObject.CreateInstance<SkillFamily>();
            specialFamily.variants = new SkillFamily.Variant[1];
            LoadoutAPI.AddSkillFamily(specialFamily);
            myLocator.special.SetFieldValue("_skillFamily", specialFamily);

			//Add character to array that is iterated through in a function that assigns a body prefab to a GameObject
			BodyCatalog.getAdditionalEntries += (list) =>
			{
				// Runs when the catalog collects extra bodies, adding the clone alongside the
				// built-in ones.
				list.Add(myCharacter);
			};

			//Change stats
			CharacterBody bodyComponent = myCharacter.GetComponent<CharacterBody>();
            bodyComponent.baseDamage = 10f;
            // The per-level gain is derived from the base: 10 / 5 gives 2 damage per level.
            bodyComponent.levelDamage = bodyComponent.baseDamage / 5f;
            bodyComponent.baseCrit = 1f;
            bodyComponent.levelCrit = 0f;
            bodyComponent.baseMaxHealth = 100f;
            // 100 × 0.3 gives 30 extra max health per level.
            bodyComponent.levelMaxHealth = bodyComponent.baseMaxHealth * 0.3f;
            bodyComponent.baseArmor = 0f;
            bodyComponent.baseRegen = 1f;
            // 1 × 0.2 gives 0.2 extra regen per level.
            bodyComponent.levelRegen = bodyComponent.baseRegen * 0.2f;
            bodyComponent.baseMoveSpeed = 30f;
            bodyComponent.levelMoveSpeed = 0f;
            bodyComponent.baseAcceleration = 25f;
            bodyComponent.baseJumpPower = 0f;
            bodyComponent.baseJumpCount = 1;
            bodyComponent.baseAttackSpeed = 1f;
            bodyComponent.baseNameToken = "Sonic";
            // The crosshair is borrowed from the Commando body prefab and the drop pod, on the
            // next line, from the Toolbot body prefab.
            bodyComponent.crosshairPrefab = Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponent<CharacterBody>().crosshairPrefab;
            bodyComponent.preferredPodPrefab = Resources.Load<GameObject>("Prefabs/CharacterBodies/ToolbotBody").GetComponent<CharacterBody>().preferredPodPrefab;
            // OR-ing keeps every flag the Merc clone already had and adds three more on top.
            bodyComponent.bodyFlags = bodyComponent.bodyFlags | CharacterBody.BodyFlags.IgnoreFallDamage | CharacterBody.BodyFlags.SprintAnyDirection | CharacterBody.BodyFlags.ResistantToAOE;

            //Make survivor
            SurvivorDef mySurvivorDef = new SurvivorDef
            {
                bodyPrefab = myCharacter,
                descriptionToken = "Sonic",
                primaryColor = new Color(0.1f, 0.2f, 0.8f),
                name = "Sonic",
                unlockableName = ""
            };
            // The survivor is registered with a bodyPrefab that already has its stats and skill
            // slots in place; the variants are still empty and get filled below.
            SurvivorAPI.AddSurvivor(mySurvivorDef);
            // Each state type is registered with LoadoutAPI before a SkillDef refers to it; the
            // same is done for the other three states.
            LoadoutAPI.AddSkill(typeof(SonicPrimary));
            var myMainAbilityDef = ScriptableObject.CreateInstance<SkillDef>();
            myMainAbilityDef.activationState = new SerializableEntityStateType(typeof(SonicPrimary));
            // All four SkillDefs use the "Weapon" state machine, so their states share it and one
            // can replace another depending on interrupt priority.
            myMainAbilityDef.activationStateMachineName = "Weapon";
            myMainAbilityDef.baseMaxStock = 1;
            // With one stock and a 0.1 s recharge, the primary is ready again almost at once.
            // Because mustKeyPress is true, holding the button does not fire it again.
            myMainAbilityDef.baseRechargeInterval = 0.1f;
            myMainAbilityDef.beginSkillCooldownOnSkillEnd = false;
            myMainAbilityDef.canceledFromSprinting = false;
            myMainAbilityDef.fullRestockOnAssign = true;
            myMainAbilityDef.interruptPriority = InterruptPriority.Skill;
            myMainAbilityDef.isBullets = false;
            myMainAbilityDef.isCombatSkill = true;
            myMainAbilityDef.mustKeyPress = true;
            myMainAbilityDef.noSprint = false;
            // Tied to baseMaxStock, so each recharge refills the whole single stock.
            myMainAbilityDef.rechargeStock = myMainAbilityDef.baseMaxStock;
            myMainAbilityDef.requiredStock = 1;
            myMainAbilityDef.shootDelay = 0f;
            myMainAbilityDef.stockToConsume = 1;
            myMainAbilityDef.skillDescriptionToken = "";
            myMainAbilityDef.skillName = "SONIC_PRIMARY";
            myMainAbilityDef.skillNameToken = "Primary Skill";

            LoadoutAPI.AddSkill(typeof(FPSSecondary));
            //Skill defs
            var mySecondaryAbilityDef = ScriptableObject.CreateInstance<SkillDef>();
            mySecondaryAbilityDef.activationState = new SerializableEntityStateType(typeof(FPSSecondary));
            mySecondaryAbilityDef.activationStateMachineName = "Weapon";
            mySecondaryAbilityDef.baseMaxStock = 1;
            mySecondaryAbilityDef.baseRechargeInterval = 1f;
            mySecondaryAbilityDef.beginSkillCooldownOnSkillEnd = false;
            mySecondaryAbilityDef.canceledFromSprinting = false;
            mySecondaryAbilityDef.fullRestockOnAssign = false;
            // Only the secondary is set to PrioritySkill; the other three use Skill.
            mySecondaryAbilityDef.interruptPriority = InterruptPriority.PrioritySkill;
            mySecondaryAbilityDef.isBullets = false;
            mySecondaryAbilityDef.isCombatSkill = false;
            mySecondaryAbilityDef.mustKeyPress = false;
            mySecondaryAbilityDef.noSprint = false;
            mySecondaryAbilityDef.rechargeStock = 1;
            mySecondaryAbilityDef.requiredStock = 1;
            mySecondaryAbilityDef.shootDelay = 1f;
            mySecondaryAbilityDef.stockToConsume = 1;
            mySecondaryAbilityDef.skillDescriptionToken = "";
            mySecondaryAbilityDef.skillName = "SONIC_SECONDARY";
            mySecondaryAbilityDef.skillNameToken = "Secondary";

            LoadoutAPI.AddSkill(typeof(FPSUtility));
            var myUtilityAbilityDef = ScriptableObject.CreateInstance<SkillDef>();
            myUtilityAbilityDef.activationState = new SerializableEntityStateType(typeof(FPSUtility));
            myUtilityAbilityDef.activationStateMachineName = "Weapon";
            myUtilityAbilityDef.baseMaxStock = 1;
            myUtilityAbilityDef.baseRechargeInterval = 0f;
            myUtilityAbilityDef.beginSkillCooldownOnSkillEnd = false;
            myUtilityAbilityDef.canceledFromSprinting = false;
            myUtilityAbilityDef.fullRestockOnAssign = false;
            myUtilityAbilityDef.interruptPriority = InterruptPriority.Skill;
            myUtilityAbilityDef.isBullets = false;
            myUtilityAbilityDef.isCombatSkill = false;
            myUtilityAbilityDef.mustKeyPress = false;
            myUtilityAbilityDef.noSprint = false;
            myUtilityAbilityDef.rechargeStock = 1;
            myUtilityAbilityDef.requiredStock = 1;
            myUtilityAbilityDef.shootDelay = 1f;
            myUtilityAbilityDef.stockToConsume = 1;
            myUtilityAbilityDef.skillDescriptionToken = "";
            myUtilityAbilityDef.skillName = "SONIC_UTILITY";
            myUtilityAbilityDef.skillNameToken = "Utility";

            LoadoutAPI.AddSkill(typeof(FPSSpecial));
            var mySpecialAbilityDef = ScriptableObject.CreateInstance<SkillDef>();
            mySpecialAbilityDef.activationState = new SerializableEntityStateType(typeof(FPSSpecial));
            mySpecialAbilityDef.activationStateMachineName = "Weapon";
            mySpecialAbilityDef.baseMaxStock = 1;
            mySpecialAbilityDef.baseRechargeInterval = 0f;
            mySpecialAbilityDef.beginSkillCooldownOnSkillEnd = false;
            mySpecialAbilityDef.canceledFromSprinting = false;
            mySpecialAbilityDef.fullRestockOnAssign = false;
            mySpecialAbilityDef.interruptPriority = InterruptPriority.Skill;
            mySpecialAbilityDef.isBullets = false;
            mySpecialAbilityDef.isCombatSkill = false;
            mySpecialAbilityDef.mustKeyPress = false;
            mySpecialAbilityDef.noSprint = false;
            mySpecialAbilityDef.rechargeStock = 1;
            mySpecialAbilityDef.requiredStock = 1;
            mySpecialAbilityDef.shootDelay = 1f;
            mySpecialAbilityDef.stockToConsume = 1;
            mySpecialAbilityDef.skillDescriptionToken = "";
            mySpecialAbilityDef.skillName = "SONIC_SPECIAL";
            mySpecialAbilityDef.skillNameToken = "Special";

            // The four defs are added to LoadoutAPI before they are put into the families below.
            LoadoutAPI.AddSkillDef(myMainAbilityDef);
            LoadoutAPI.AddSkillDef(mySecondaryAbilityDef);
            LoadoutAPI.AddSkillDef(myUtilityAbilityDef);
            LoadoutAPI.AddSkillDef(mySpecialAbilityDef);
            //Populate Skill Variants
            SkillFamily primarySkillFamily = myLocator.primary.skillFamily;
            SkillFamily secondarySkillFamily = myLocator.secondary.skillFamily;
            SkillFamily utilitySkillFamily = myLocator.utility.skillFamily;
            SkillFamily specialSkillFamily = myLocator.special.skillFamily;

            // Fills the one empty slot made at creation. The viewable node is keyed by the skill's
            // name token. The next three blocks do the same for the other slots.
            primarySkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = myMainAbilityDef,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(myMainAbilityDef.skillNameToken, false, null)
            };
            secondarySkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = mySecondaryAbilityDef,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(mySecondaryAbilityDef.skillNameToken, false, null)
            };
            utilitySkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = myUtilityAbilityDef,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(myUtilityAbilityDef.skillNameToken, false, null)
            };
            specialSkillFamily.variants[0] = new SkillFamily.Variant
            {
                skillDef = mySpecialAbilityDef,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(mySpecialAbilityDef.skillNameToken, false, null)
            };
        }
    }
}
