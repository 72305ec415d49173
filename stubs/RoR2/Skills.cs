//Stand-in for the game's (Risk of Rain 2) skills, survivors and body catalog
using System;
using System.Collections.Generic;
using EntityStates;
using RoR2.Skills;
using UnityEngine;

namespace RoR2;

public class SkillLocator : MonoBehaviour
{
    public GenericSkill primary, secondary, utility, special;
    private GenericSkill[] allSkills;
}

public class GenericSkill : MonoBehaviour
{
    private SkillFamily _skillFamily;
    public SkillFamily skillFamily => _skillFamily;

    //(host) Hands a new activation state to the machine that the skill names, at the skill's priority
    public bool ExecuteIfReady()
    {
        SkillDef skillDef = skillFamily.variants[0].skillDef;
        EntityState state = (EntityState)Activator.CreateInstance(skillDef.activationState.stateType);
        return EntityStateMachine.FindByCustomName(gameObject, skillDef.activationStateMachineName).SetInterruptState(state, skillDef.interruptPriority);
    }
}

public static class ViewablesCatalog
{
    public class Node
    {
        public Node(string name, bool isFolder, Node parent)
        {
        }
    }
}

public class SurvivorDef
{
    public GameObject bodyPrefab;
    public string descriptionToken, name, unlockableName;
    public Color primaryColor;
}

public static class BodyCatalog
{
    public static event Action<List<GameObject>> getAdditionalEntries;
    public static GameObject[] allBodyPrefabs = new GameObject[0];

    //(host) Gathers the bodies that the mods add
    public static void Init()
    {
        List<GameObject> bodies = new List<GameObject>();
        getAdditionalEntries?.Invoke(bodies);
        allBodyPrefabs = bodies.ToArray();
    }
}
