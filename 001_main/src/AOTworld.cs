using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Component whose Start and Update have empty bodies.
/// </summary>
public class AOTworld : MonoBehaviour
{
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}
}
