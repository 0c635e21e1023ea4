/*
 * Holds an avatar part's mesh and materials and selects which material to render with. Material
 * choice checks the variants against a list of conditions, each a hashed name with a value. If no
 * variant applies, it falls back to a level-of-detail pick between material and uiMaterial. Sort
 * places the part whose mesh is named "Body" first.
 */
using System.Collections.Generic;
using game.utils.combine;
using pure.refactor.attributes;
using pure.utils.debug;
using pure.utils.mathTools;
using pure.utils.material;
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace game.mono.avatar{
public abstract class AvatarInfo_Dll:MonoBehaviour{
	/// <summary>
	/// Condition keys are hashes of these names. Only KEY_LOD is read in this class.
	/// </summary>
	public readonly static int KEY_LOD   =GUID.GetHashCode("Lod");
	public readonly static int KEY_BASE  =GUID.GetHashCode("Base");
	public readonly static int KEY_THEME =GUID.GetHashCode("Theme");

	public Mesh           mesh;
	public Material       material;
	public Material       uiMaterial;
	public AvatarMaterialVarient[] varients=new AvatarMaterialVarient[0];
	public AvatarEffect[]          effects;



	/// <summary>
	/// Swaps the first part whose avatar mesh is named "Body" into index 0. Parts without an avatar
	/// are skipped, and the list is left as is when none match.
	/// </summary>
	internal static void Sort(IList<AvatarPart> avatars){
		for(int i=0;i<avatars.Count;++i){
			var it=avatars[i];
			var av=it.avatar;
			if(!av) continue;
			if(av.smrName=="Body"){
				var t=avatars[0];
				avatars[0]=it;
				avatars[i]=t;
				return;
			}
		}
	}

	public string smrName =>mesh?mesh.name:string.Empty;

	/// <summary>
	/// A lod above 0 picks uiMaterial, falling back to material when that is unset. The result is
	/// null if the chosen material has no main texture.
	/// </summary>
	public Material GetMaterial(int lod){
		var ma=lod>0?uiMaterial:material;
		if(!ma) ma=material;
		if(ma&&!ma.GetTexture(ShaderProperty.MainTex)){
			return null;
		}
		return ma;
	}

	static int get_lod(IEnumerable<AvatarCondition> conditions){
		foreach(var it in conditions){
			if(it.name==KEY_LOD) return it.value;
		}

		return 0;
	}

	/// <summary>
	/// The first matching variant with a textured material wins. For example, with no variants and
	/// conditions {KEY_LOD=1}, get_lod returns 1 and uiMaterial is used.
	/// </summary>
	public Material GetMaterial(IList<AvatarCondition> conditions){
		foreach(var ma in varients){
				if(ma.Match(conditions)){
				var m1=ma.Read();
				if(m1&&m1.GetTexture(ShaderProperty.MainTex)){
					return m1;
				}
			}
		}

		// When variants exist but none matched with a textured material, the first variant's
		// material is returned with no match or texture check.
		if(varients.Length!=0){
			return varients[0].Read();
		}
		var lod=get_lod(conditions);
		return GetMaterial(lod);
	}
}
}
