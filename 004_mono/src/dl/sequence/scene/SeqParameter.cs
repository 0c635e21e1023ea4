/*
 * Serializable record of one animator parameter: its name, hash, float value and type.
 */
using System;
using UnityEngine;

namespace dl.sequence.scene
{
    [Serializable]public struct SeqParameter
    {
        public string name;
        public int hash;
        public float value;
        public AnimatorControllerParameterType type;
    }
}
