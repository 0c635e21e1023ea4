/*
 * Serializable curve settings that pair an AnimationCurve with a min and max. Floats default to 0
 * to 1 and colors to black to white. CurveData_Dll groups a duration with color, per-axis and
 * alpha curves.
 */
using UnityEngine;

namespace game.mono.data
{
	public abstract class CurveUnit<T>
	{
		public T min;
		public T max;
		public AnimationCurve curve;
	}

	[System.Serializable]
	public class CurveFloat : CurveUnit<float>
	{
		public CurveFloat()
		{
			min = 0;
			max = 1;
		}
	}

	[System.Serializable]
	public class CurveColor : CurveUnit<Color>
	{
		public CurveColor()
		{
			min = Color.black;
			max = Color.white;
		}
	}


	public abstract class CurveData_Dll : MonoBehaviour
	{
		public float time = 0.5f;
		public CurveColor color = new CurveColor();
		public CurveFloat axisX = new CurveFloat();
		public CurveFloat axisY = new CurveFloat();
		public CurveFloat axisZ = new CurveFloat();
		public CurveFloat alpha = new CurveFloat();
	}
}
