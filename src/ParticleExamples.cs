/*
 * Serializable entry for one particle effect: its text, prefab and placement, edited in the
 * Inspector.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;

[System.Serializable]
public class ParticleExamples
{
	public string title;
	[TextArea()]
	public string description;
	public bool isWeaponEffect;
	public GameObject particleSystemGO;
	public Vector3 particlePosition;
	public Vector3 particleRotation;
}
