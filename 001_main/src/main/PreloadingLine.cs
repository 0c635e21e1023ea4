/*
 * Component holding duration, width, text and image settings; Show starts a coroutine on it that
 * yields for one frame and then ends.
 */
using System.Collections;
using pure.ui;

using UnityEngine;
using UnityEngine.Assertions;

namespace main
{
	public class PreloadingLine : MonoBehaviour
	{
		public float duration = 3f;
		public PText_Dll text;
		public PImage_Dll image;
		public float width = 500f;


		public void Show(GameStarter root)
		{
			StartCoroutine(process(root));
		}

		private IEnumerator process(GameStarter root)
		{
			yield return null;
		}
	}
}
