/*
 * Serializable entry pairing an avatar's name and file with its prefab and avatar info.
 */
using System;
using UnityEngine;

namespace game.mono.avatar{
[Serializable]
public class AvatarData{
	public string          name;
	public string          file;
	public GameObject      prefab;
	public AvatarInfo_Dll avatar;
}
}
