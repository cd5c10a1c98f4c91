/*
 * Unity component exposing a DustPressed handler with an empty body.
 */
using UnityEngine;

public class DustButtonController : MonoBehaviour
{
	public void DustPressed ()
	{
	}
}
