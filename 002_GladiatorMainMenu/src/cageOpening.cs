/*
 * After a 2 s delay, raises the cage 0.05 units every 0.05 s until it is more than 3 units above
 * its start, which takes about 61 steps. In battle-royal and death-match battles it stays closed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BattleGenerator;

/// <summary>
///  Addict to the cage prefub, opens cage after load if needed.
/// </summary>
public class cageOpening : MonoBehaviour 
{
	private Vector3 _startPos;
	const float _delay = 2f;
	const float _speed = 0.05f;


	void Start () 
	{
		if((StaticBattleGenerator.CurrentBattleParams.Type == BattleStartParamsType.BattleRoyal)||
			(StaticBattleGenerator.CurrentBattleParams.Type == BattleStartParamsType.DeathMatch))
		{
			return ;
		}

		_startPos = transform.position;

		InvokeRepeating("OpeningCage",_delay,_speed);
	}

	void OpeningCage()
	{
		transform.position += Vector3.up*_speed;

		if(transform.position.y - _startPos.y > 3)
		{
			CancelInvoke("OpeningCage");
		}
	}
}
