/*
 * Plain record pairing a bone name and file with a prefab.
 */
using UnityEngine;

namespace game.mono.avatar{
public class BoneData{
	public string     name;
	public string     file;
	public GameObject prefab;
}
}
