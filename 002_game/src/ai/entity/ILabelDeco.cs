/*
 * Declares a label decorator with callbacks for enter, update, show, hide and exit. Its priority,
 * layer and offset queries return a bool that says whether the out value applies.
 */
using UnityEngine;

namespace game.ai.entity
{
	
	public interface ILabelDeco
    {
		
		void OnEnter(LabelBase label);
		void OnUpdate(LabelBase label);
		void OnExit(LabelBase label);
		void OnShow(LabelBase label);
		void OnHide(LabelBase label);

		bool ForceRender(LabelBase label);
		string AttackBone(LabelBase label);
		bool GetPriority( LabelBase label ,out int lv );
		bool GetLayer(  LabelBase label,out int lv );
		bool GetOffset( LabelBase label ,out Vector2 lv );
	}
	
}
