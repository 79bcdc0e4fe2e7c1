/*
 * Declares the state an actor controller keeps for one model: the model and prefab it comes from,
 * whether it has been instantiated, its transform and born pose, a rotate info, its helper and
 * spline walker, its attached effects and a speed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Model data of one actor, read and written by its controller.
    /// </summary>
    public interface IActor
    {
        int ModelId { get; set; }

        string PrefabResourcePath { get; set; }

        PrefabPool PrefabPool { get; set; }

        bool IsInstantiated { get; set; }

        Transform Transform { get; set; }

        Vector3 BornPosition { get; set; }

        Quaternion BornRotation { get; set; }

        Vector3 BornScale { get; set; }

        RotateInfo TransformRotateInfo { get; set; }

        ModelHelper ModelHelper { get; set; }

        Curvy.SplineWalker SplineWalker { get; set; }

        List<GameObject> Effects { get; set; }

        Dictionary<int, EffectSegment> EffectsWithId { get; set; }

        float Speed { get; set; }
    }
}
