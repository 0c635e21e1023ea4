/*
 * Runs at most one fade coroutine per component: Fade stops any running one before starting the
 * subclass's DoFade. Disabling the component stops all coroutines, so a stopped fade never reaches
 * the rest of its DoFade.
 */
namespace game.ui
{
	using System;
    using System.Collections;
    using UnityEngine;

    public abstract class GridFadeBase : MonoBehaviour
	{
		private Coroutine _process;

		protected abstract IEnumerator DoFade(IDataPane pane, CellFade_Dll.CellInOut inout, Action call);

		public void Fade(IDataPane pane, CellFade_Dll.CellInOut inout, Action callBack)
		{
			if (_process != null) StopCoroutine(_process);
			_process = StartCoroutine(DoFade(pane, inout, callBack));
		}

		protected void OnDisable()
		{
			StopAllCoroutines();
		}
	}
}
