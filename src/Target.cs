/*
 * Keeps the set of enemies hunting one player, with a count kept in step. Adding ignores
 * duplicates, removing ignores enemies not in the list and never lets the count fall below zero,
 * and EnemyHuntTarget is how an enemy learns it is a listed hunter.
 */
using UnityEngine;
using System.Collections.Generic;

public class Target : MonoBehaviour
{
    public PlayerController controller_target;

    int i_targetOffXEnemies;

    /// <summary>
    /// Membership here decides whether an enemy leaves void during its update.
    /// </summary>
    List<Enemy> list_EnemiesHuntingMe = new List<Enemy>();

    public void AddEnemy(Enemy enemy)
    {
        if (!list_EnemiesHuntingMe.Contains(enemy))
        {
            i_targetOffXEnemies++;
            list_EnemiesHuntingMe.Add(enemy);
        }
    }

    public void RemoveEnemy(Enemy enemy)
    {
        if (list_EnemiesHuntingMe.Contains(enemy))
        {
            i_targetOffXEnemies--;
            if (i_targetOffXEnemies < 0)
            {
                i_targetOffXEnemies = 0;
            }

            list_EnemiesHuntingMe.Remove(enemy);
        }
    }

    /// <summary>
    /// Empties the list and resets the count together.
    /// </summary>
    public void ClearEnemiesList()
    {
        if (list_EnemiesHuntingMe != null)
        {
            list_EnemiesHuntingMe.Clear();
        }
        i_targetOffXEnemies = 0;
    }

    public bool EnemyHuntTarget(Enemy enemy)
    {
        if(list_EnemiesHuntingMe == null)
        {
            return false;
        }

        return list_EnemiesHuntingMe.Contains(enemy);
    }

    public int GetTargetOfNEnemies()
    {
        return i_targetOffXEnemies;
    }

    public PlayerController GetPlayerController()
    {
        return controller_target;
    }
}
