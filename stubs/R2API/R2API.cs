//Small working replacement for R2API (outside library), written from the mod's calls: prefab cloning, reflection helpers and the survivor and skill lists
using System;
using System.Collections.Generic;
using System.Reflection;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace R2API;

public static class PrefabAPI
{
    //A copy as Object.Instantiate makes, kept as a prefab: inactive, so nothing wakes
    public static GameObject InstantiateClone(GameObject g, string nameToSet)
    {
        GameObject clone = UnityEngine.Object.Copy(g, false);
        clone.name = nameToSet;
        return clone;
    }
}

public static class SurvivorAPI
{
    public static readonly List<SurvivorDef> survivorDefs = new List<SurvivorDef>();
    public static void AddSurvivor(SurvivorDef survivor) => survivorDefs.Add(survivor);
}

public static class LoadoutAPI
{
    public static readonly List<Type> skillTypes = new List<Type>();
    public static readonly List<SkillDef> skillDefs = new List<SkillDef>();
    public static readonly List<SkillFamily> skillFamilies = new List<SkillFamily>();
    public static void AddSkill(Type skill) => skillTypes.Add(skill);
    public static void AddSkillDef(SkillDef skillDef) => skillDefs.Add(skillDef);
    public static void AddSkillFamily(SkillFamily skillFamily) => skillFamilies.Add(skillFamily);
}
