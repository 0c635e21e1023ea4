using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace dl.config
{
	/// <summary>
	/// Marker component with no members.
	/// </summary>
	[SuppressMessage("ReSharper", "UnusedMember.Local")]
	public sealed class PKSingle : MonoBehaviour
	{
	}
}
