/*
 * Serializable bundle of inspector-set references and sizes for one player's HUD, grouping in-game
 * bars and labels, a panel about the last targeted enemy, and the character-select, continue and
 * game-over windows. It holds no logic; other code reads and updates these fields.
 */
using UnityEngine;

/// <summary>
/// Serializable lets Unity show and save these fields when an instance is a field of a component.
/// </summary>
[System.Serializable]
public class PlayerHUDInfo 
{
	public GameObject		playerMenusParent = null;
	public GameObject		inGameWindow = null;
	public tk2dSlicedSprite	hpBar = null;
	public tk2dSlicedSprite specialBar;
	public float			maxHPBarSize = 55;
	public float			maxEnemyHPBarSize = 55;
	public float			maxSpecialBarSize = 42;
	public float			maxEnemyHPPerBar = 100;
	public tk2dTextMesh		name = null;
	public tk2dTextMesh		score;
	public tk2dSprite		face = null; 
	
	public tk2dTextMesh		lifeCounter = null;
	
	public GameObject	    enemyInfo = null;
	public tk2dSlicedSprite[]		    currentEnemyHpBars = null;
	public tk2dTextMesh		    currentEnemyName = null;
	public tk2dSprite		    currentEnemyFace = null;
	public float		    maxIdleTimeForEnemyInfo = 3;
	public PlayerController lastEnemyTargeted = null;
	
	public float maxPlayerHP = 50;
	public int currentSelectionId;

	public GameObject characterSelectionWindow;
	public tk2dSprite characterSelectionThumb;
	public tk2dSprite characterSelectionBoxThumb;
	public tk2dSprite characterSelectionArrowSpriteLeft;
	public tk2dSprite characterSelectionArrowSpriteRight;
	public GameObject pressStartWindow;
	
	public GameObject		    continueWindow;
	public tk2dTextMesh		    continueTimeText;
	public tk2dTextMesh		    continuesLeftText;
	
	public GameObject		    gameOverWindow = null;
}
