/*
 * On the first animation event while this skill is current, places a skull at each corner of a
 * random quadrilateral. Between neighbouring corners it places a stretched, rotated edge object,
 * closing the loop from the fourth corner back to the first.
 */
using UnityEngine;

public class bsPolygonOfSkulls : BossSkill
{
    private bool functionIsCalled;

	public bsPolygonOfSkulls()
	{
		functionIsCalled = false;
	}

	public override void StartSkill()
	{
		base.StartSkill();
		boss.anim.SetInteger("Skill Number", 0);
		boss.anim.SetTrigger("Skill");
	}

	public override void AnimationAction()
	{
		if (!functionIsCalled && boss.curBossState.curBossSkill == this)
		{
			// There is one corner per quadrant, listed counterclockwise from the upper right, so
			// joining them in array order links each quadrant to the next.
			Vector3[] verts = new Vector3[]
			{
				new Vector3(Random.Range(0f, 5.5f), Random.Range(0f, 5f)),
				new Vector3(Random.Range(-5.5f, 0f), Random.Range(0f, 5f)),
				new Vector3(Random.Range(-5.5f, 0f), Random.Range(-5f, 0f)),
				new Vector3(Random.Range(0f, 5.5f), Random.Range(-5f, 0f))
			};
			for (int i = 0; i < 4; i++)
			{
				GameObject pooledObject = poolManager.GetPooledObject(29);
				pooledObject.transform.position = verts[i];
				pooledObject.SetActive(true);
				GameObject pooledObject2 = poolManager.GetPooledObject(30);
                if (i < 3)
                {
                    // Each edge object sits at the midpoint, with x scale equal to length / 3 and
                    // rotation matching the edge angle. Corners (3, 4) and (-3, 4) give a delta of
                    // (6, 0), so midpoint (0, 4), scale 2 and angle 0.
                    Vector3 deltaPos = (verts[i] - verts[i + 1]);
					pooledObject2.transform.position = (verts[i] + verts[i + 1]) / 2f;
					pooledObject2.transform.localScale = new Vector3(deltaPos.magnitude / 3f, 1f, 1f);
					deltaPos.Normalize();
					pooledObject2.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(deltaPos.y, deltaPos.x) * Mathf.Rad2Deg);
				}
				else
				{
					// i = 3 closes the shape back to corner 0.
					Vector3 deltaPos2 = (verts[i] - verts[0]);
					pooledObject2.transform.position = (verts[i] + verts[0]) / 2f;
					pooledObject2.transform.localScale = new Vector3((verts[i] - verts[0]).magnitude / 3f, 1f, 1f);
					deltaPos2.Normalize();
					pooledObject2.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(deltaPos2.y, deltaPos2.x) * Mathf.Rad2Deg);
				}
				pooledObject2.SetActive(true);
			}
			functionIsCalled = true;
		}
	}

	public override void EndSkill()
	{
		base.EndSkill();
	}
}
