/*
 * Component with a static helper returning a plus b: 2 and 3 give 5.
 */
using UnityEngine;

namespace dl.mono.tools
{
	public class CSXCommon : MonoBehaviour
	{
		public static int testAdd(int a, int b)
		{
			return a+b;
		}
	}
}
