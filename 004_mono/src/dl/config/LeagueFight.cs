/*
 * Empty MonoBehaviour with no fields, methods or behaviour.
 */
using UnityEngine;

namespace dl.config
{
	public sealed class LeagueFight : MonoBehaviour
	{
	}
}
