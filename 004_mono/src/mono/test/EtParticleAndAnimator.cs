/*
 * Component that holds a private map from each Animator to an integer.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

namespace mono.test
{
    public class EtParticleAndAnimator : MonoBehaviour
    {
        Dictionary<Animator,int>            _defaultClips;
    }
}
