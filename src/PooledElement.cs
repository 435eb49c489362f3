/*
 * Settings and runtime lists for one pool entry; as a struct it is copied on read, so
 * ObjectPoolerSimple writes it back after Start.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public struct PooledElement
{
    public GameObject pooledObject;
    public int pooledAmount;
    public bool isPoolGrow;
    public int maxGrowAmount;  
    public bool isAnimatedSprite;
    public bool isUIObject;
    public bool isSkillElement;
    public List<GameObject> pooledObjectsList;
    [HideInInspector]
    public Sprite firstFrame; 
    [HideInInspector]
    public List<SpriteRenderer> pooledObjectsSpriteRendererList;
};
