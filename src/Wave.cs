/*
 * Runs a combat wave. Once in range, it waits for the main camera to pass a lock object, confines
 * the camera between two limits, and runs three coroutines together. One spawns enemies into the
 * stage's shared enemy list up to a difficulty cap, one assigns those enemies to targets, and one
 * fires timed and periodic listeners. The spawner clears b_authorizeDistributeEnemies while
 * placing a batch, and the distributor waits for it. When the enemy list is empty and the wave
 * isn't blocked, the coroutines stop, end listeners run and the camera is released.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Wave : EnvironmentEventTrigger
{
	/// <summary>
	/// A spawn point is picked at random for each new enemy; with none, the enemy stays where it
	/// was instantiated.
	/// </summary>
	public List<GameObject> list_spawPoint = new List<GameObject>();
	public float f_timeToCallTimedListeners;
	public float f_timeIntervalToCallStepListeners;
	public GameObject go_objectReferenceToLockWave;
	public float f_waveLimitLeft;
	public float f_waveLimitRight;
	
	/// <summary>
	/// Spawn lists per difficulty. The spawner works on the chosen list itself, so an untimed wave
	/// empties it as it spawns.
	/// </summary>
	public List<Enemy> list_spawEnemiesEasy = new List<Enemy>();
	public List<Enemy> list_spawEnemiesNormal = new List<Enemy>();
	public List<Enemy> list_spawEnemiesHard = new List<Enemy>();
	
	/// <summary>
	/// Enemies already placed in the scene. They join the stage's enemy list when spawning starts,
	/// and this list is drained.
	/// </summary>
	public List<Enemy> list_sceneEnemies = new List<Enemy>();
	
	public bool b_randomCreation = false;
	public bool b_isATimedWave = false;
	public float f_waveTime = 0.0f;
	
	/// <summary>
	/// Time left for a timed wave's spawning, counted down only on unpaused frames.
	/// </summary>
	private float f_currentWaveTime = 0.0f;
	
	public int i_maxEnemiesInSceneEasy = 3;
	public int i_maxEnemiesInSceneNormal = 4;
	public int i_maxEnemiesInSceneHard = 5;
	
	public int i_maxEnemiesAttackAPlayerEasy = 2;
	public int i_maxEnemiesAttackAPlayerNormal = 3;
	public int i_maxEnemiesAttackAPlayerHard = 4;
	
	public float f_minTimeToStartWave = 0.0f;
	
	/// <summary>
	/// Shared by every wave and incremented once for each wave that starts.
	/// </summary>
	public static int i_numberWawes = 0;
	
	/// <summary>
	/// Cleared while the spawner fills the scene and set after each batch, so targets are not
	/// handed out while a batch is half spawned.
	/// </summary>
	private bool b_authorizeDistributeEnemies = false;
	
	public List<GameObjectListener> list_startListeners = new List<GameObjectListener>();
	public List<GameObjectListener> list_endListeners = new List<GameObjectListener>();
	public List<GameObjectListener> list_timedListeners = new List<GameObjectListener>();
	public List<GameObjectListener> list_stepListeners = new List<GameObjectListener>();
	
	private bool b_timedListenersCalled = false;
	
	/// <summary>
	/// While set, the wave stays alive even with no enemies left.
	/// </summary>
	private bool b_blockWave = false;
	
	/// <summary>
	/// Set by StartWave, which ignores later calls; CheckCameraPosition also stops once it is set.
	/// </summary>
	private bool b_waveStarted = false;
	

	protected override void InRange()
	{
		// InRange comes from the base trigger; the wave itself starts only when the camera passes
		// the lock object.
		base.StartCoroutine(CheckCameraPosition());
	}
	
	
	public void StartWave()
	{
		if(StageController.Instance() == null) return;
		if(b_waveStarted) return;

		
		GameObject camera = StageController.Instance().camControl_camera.cam_mainCamera.gameObject;
		float Waveleft = go_objectReferenceToLockWave.transform.position.x + f_waveLimitLeft;
		// The right limit is moved left by the distance from the camera to its upper-right
		// reference, turning a limit for the right edge into one for the camera position. Example:
		// lock x 100, f_waveLimitRight 20 and a reference 8 ahead of the camera give 112. The left
		// limit is not adjusted.
		float WaveRight = go_objectReferenceToLockWave.transform.position.x + f_waveLimitRight - (StageController.Instance().go_upperRightCameraReference.transform.position.x - camera.transform.position.x);
		
		StageController.Instance().camControl_camera.SetInWave(Waveleft, WaveRight);
				
		base.StartCoroutine(SpawEnemies());
		base.StartCoroutine(DistributeTargets());
		base.StartCoroutine(Listeners());
	
		foreach(GameObjectListener item in list_startListeners)
		{
			item.CallMessage();
		}
		
		b_waveStarted = true;
		
		i_numberWawes++;
	}
	
	
	private IEnumerator CheckCameraPosition()
	{
		if(StageController.Instance() == null) yield break;
		GameObject camera = StageController.Instance().camControl_camera.cam_mainCamera.gameObject;
		
		// Checked every frame; the wave starts once the camera's x is strictly past the lock
		// object's x.
		while(camera.transform.position.x <= go_objectReferenceToLockWave.transform.position.x)
		{
			// StartWave is public, so another caller may already have started the wave.
			if(b_waveStarted)
			{
				yield break;
			}
			
			if(StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			
			yield return null;	
		}
		
		StartWave();		
		
		yield break;
	}
	
	public float GetGlobalLeftimit()
	{		
		return go_objectReferenceToLockWave.transform.position.x + f_waveLimitLeft;
	}
	
	/// <summary>
	/// This gives the raw right limit, without the camera-reference offset that StartWave
	/// subtracts.
	/// </summary>
	public float GetGlobalRightLimit()
	{		
		return go_objectReferenceToLockWave.transform.position.x + f_waveLimitRight;
	}
	
	private IEnumerator DistributeTargets()
	{
		// The first distribution waits at least f_minTimeToStartWave seconds, then waits for the
		// spawner's first batch.
		yield return new WaitForSeconds(f_minTimeToStartWave);
		
		while(!b_authorizeDistributeEnemies)
		{
			yield return null;
		}
		
		// The loop, and the wave, ends only when the stage enemy list is empty and no block is
		// set. While blocked with no enemies, it idles each frame.
		while(StageController.Instance().GetCurrentEnemyList().Count > 0 || b_blockWave)
		{			
			if(StageController.Instance().GetCurrentEnemyList().Count > 0)
			{
				
				// Snapshot of the stage targets, taken before waiting on the spawner again.
				List<Target> allTargets = new List<Target>(StageController.Instance().GetCurrentTargetList());
				
				while(!b_authorizeDistributeEnemies)
				{
					yield return null;
				}
				
				List<Enemy> validEnemies = new List<Enemy>();
				List<Target> validTargets = new List<Target>(allTargets);
				
				// Removes null, dead and non-enemy entries from the shared stage list itself,
				// clearing their targets.
				StageController.Instance().GetCurrentEnemyList().RemoveAll(delegate(Enemy enemy)
				{
					return RemoveInvalidEnemies(enemy);
				});
				
				// Drops null targets, dead targets and targets already chased by the difficulty
				// cap of enemies.
				validTargets.RemoveAll(delegate(Target target)
				{
					return RemoveInvalidTargets(target);
				});
				
				foreach(Enemy enemy in StageController.Instance().GetCurrentEnemyList())
				{
					// Enemies that are captured, being thrown, recovering or stunned go straight
					// to the nearest live target, ignoring caps. They take no part in the
					// balancing below.
					if(enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED ||
					   enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_HIT ||
					   enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_THROW ||
					   enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.RECOVERY ||
					   enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.STUN)
					{
						enemy.ClearTarget();
						enemy.SetTarget(CatchNearestTargetOfPoint(enemy.GetPlayerController().transform.position, StageController.Instance().GetCurrentTargetList()));
					}
					else if(enemy.GetTarget() != null)
					{
						if(enemy.InVoid)
						{
							validEnemies.Add(enemy);
						}
					}
					else
					{
						validEnemies.Add(enemy);
					}
				}
														
				if(validTargets.Count > 0 && validEnemies.Count > 0)
				{
					
					bool blockTestAllItems = false;
					// Any difficulty other than the three listed leaves a cap of one.
					int maxEnemies = 1;
					switch(GlobalInfo.Instance().GetGameDifficulty())
					{
						case GlobalInfo.GameDifficulty.Izzy:
							maxEnemies = i_maxEnemiesAttackAPlayerEasy;
						break;
						
						case GlobalInfo.GameDifficulty.Normal:
							maxEnemies = i_maxEnemiesAttackAPlayerNormal;
						break;
						
						case GlobalInfo.GameDifficulty.Elite:
							maxEnemies = i_maxEnemiesAttackAPlayerHard;
						break;					
					}
					
					// With no more free enemies than the cap, one round is run, and each target
					// takes at most one enemy. Example: cap 3, two targets and two free enemies.
					// The first target takes its nearest enemy and the second target takes the
					// other.
					if(validEnemies.Count <= maxEnemies)
					{
						blockTestAllItems = true;
					}
					
					// Each round gives every remaining target its nearest free enemy, then drops
					// targets that have died or reached the cap. Rounds repeat while both lists
					// are non-empty, unless the single-round case above applies.
					do
					{
						foreach(Target target in validTargets)
						{
							if(validEnemies.Count == 0)
							{
								break;
							}
							
							Enemy bestEnemy = CatchNearestEnemyOfPoint(target.GetPlayerController().transform.position, validEnemies);
							if(bestEnemy != null)
							{
								bestEnemy.SetTarget(target);
								target.AddEnemy(bestEnemy);
								validEnemies.Remove(bestEnemy);
							}
						}
						
						validTargets.RemoveAll(delegate(Target target)
						{
							return RemoveInvalidTargets(target);
						});
						
					}while((validTargets.Count > 0 && validEnemies.Count > 0) && !blockTestAllItems);
				}
				
				validTargets = new List<Target>(allTargets);
				
				// Enemies still unassigned, for example when every target is full, go to the
				// nearest live target regardless of the cap.
				foreach(Enemy enemy in validEnemies)
				{
					enemy.ClearTarget();
					enemy.SetTarget(CatchNearestTargetOfPoint(enemy.GetPlayerController().transform.position, StageController.Instance().GetCurrentTargetList()));
				}
				
				// Together with the yield below, a distribution pass runs at most every second
				// frame.
				yield return null;
			}
			
			yield return null;
		}
		
		WaveEnd();
		
		yield break;
	}
	
	/// <summary>
	/// Returning true makes RemoveAll drop the enemy from the list it is run on.
	/// </summary>
	private bool RemoveInvalidEnemies(Enemy enemy)
	{   
	   if(enemy == null)
	   {
	      return true;
	   }  

	   if(enemy.GetPlayerController().IsEnemy())
	   {
		   // Only dead enemy controllers are dropped; live ones are kept.
		   if(enemy.GetPlayerController().GetPlayerDead())
		  {
			 enemy.ClearTarget();
			 return true;
		  }  
		  
	   }
	   else
	   {
	      enemy.ClearTarget();
	      return true;
	   }
	   
	   return false;
	}
	
	private bool RemoveInvalidTargets(Target target)
	{   
	   if(target == null)
	   {
	      return true;
	   }  	   
	   
	   int maxEnemies = 1;
		switch(GlobalInfo.Instance().GetGameDifficulty())
		{
			case GlobalInfo.GameDifficulty.Izzy:
				maxEnemies = i_maxEnemiesAttackAPlayerEasy;
			break;
			
			case GlobalInfo.GameDifficulty.Normal:
				maxEnemies = i_maxEnemiesAttackAPlayerNormal;
			break;
			
			case GlobalInfo.GameDifficulty.Elite:
				maxEnemies = i_maxEnemiesAttackAPlayerHard;
			break;					
		}
		
	   // A dead target clears its enemy list before it is removed.
	   if(target.controller_target.GetPlayerDead())
	   {
		   target.ClearEnemiesList();
		   return true;
	   }
	   
	   // A full target leaves this round's candidates but keeps the enemies it already has.
	   if(target.GetTargetOfNEnemies() >= maxEnemies)
	   {
	      return true;
	   } 
	   
	   return false;
	}
	
	private IEnumerator SpawEnemies()
	{
		int maxEnemiesInScene = 1;
		List<Enemy> spawEnemies = new List<Enemy>();
		// maxEnemiesInScene caps the whole stage enemy list, not just the enemies this wave
		// spawns.
		switch(GlobalInfo.Instance().GetGameDifficulty())
		{
			case GlobalInfo.GameDifficulty.Izzy:
				maxEnemiesInScene = i_maxEnemiesInSceneEasy;
				spawEnemies = list_spawEnemiesEasy;
			break;
			
			case GlobalInfo.GameDifficulty.Normal:
				maxEnemiesInScene = i_maxEnemiesInSceneNormal;
				spawEnemies = list_spawEnemiesNormal;
			break;
			
			case GlobalInfo.GameDifficulty.Elite:
				maxEnemiesInScene = i_maxEnemiesInSceneHard;
				spawEnemies = list_spawEnemiesHard;
			break;					
		}
		
		// Pre-placed enemies count toward the cap, so fewer new enemies spawn while they remain.
		while(list_sceneEnemies.Count > 0)
		{
			StageController.Instance().GetCurrentEnemyList().Add(list_sceneEnemies[0]);
			list_sceneEnemies.RemoveAt(0);
		}
		
		if(b_isATimedWave)
		{
			int index = 0;
			f_currentWaveTime = f_waveTime;
			// A timed wave reuses its list without removing entries and spawns until the time runs
			// out; an empty list skips spawning.
			while(f_currentWaveTime > 0 && spawEnemies.Count > 0)
			{
				if(StageController.Instance() != null)
				{
					while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
					{
						yield return null;
					}
				}
				
				f_currentWaveTime -= Time.deltaTime;
				b_authorizeDistributeEnemies = false;
				// Fills every free slot within one frame unless a pause interrupts.
				while(StageController.Instance().GetCurrentEnemyList().Count < maxEnemiesInScene)
				{
					if(StageController.Instance() != null)
					{
						while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
						{
							yield return null;
						}
					}
					
					Enemy currentEnemy = null;
					
					if(!b_randomCreation)
					{			
						if(index >= spawEnemies.Count)
						{
							index = 0;
						}
						
						{
							Enemy validEnemy = spawEnemies[index];
							int oldIndex = index;
							// Skips entries whose enum_type matches an enemy already in the stage
							// list. If all of them match, the search wraps back to the starting
							// entry and spawns it anyway. Example: list A, B, C with an A in the
							// scene and index 0. A fails, B passes and spawns, and index becomes
							// 2.
							while(true)
							{
								bool enemyOK = true;
								foreach(Enemy enemy in StageController.Instance().GetCurrentEnemyList())
								{
									if(validEnemy.GetPlayerController().enum_type == enemy.GetPlayerController().enum_type)
									{
										enemyOK = false;
										break;
									}
								}
								
								if(enemyOK)
								{
									break;
								}
								
								Debug.Log("FAIL");
								index++;
								if(index >= spawEnemies.Count)
								{
									index = 0;
								}
								
								validEnemy = spawEnemies[index];
								
								if(index == oldIndex)
								{
									break;
								}
							}
							
							currentEnemy = CreateEnemy(validEnemy);
							StageController.Instance().GetCurrentEnemyList().Add(currentEnemy);
						}
					}
					else
					{
						// The integer range excludes the count, so every entry can be picked.
						int randomIndex = Random.Range(0, spawEnemies.Count);
						currentEnemy = CreateEnemy(spawEnemies[randomIndex]);
						StageController.Instance().GetCurrentEnemyList().Add(currentEnemy);
					}
					

					GameObject point = SelectSpawPoint();
					if(point != null)
					{
						currentEnemy.transform.position = point.transform.position;
					}
					index++;
				}
				
				b_authorizeDistributeEnemies = true;
				yield return null;
			}
		}
		else
		{
			while(spawEnemies.Count > 0)
			{
				if(StageController.Instance() != null)
				{
					while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
					{
						yield return null;
					}
				}
				
				b_authorizeDistributeEnemies = false;
				while(StageController.Instance().GetCurrentEnemyList().Count < maxEnemiesInScene)
				{
					if(StageController.Instance() != null)
					{
						while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
						{
							yield return null;
						}
					}
					
					Enemy currentEnemy = null;
					if(!b_randomCreation)
					{
						// An untimed wave consumes the front entry, so the list spawns in order
						// with each entry used once.
						currentEnemy = CreateEnemy(spawEnemies[0]);
						StageController.Instance().GetCurrentEnemyList().Add(currentEnemy);
						spawEnemies.RemoveAt(0);
					}
					else
					{
						int index = Random.Range(0, spawEnemies.Count);
						Debug.Log("INDEX = " + index + " COUNT = " + StageController.Instance().GetCurrentEnemyList().Count);
						currentEnemy = CreateEnemy(spawEnemies[index]);
						StageController.Instance().GetCurrentEnemyList().Add(currentEnemy);
						spawEnemies.RemoveAt(index);
					}
					
					GameObject point = SelectSpawPoint();
					if(point != null)
					{
						currentEnemy.transform.position = point.transform.position;
					}
					
					// Stops filling once the list is used up, even if the scene is below the cap.
					if(spawEnemies.Count <= 0)
					{
						break;
					}
				}
				
				b_authorizeDistributeEnemies = true;
				yield return null;
			}
			
		}
		
		// Spawning is over, so distribution may go on even when the list had nothing to spawn.
		b_authorizeDistributeEnemies = true;
		yield break;
	}
	
	private void WaveEnd()
	{	
		// Stops every coroutine this component started, including the DistributeTargets run that
		// called this method, and Listeners.
		base.StopAllCoroutines();
		
		foreach(GameObjectListener item in list_endListeners)
		{
			item.CallMessage();
		}
		
		StageController.Instance().camControl_camera.DisableWave();
	}
	
	private IEnumerator Listeners()
	{
		float currentStepTime = f_timeIntervalToCallStepListeners;
		// The timed countdown starts from f_waveTime; f_timeToCallTimedListeners only switches it
		// on when it is above zero. Timed listeners fire once, and only in a timed wave.
		float timedListenerTime = f_waveTime;
		
		while(true)
		{
			if(StageController.Instance() != null)
			{
				while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
				{
					yield return null;
				}
			}
			
			currentStepTime -= GlobalUtils.GetFrameTime();
			timedListenerTime -= GlobalUtils.GetFrameTime();
			
			if(timedListenerTime < 0 && !b_timedListenersCalled && b_isATimedWave && f_timeToCallTimedListeners > 0)
			{
				foreach(GameObjectListener item in list_timedListeners)
				{
					item.CallMessage();
				}
				b_timedListenersCalled = true;
			}
			
			// Step listeners fire once per interval. The timer resets to the full interval,
			// dropping any overshoot.
			if(currentStepTime <= 0 && f_timeIntervalToCallStepListeners > 0)
			{
				foreach(GameObjectListener item in list_stepListeners)
				{
					item.CallMessage();
				}
				currentStepTime = f_timeIntervalToCallStepListeners;
			}
			
			yield return null;
		}
	}
	
	private GameObject SelectSpawPoint()
	{
		if(list_spawPoint.Count == 0)
		{
			return null;
		}
		
		// The integer range excludes the count, so each spawn point is equally likely.
		int index = Random.Range(0, list_spawPoint.Count);
		return list_spawPoint[index];
	}
	
	/// <summary>
	/// Instantiates a copy of the given enemy and returns its Enemy component; the callers add it
	/// to the stage list and position it.
	/// </summary>
	public Enemy CreateEnemy(Enemy enemyBase)
	{
		GameObject objectEnemy = (GameObject)Instantiate(enemyBase.gameObject);
		Enemy enemy = (Enemy)objectEnemy.GetComponent("Enemy");
		
		return enemy;
	}
	
	/// <summary>
	/// Returns the candidate nearest the point, measured from controller_this, or null when every
	/// candidate is disabled. On a tie, the earlier candidate is kept.
	/// </summary>
	private Enemy CatchNearestEnemyOfPoint(Vector3 point, List<Enemy> Enemies)
	{
		Enemy enemyAux = null;
		float f_min = 0.0f;
		
		foreach(Enemy enemy in Enemies)
		{
			// Disabled enemies are skipped and, as a side effect, retargeted to the nearest live
			// target.
			if(enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED ||
			   enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_HIT ||
			   enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.CAPTURED_THROW ||
			   enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.RECOVERY ||
			   enemy.GetPlayerController().GetPlayerState() == PlayerController.PLAYER_STATES.STUN)
			{
				enemy.ClearTarget();
				enemy.SetTarget(CatchNearestTargetOfPoint(enemy.GetPlayerController().transform.position, StageController.Instance().GetCurrentTargetList()));
			}
			else
			{
				Vector3 vec = enemy.controller_this.transform.position - point;
				
				if(enemyAux == null)
				{
					enemyAux = enemy;
					f_min = vec.magnitude;
				}
				else if(vec.magnitude < f_min)
				{
					enemyAux = enemy;
					f_min = vec.magnitude;
				}
			}

		}
		
		return enemyAux;
	}
	
	/// <summary>
	/// Returns the nearest target whose controller exists and is alive, or null if there is none;
	/// on a tie, the earlier target is kept.
	/// </summary>
	private Target CatchNearestTargetOfPoint(Vector3 point, List<Target> targets)
	{
		Target targetAux = null;
		float f_min = 0.0f;
		
		foreach(Target target in targets)
		{
			if(target.GetPlayerController() != null && !target.GetPlayerController().GetPlayerDead())
			{
				Vector3 vec = target.GetPlayerController().transform.position - point;
				
				if(targetAux == null)
				{
					targetAux = target;
					f_min = vec.magnitude;
				}
				else if(vec.magnitude < f_min)
				{
					targetAux = target;
					f_min = vec.magnitude;
				}
			}	
		}
				
		return targetAux;
	}
	
	public void BlockWave(bool block)
	{
		b_blockWave = block;
	}

	/// <summary>
	/// Draws a yellow marker at the trigger. When a lock object is set, it also draws cyan brackets
	/// at the left and right limits, each a vertical line with short ticks pointing inward.
	/// </summary>
	public override void DrawGizmos()
	{
		Color c = Gizmos.color;
		Gizmos.color = Color.yellow;
		Gizmos.DrawCube(transform.position, new Vector3(0.2f, 0.2f, 0.2f));
		
		if(go_objectReferenceToLockWave == null) return;
		
		Gizmos.color = Color.cyan;
		{
			
			Vector3 vec1 = new Vector3(go_objectReferenceToLockWave.transform.position.x + f_waveLimitLeft, go_objectReferenceToLockWave.transform.position.y - 0.2f, 0);
			Vector3 vec2 = new Vector3(go_objectReferenceToLockWave.transform.position.x + f_waveLimitLeft, go_objectReferenceToLockWave.transform.position.y + 0.2f, 0);
			Gizmos.DrawLine(vec1, vec2);
			
			vec1 = new Vector3(go_objectReferenceToLockWave.transform.position.x + f_waveLimitLeft, go_objectReferenceToLockWave.transform.position.y - 0.2f, 0);
			vec2 = new Vector3(go_objectReferenceToLockWave.transform.position.x + f_waveLimitLeft + 0.1f, go_objectReferenceToLockWave.transform.position.y - 0.2f, 0);
			Gizmos.DrawLine(vec1, vec2);
			
			vec1 = new Vector3(go_objectReferenceToLockWave.transform.position.x + f_waveLimitLeft, go_objectReferenceToLockWave.transform.position.y + 0.2f, 0);
			vec2 = new Vector3(go_objectReferenceToLockWave.transform.position.x + f_waveLimitLeft + 0.1f, go_objectReferenceToLockWave.transform.position.y + 0.2f, 0);
			Gizmos.DrawLine(vec1, vec2);
			
			vec1 = new Vector3(go_objectReferenceToLockWave.transform.position.x + f_waveLimitRight, go_objectReferenceToLockWave.transform.position.y - 0.2f, 0);
			vec2 = new Vector3(go_objectReferenceToLockWave.transform.position.x + f_waveLimitRight, go_objectReferenceToLockWave.transform.position.y + 0.2f, 0);
			Gizmos.DrawLine(vec1, vec2);
			
			vec1 = new Vector3(go_objectReferenceToLockWave.transform.position.x + f_waveLimitRight, go_objectReferenceToLockWave.transform.position.y - 0.2f, 0);
			vec2 = new Vector3(go_objectReferenceToLockWave.transform.position.x + f_waveLimitRight  - 0.1f, go_objectReferenceToLockWave.transform.position.y - 0.2f, 0);
			Gizmos.DrawLine(vec1, vec2);
			
			vec1 = new Vector3(go_objectReferenceToLockWave.transform.position.x + f_waveLimitRight, go_objectReferenceToLockWave.transform.position.y + 0.2f, 0);
			vec2 = new Vector3(go_objectReferenceToLockWave.transform.position.x + f_waveLimitRight - 0.1f, go_objectReferenceToLockWave.transform.position.y + 0.2f, 0);
			Gizmos.DrawLine(vec1, vec2);
			
		}
		
		Gizmos.color = c;
	}
}
