/*
 * Shared base types for bullet behaviour-tree nodes. BulletCondition and BulletAction both bind a
 * node to the fire-effect and bullet input/output types, and BulletAction adds static helpers that
 * the movement nodes call to turn a bullet toward its travel direction.
 */
using System;
using game.ai.entity;
using game.ai.firefx.interfaces;
using game.ai.firefx.input;
using pure.behavior;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.firefx.bullet
{
	public abstract class BulletCondition:BehaviorActionOverride<FireFxInput,FireFxOutput,BulletInput,BulletOutput>
	{
	}
	
	public abstract class BulletAction:BehaviorActionOverride<FireFxInput,FireFxOutput,BulletInput,BulletOutput>
	{
		protected static void UpdateRotate(Vector3 dir, IBullet bullet)
		{
			UpdateRotate(dir,bullet,Vector3.zero);
		}

		protected static void UpdateRotate(Vector3 dir,IBullet bullet,Vector3 euler)
		{
			switch (bullet.orientMode)
			{
				case OrientMode.Orient2D:
				{
					bullet.orientation=VectorMath.CalcOrientation(dir)+euler.y;
					break;
				}
				case OrientMode.Orient3D:
				{
					// A zero direction is skipped and the previous rotation is kept, because a
					// look rotation needs a non-zero vector.
					if (dir!=Vector3.zero)
					{
						var rotate = Quaternion.identity;
						
						rotate.SetLookRotation(dir);
						if (euler!=Vector3.zero)
						{
							rotate *= Quaternion.Euler(euler);
						}
						
						bullet.rotate=rotate;
					}
					break;
				}
				case OrientMode.None:
				{
					break;
				}
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Turns vec about the world Y axis by degree; for example, 90 turns (0,0,1) into (1,0,0).
		/// </summary>
		protected static void Rotate(ref Vector3 vec,float degree)
		{
			vec = Quaternion.Euler(new Vector3(0, degree, 0)) * vec;
		}
		
		protected BulletAction()
		{
		}
	}
}
