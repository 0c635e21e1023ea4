/*
 * A material asset path plus the conditions under which an avatar should use it.
 */
using System;
using System.Collections.Generic;
using pure.assetdb;
using pure.refactor.attributes;
using UnityEngine;

namespace game.mono.avatar{
[Serializable]
public class AvatarMaterialVarient{
	[AssetPtr(typeof(Material))]
	public AssetPtr            mat;
	public AvatarCondition[]  conditions=new AvatarCondition[0];

	
	bool tryget(int name, out AvatarCondition c){
		for(int i=0;i<conditions.Length;++i){
			var cd = conditions[i];
			if(cd.name!=name) continue;
			c=cd;
			return true;
		}
		c=default(AvatarCondition);
		return false;
	}

	/// <summary>
	/// True as soon as any non-zero condition in cons is absent from this variant or has the same
	/// value here. Example: variant {Theme=2} and cons {Theme=3, Lod=1}: Theme differs, but Lod is
	/// absent, so it matches. All-zero or empty cons gives false.
	/// </summary>
	public bool Match(IList<AvatarCondition> cons){
		foreach(var con in cons){
			if(con.value==0) continue;
			if(!tryget(con.name,out var c)
			   ||c.value==con.value){
				return true;
			}
		}
		return false;
	}

	public Material Read(){
		return  AssetUtils.Read<Material>((string)mat);
	}
}
}
