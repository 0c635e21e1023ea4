/*
 * Serializable test record whose text form is its name field.
 */
using System;
using UnityEngine;

namespace game.ui
{
	[Serializable]
	public class DataPaneTestData
	{

		[SerializeField]
		public string name = "test";


		public override string ToString() {
			return name;
		}

	}
}
