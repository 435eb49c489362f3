/*
 * Grows one or more winding walls of peaks from pool 34, each wall run by its own coroutine
 * started on the first animation event. A wall advances one unit per peak, turning by a per-pack
 * angle, and stops once a peak lands outside the arena. When every wall has stopped, the skill
 * ends. Per-wall state lives in parallel arrays indexed by wall number, and CreateNextPeak updates
 * them in place through ref parameters.
 */
using System.Collections;
using UnityEngine;

public class bsPeaksWall : BossSkill
{
	private bool functionIsCalled;

	private bool[] peaksWallIsCreated;

	private bool[] packIsCreated;

	private int[] packSize;

	private float[] packDeviation;

	private float[] peakDeviation;

	private Vector3[] lastPeakPos;

	private float[] lastPeakDirection;

	private int wallsCount;

	private float peaksSpawnDelay;

	public bsPeaksWall(int countOfWalls, Vector3[] startPoses)
	{
		functionIsCalled = false;
		peaksWallIsCreated = new bool[countOfWalls];
		packIsCreated = new bool[countOfWalls];
		packSize = new int[countOfWalls];
		packDeviation = new float[countOfWalls];
		peakDeviation = new float[countOfWalls];
		lastPeakPos = new Vector3[countOfWalls];
		lastPeakDirection = new float[countOfWalls];
		wallsCount = countOfWalls;
		peaksSpawnDelay = skillSettings["Peaks Wall"]["Peaks Spawn Delay"].CurrentValue;
		// Without start positions, every wall begins one unit from the boss toward the player and
		// the walls fan out at equal angles. Four walls, for example, point 0, 90, 180 and 270
		// degrees from the player direction.
		if (startPoses == null)
		{
			float angleStep = 360f / countOfWalls;
			Vector3 toPlayer = (boss.gameManager.player.transform.position - boss.transform.position).normalized;
			// Directions rotate Vector3.up, which sits at 90 degrees, so subtracting 90 makes the
			// first wall's angle point straight at the player.
			float startAngle = Mathf.Atan2(toPlayer.y, toPlayer.x) * Mathf.Rad2Deg - 90f;
			for (int i = 0; i < countOfWalls; i++)
			{
				float angle = startAngle + angleStep * i;
				lastPeakDirection[i] = angle;
				lastPeakPos[i] = boss.transform.position + toPlayer;
				packSize[i] = 3;
			}
			return;
		}
		for (int j = 0; j < countOfWalls; j++)
		{
			Vector3 toPlayerFromStart = (boss.gameManager.player.transform.position - startPoses[j]).normalized;
			float playerAngle = Mathf.Atan2(toPlayerFromStart.y, toPlayerFromStart.x) * Mathf.Rad2Deg;
			lastPeakDirection[j] = playerAngle - 90f;
			// Each given start position gets a wall that begins 0.3 units toward the player and
			// initially heads straight at them.
			lastPeakPos[j] = startPoses[j] + toPlayerFromStart * 0.3f;
			packSize[j] = 3;
		}
	}

	public override void StartSkill()
	{
		base.StartSkill();
		boss.anim.SetInteger("Skill Number", 0);
		boss.anim.SetTrigger("Skill");
	}

	public override void AnimationAction()
	{
		if (!functionIsCalled)
		{
			for (int i = 0; i < wallsCount; i++)
			{
				boss.StartCoroutine(CreatingPeaksWall(i));
			}
			functionIsCalled = true;
		}
	}

	private IEnumerator CreatingPeaksWall(int wallIdx)
	{
		int i = 0;
		while (true)
		{
			Vector3 peakPos;
			// The first pack keeps size 3 and the array default of 0 deviation, so the first three
			// peaks go straight. Later packs have 3 to 6 peaks and spread a total turn of -180 to
			// 179 degrees evenly; for example, 120 degrees over 4 peaks turns 30 degrees per peak.
			if (i > packSize[wallIdx] - 1)
			{
				packSize[wallIdx] = Random.Range(3, 7);
				packDeviation[wallIdx] = Random.Range(-180, 180);
				peakDeviation[wallIdx] = packDeviation[wallIdx] / packSize[wallIdx];
				i = 0;
			}
			CreateNextPeak(ref lastPeakPos[wallIdx], ref lastPeakDirection[wallIdx], peakDeviation[wallIdx], 1f);
			sortLayersManager.SortPooledObjectsWithinOneLayer(34, true, 0, false, false);
			peakPos = lastPeakPos[wallIdx];
			// The out-of-bounds peak is still spawned before the loop breaks.
			if (peakPos.x < -6.2f || peakPos.x > 6.2f || peakPos.y > 5f || peakPos.y < -6f)
			{
				break;
			}
			yield return new WaitForSeconds(peaksSpawnDelay);
			i++;
		}
		peaksWallIsCreated[wallIdx] = true;
		EndCreatingWall();
	}

	private void CreateNextPeak(ref Vector3 pos, ref float direction, float deviation, float distance)
	{
		direction += deviation;
		pos += (Quaternion.Euler(0f, 0f, direction) * Vector3.up).normalized * distance;
		GameObject pooledObject = poolManager.GetPooledObject(34);
		pooledObject.transform.position = pos;
		pooledObject.SetActive(true);
	}

	/// <summary>
	/// Each finished wall calls this, and only the last wall to finish reaches EndSkill.
	/// </summary>
	private void EndCreatingWall()
	{
		for (int i = 0; i < wallsCount; i++)
		{
			if (!peaksWallIsCreated[i])
			{
				return;
			}
		}
		EndSkill();
	}

	public override void EndSkill()
	{
		base.EndSkill();
	}
}
