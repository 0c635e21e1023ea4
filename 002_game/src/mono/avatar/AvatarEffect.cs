/*
 * Serializable pair of a bone name and the effect prefab attached there.
 */
using System;
using UnityEngine;

namespace game.mono.avatar{
[Serializable]
public class AvatarEffect{
	public string     bone;
	public GameObject prefab;
}
}
