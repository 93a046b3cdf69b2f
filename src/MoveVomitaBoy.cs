/*
 * Moves an object in a straight line between two markers once any environment trigger callback
 * fires. StartMove launches the Move coroutine unless b_inMove shows one already running. The
 * coroutine waits while the stage is paused or a special is in action, and steps toward the target
 * each frame. On arrival it hides the mover and, if one is set, shows go_endObjectActive.
 */
using UnityEngine;
using System.Collections;

public class MoveVomitaBoy : EnvironmentEventTrigger 
{
	
	public GameObject start;
	public GameObject target;
    public GameObject go_moveObject;
    public GameObject go_endObjectActive;



    /// <summary>
    /// Velocidade da vomitaboy.
    /// </summary>
    public float speed;

    bool b_inMove;


	/// <summary>
	/// The mover is placed at the start only here, so a later trigger finds it already at the
	/// target and hides it again at once.
	/// </summary>
	void Start () 
	{
        go_moveObject.transform.position = start.transform.position;

	}

    protected override void InCameraFrustom()
    {
        this.StartMove();
    }

    protected override void OutCameraFrustom()
    {
        this.StartMove();
    }

    protected override void InRange()
    {
        this.StartMove();
    }

    protected override void OutOfRange()
    {
        this.StartMove();
    }

    void StartMove() {
        if (!this.b_inMove) {
            StartCoroutine(this.Move());
        }
    }
    IEnumerator Move() {

        this.b_inMove = true;
        go_moveObject.SetActive(true);
        while (this.go_moveObject.transform.position != target.transform.position) {

            if (StageController.Instance() != null)
            {
                while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
                {
                    yield return null;
                }
            }

            // Speed is in units per second: a speed of 3 on a 0.02 s frame gives a 0.06 step.
            // MoveTowards never overshoots, so the loop's equality test is eventually met.
            float step = speed * Time.deltaTime;
            this.go_moveObject.transform.position = Vector3.MoveTowards(this.go_moveObject.transform.position, target.transform.position, step);
            yield return null;
        }

        if (go_endObjectActive == null)
        {
            if (go_moveObject.transform.position == target.transform.position)
            {
                go_moveObject.SetActive(false);
            }
        }
        else
        {
            if (go_moveObject.transform.position == target.transform.position)
            {
                go_moveObject.SetActive(false);
                go_endObjectActive.SetActive(true);
            }
        }

        this.b_inMove = false;

        yield return null;

    }
}
