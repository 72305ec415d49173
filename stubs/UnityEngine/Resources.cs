//Stand-in for Unity's Resources holding the game's content: a stock body prefab per "Prefabs/CharacterBodies/<Name>Body", an empty prefab for any other path
using System.Collections.Generic;
using EntityStates;
using RoR2;

namespace UnityEngine;

public static class Resources
{
    private static readonly Dictionary<string, GameObject> myPrefabs = new Dictionary<string, GameObject>();

    public static T Load<T>(string path) where T : Object
    {
        string key = path.ToLowerInvariant();
        if (!myPrefabs.TryGetValue(key, out GameObject prefab))
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            prefab = key.StartsWith("prefabs/characterbodies/") && key.EndsWith("body") ? MakeBody(name) : MakePrefab(path);
            myPrefabs[key] = prefab;
        }
        return prefab as T;
    }

    private static GameObject MakePrefab(string name, Transform parent = null)
    {
        // The prefab joins the scene list but stays inactive, so FindObjectsOfType skips it; in
        // Unity a loaded prefab asset is not part of the scene at all.
        GameObject prefab = new GameObject(name) { activeSelf = false };
        prefab.transform.parent = parent;
        return prefab;
    }

    private static GameObject MakeBody(string name)
    {
        GameObject body = MakePrefab(name);
        CharacterBody characterBody = body.AddComponent<CharacterBody>();
        characterBody.crosshairPrefab = MakePrefab(name + "Crosshair");
        characterBody.preferredPodPrefab = MakePrefab(name + "Pod");
        body.AddComponent<CharacterMotor>();
        body.AddComponent<CharacterDirection>();
        body.AddComponent<InputBankTest>();
        body.AddComponent<TeamComponent>();
        body.AddComponent<HurtBox>().healthComponent = body.AddComponent<HealthComponent>();
        SkillLocator skillLocator = body.AddComponent<SkillLocator>();
        skillLocator.primary = body.AddComponent<GenericSkill>();
        skillLocator.secondary = body.AddComponent<GenericSkill>();
        skillLocator.utility = body.AddComponent<GenericSkill>();
        skillLocator.special = body.AddComponent<GenericSkill>();
        foreach (string machineName in new[] { "Body", "Weapon" })
        {
            EntityStateMachine machine = body.AddComponent<EntityStateMachine>();
            machine.customName = machineName;
            machine.mainStateType = new SerializableEntityStateType(typeof(Idle));
        }
        GameObject model = MakePrefab("mdl" + name, body.transform);
        model.AddComponent<ChildLocator>();
        MakePrefab("Head", model.transform);
        body.AddComponent<ModelLocator>().modelTransform = model.transform;
        return body;
    }
}
