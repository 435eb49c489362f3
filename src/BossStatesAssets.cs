/*
 * Groups GameObject references for boss attack objects; [Serializable] lets Unity's inspector fill
 * them in when the class is a component field.
 */
using UnityEngine;

[System.Serializable]
public class BossStatesAssets
{
    public GameObject SmallFireball;
    public GameObject BigFireball;
    public GameObject FireTile;
    public GameObject FireBarrier;
    public GameObject FireArrow;
    public GameObject Meteor;
    public GameObject VolcanicRuneShell;
    public GameObject ImpactWave;

    public GameObject DeathRay;
}
