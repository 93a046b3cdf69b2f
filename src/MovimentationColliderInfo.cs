/*
 * Keeps a 2D ground or wall rectangle matched to a box collider on the same object, and movement
 * code reads it through the getters. Start builds only the area that matches enum_type, and Update
 * refits it every frame so a moving collider stays current. When the object is destroyed, its
 * areas are removed from every current player and enemy controller listed by the stage controller.
 * In the editor, gizmos draw the ground corners and the collider box.
 */
using UnityEngine;

public class MovimentationColliderInfo : MonoBehaviour
{
	public BoxCollider collider_boxCollider;
	public GroundArea moviArea_GroundArea;
    public WallArea wallArea_wall;

    /// <summary>
    /// Set in the Inspector and read in Start to choose which area to build, so changing it later
    /// does not rebuild the areas.
    /// </summary>
    public COLLIDER_TYPE enum_type;

    public enum COLLIDER_TYPE
    {
        GROUND,
        WALL
    }

	// Start is called before the first frame update
	void Start()
	{
		switch( enum_type )
		{
            case COLLIDER_TYPE.GROUND:
            {
                moviArea_GroundArea = new GroundArea();
		        moviArea_GroundArea.FillFromCollider( transform, collider_boxCollider );
            }
            break;

            case COLLIDER_TYPE.WALL:
            {
                wallArea_wall = new WallArea();
		        wallArea_wall.FillFromCollider( transform, collider_boxCollider );
            }
            break;
        }
	}

    /// <summary>
    /// Skipped when no stage controller instance exists. Both area fields are passed whichever type
    /// was built.
    /// </summary>
    private void OnDestroy()
    {
        if( StageController.Instance() != null )
        {
            foreach( PlayerController _CurrentPlayerController_I in StageController.Instance().GetCurrentPlayerList() )
            {
		        _CurrentPlayerController_I.RemoveGroundArea( moviArea_GroundArea, true );
		        _CurrentPlayerController_I.RemoveWallArea( wallArea_wall, true );
            }
            foreach( Enemy _CurrentEnemy_I in StageController.Instance().GetCurrentEnemyList() )
            {
                // Enemies are handled through their own player controller, so they drop the areas
                // the same way players do.
                _CurrentEnemy_I.GetPlayerController().RemoveGroundArea( moviArea_GroundArea, true );
                _CurrentEnemy_I.GetPlayerController().RemoveWallArea( wallArea_wall, true );
            }
        }
    }

    // Update is called once per frame
    void Update()
	{
        UpdateGroundArea();
        UpdateWallArea();
    }

    public GroundArea GetGroundArea()
    {
        return moviArea_GroundArea;
    }

    public void UpdateGroundArea()
    {
        // Null before Start creates it, and in that case nothing is refit.
        if( moviArea_GroundArea != null )
        {
		    moviArea_GroundArea.FillFromCollider( transform, collider_boxCollider );
        }
    }

    public WallArea GetWallArea()
    {
        return wallArea_wall;
    }

    public void UpdateWallArea()
    {
        if( wallArea_wall != null )
        {
		    wallArea_wall.FillFromCollider( transform, collider_boxCollider );
        }
    }

	// For debugging in the scene
	private void OnDrawGizmos()
	{
        if( moviArea_GroundArea != null )
        {
            float _Radius = 0.02f;

            Gizmos.color = new Color( 1.0f, 0.0f, 1.0f );
            Gizmos.DrawSphere( moviArea_GroundArea.GetLowerLeftPoint(), _Radius );
            Gizmos.DrawSphere( moviArea_GroundArea.GetLowerRightPoint(), _Radius );
            Gizmos.DrawSphere( moviArea_GroundArea.GetUpperLeftPoint(), _Radius );
            Gizmos.DrawSphere( moviArea_GroundArea.GetUpperRightPoint(), _Radius );
        }

        if( collider_boxCollider != null )
        {
            Color _Color_LineV2 = new Color( 0.35f, 0.0f, 1.0f );
            Color _Color_BoxV2 = new Color( 0.35f, 0.0f, 1.0f, 0.2f );

            // Ground colliders keep the default purple and walls switch to orange. The filled box
            // uses 0.2 alpha so the wireframe stays visible.
            switch( enum_type )
            {
                case COLLIDER_TYPE.GROUND:
                {
                    break;
                }

                case COLLIDER_TYPE.WALL:
                {
                    _Color_LineV2 = new Color( 1.0f, 0.4f, 0.0f );
                    _Color_BoxV2 = new Color( 1.0f, 0.4f, 0.0f, 0.2f );
                    break;
                }
            }

            Gizmos.color = _Color_LineV2;
            Gizmos.DrawWireCube( transform.position + collider_boxCollider.center, collider_boxCollider.size );
            Gizmos.color = _Color_BoxV2;
            Gizmos.DrawCube( transform.position + collider_boxCollider.center, collider_boxCollider.size );
        }
	}

}
