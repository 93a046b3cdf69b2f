/*
 * Assigns targets to AI fighters each frame. Update drops fighters that died or are no longer
 * enemies, retargets those that are captured, hurt or stunned, and gathers those with no target or
 * in the void. Each live target under i_maxEnemiesAttackAPlayer then takes its nearest waiting
 * fighter, in rounds, until targets fill or fighters run out. Leftover fighters are pointed at the
 * nearest live target without being added to its list.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAController : MonoBehaviour 
{
	/// <summary>
	/// Fighters are removed from this list when dead or no longer enemies; list_targets is only
	/// read.
	/// </summary>
	public List<Enemy> list_currentEnemies = new List<Enemy>();
	public List<Target> list_targets = new List<Target>();

	/// <summary>
	/// Cap on fighters added to one target through AddEnemy.
	/// </summary>
	public int i_maxEnemiesAttackAPlayer = 1;

	void Update () 
	{
		if(list_currentEnemies.Count == 0)
		{
			return;
		}

		List<Enemy> newEnemies = new List<Enemy>();
		List<Enemy> removeEnemies = new List<Enemy>();
		List<Target> removeTargets = new List<Target>();

		//Validar los enemigos
		List<Target> currentTargets = new List<Target>(list_targets);
		foreach(Enemy enemy in list_currentEnemies)
		{
			if(enemy.GetPlayerController().IsEnemy())
			{
				if(enemy.GetPlayerController().GetPlayerDead())
				{
					enemy.ClearTarget();
					removeEnemies.Add(enemy);
				}
			}
			else
			{
				enemy.ClearTarget();
				removeEnemies.Add(enemy);
			}
		}
		// Removals wait until the foreach ends, since changing a List while enumerating it throws.
		while(removeEnemies.Count > 0)
		{
			list_currentEnemies.Remove(removeEnemies[0]);
			removeEnemies.RemoveAt(0);
		}

		// Hurt, captured or stunned fighters drop their registration and get the nearest live
		// stage target by SetTarget alone. Fighters with no target, or holding one while in the
		// void, wait for assignment.
		foreach(Enemy enemy in list_currentEnemies)
		{
			if(enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED
			   || enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_HIT
			   || enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_THROW
			   || enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.RECEIVE_DAMAGE
			   || enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.RECOVERY
			   || enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.STUN)
			{
				enemy.ClearTarget();
				enemy.SetTarget(CatchNearestTargetOfPoint(enemy.GetPlayerController().transform.position, StageController.Instance().GetCurrentTargetList()));
			}
			else if(enemy.GetTarget() != null)
			{
				if(enemy.InVoid)
				{
					newEnemies.Add(enemy);
				}
			}
			else
			{
				newEnemies.Add(enemy);
			}
		}
		
		// Dead targets drop their fighter lists, and full targets take no more fighters this
		// frame.
		foreach(Target target in currentTargets)
		{
			if(target.controller_target.GetPlayerDead())
			{
				target.ClearEnemiesList();
				removeTargets.Add(target);
			}
			else if(target.GetTargetOfNEnemies() >= i_maxEnemiesAttackAPlayer)
			{
				removeTargets.Add(target);
			}
		}
		while(removeTargets.Count > 0)
		{
			currentTargets.Remove(removeTargets[0]);
			removeTargets.RemoveAt(0);
		}
		
		//Validar el estado del controlador
		if(currentTargets.Count == 0
		   || newEnemies.Count == 0)
		{
			return;
		}

		removeEnemies.Clear();
		removeTargets.Clear();

		bool assignAll = false;
		// When assignAll is true the do-while runs one pass, so each target gets at most one
		// fighter from this group. Example: cap 2, two waiting fighters and one target give one
		// assignment, and the other fighter reaches the final loop.
		if(newEnemies.Count <= i_maxEnemiesAttackAPlayer)
		{
			assignAll = true;
		}

		do
		{
			// Each pass gives every open target its nearest waiting fighter, then removes targets
			// that died or reached the cap.
			foreach(Target target in currentTargets)
			{
				if(newEnemies.Count == 0)
				{
					break;
				}

				Enemy nearest = CatchNearestEnemyOfPoint(target.GetPlayerController().transform.position, newEnemies);
				if(nearest != null)
				{
					nearest.SetTarget(target);
					target.AddEnemy(nearest);
					newEnemies.Remove(nearest);
					
					if(target.controller_target.GetPlayerDead()
					   || target.GetTargetOfNEnemies() >= i_maxEnemiesAttackAPlayer)
					{
						removeTargets.Add(target);
					}
				}
			}
			
			while(removeTargets.Count > 0)
			{
				currentTargets.Remove(removeTargets[0]);
				removeTargets.RemoveAt(0);
			}
			removeTargets.Clear();
		}
		while(currentTargets.Count > 0 && newEnemies.Count > 0 && assignAll == false);
		
		currentTargets = new List<Target>(list_targets);
		// Leftover fighters get the nearest live target without AddEnemy.
		foreach(Enemy enemy in newEnemies)
		{
			enemy.SetTarget(CatchNearestTargetOfPoint(enemy.GetPlayerController().transform.position, StageController.Instance().GetCurrentTargetList()));
		}
	}
	
	/// <summary>
	/// A linear scan for the waiting fighter closest to point, measured from its own transform;
	/// ties keep the earlier one. Hurt, captured or stunned fighters are skipped and retargeted as
	/// a side effect. Returns null when none qualify.
	/// </summary>
	private Enemy CatchNearestEnemyOfPoint(Vector3 point, List<Enemy> Enemies)
	{
		Enemy nearestEnemy = null;
		float nearestDistance = 0;
		foreach(Enemy enemy in Enemies)
		{
			if(enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED
			   || enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_HIT
			   || enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_THROW
			   || enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.RECEIVE_DAMAGE
			   || enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.RECOVERY
			   || enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.STUN)
			{
				enemy.ClearTarget();
				enemy.SetTarget(CatchNearestTargetOfPoint(enemy.GetPlayerController().transform.position, StageController.Instance().GetCurrentTargetList()));
			}
			else
			{
				Vector3 offset = enemy.controller_this.transform.position - point;
				
				if(nearestEnemy == null)
				{
					nearestEnemy = enemy;
					nearestDistance = offset.magnitude;
				}
				else if(offset.magnitude < nearestDistance)
				{
					nearestEnemy = enemy;
					nearestDistance = offset.magnitude;
				}
			}
		}
		return nearestEnemy;
	}

	/// <summary>
	/// Finds the nearest live target to point by its controller transform. Dead targets are
	/// ignored, ties keep the earlier one, and null means none are alive.
	/// </summary>
	private Target CatchNearestTargetOfPoint(Vector3 point, List<Target> targets)
	{
		Target nearestPlayer = null;
		float nearestDistance = 0;
		foreach(Target player in targets)
		{
			if(player.controller_target.GetPlayerDead() == false)
			{
				Vector3 offset = player.GetPlayerController().transform.position - point;
				
				if(nearestPlayer == null)
				{
					nearestPlayer = player;
					nearestDistance = offset.magnitude;
				}
				else if(offset.magnitude < nearestDistance)
				{
					nearestPlayer = player;
					nearestDistance = offset.magnitude;
				}
			}
		}
		return nearestPlayer;
	}
}
