// Stand-in for 2dxFX's ColorRGB sprite effect: a component that holds its three colour fields; nothing is drawn.
using UnityEngine;

public class _2dxFX_ColorRGB : MonoBehaviour {
	public float _ColorR = 1f;
	public float _ColorG = 1f;
	public float _ColorB = 1f;
}
