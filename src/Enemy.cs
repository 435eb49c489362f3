/*
 * Base class for enemies: Awake fills health from maxHealthPoints, and DamageDeal subtracts damage
 * and sets isDead once health reaches zero or below.
 */
using UnityEngine;

public abstract class Enemy : MonoBehaviour
{
	public int maxHealthPoints;
	
	public bool isDead;
	
	protected int healthPoints;

	void Awake ()
	{
		healthPoints = maxHealthPoints;
	}
	
	public virtual void DamageDeal ( int damage )
	{
		healthPoints -= damage;
		
		if (healthPoints <= 0)
		{
			isDead = true;
		}
	}
}
