/*
 * Shared lookup for effect prefabs in the Resources folder Effects, backed by a list cache.
 * LoadCacheEffect adds a prefab only once. GetEffectByName searches the cache by name and, on a
 * miss, loads from Resources without caching the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class Effects : MonoBehaviour {
    public static Effects Instance;
    List<GameObject> _Effects = new List<GameObject>();

    private void Awake() {
        Instance = this;
    }

    public void LoadCacheEffect(string _name) {
        var effect = GetObjInResource(_name);
        if (effect && !_Effects.Contains(effect)) {
            _Effects.Add(effect);
        }
    }

    public GameObject GetEffectByName(string _name) {
        foreach (var effect in _Effects) {
            if (effect.name == _name)
                return effect;
        }
        return GetObjInResource(_name);
    }

    GameObject GetObjInResource(string _name) {
        return Resources.Load<GameObject>("Effects/" + _name);
    }
} 
