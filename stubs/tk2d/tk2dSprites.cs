// Stand-in for the 2D Toolkit add-on (tk2d): written from the game's callers, not the add-on's source.
using UnityEngine;

public class tk2dSpriteColliderDefinition
{
	public string name = "";
	public Vector3 origin;
	public float angle;
	public Vector3 Size;
}

public class tk2dSpriteDefinition
{
	static readonly tk2dSpriteColliderDefinition[] none = new tk2dSpriteColliderDefinition[0];
	public string name = "";
	tk2dSpriteColliderDefinition[] colliders;
	// Never null: a sprite without custom colliders gives an empty array.
	public tk2dSpriteColliderDefinition[] customColliders { get { return colliders ?? none; } set { colliders = value; } }
}

// An asset: referenced, not copied, by Instantiate.
public class tk2dSpriteCollectionData : Object
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public int GetSpriteIdByName(string name)
	{
		if (spriteDefinitions != null)
			for (int i = 0; i < spriteDefinitions.Length; i++)
				if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name) return i;
		return -1;
	}
	public tk2dSpriteDefinition GetSpriteDefinition(string name)
	{
		int id = GetSpriteIdByName(name);
		return id < 0 ? null : spriteDefinitions[id];
	}
	internal bool IsValid(int id) { return spriteDefinitions != null && id >= 0 && id < spriteDefinitions.Length; }
}

public class tk2dBaseSprite : MonoBehaviour
{
	tk2dSpriteCollectionData collection;
	int id;
	Color spriteColor = Color.white;
	Vector3 spriteScale = Vector3.one;
	int order;

	public tk2dSpriteCollectionData Collection { get { return collection; } set { collection = value; } }
	public int spriteId { get { return id; } set { id = value; } }
	public Color color { get { return spriteColor; } set { spriteColor = value; } }
	public Vector3 scale { get { return spriteScale; } set { spriteScale = value; } }
	// Flipping mirrors the sprite through the sign of scale.x.
	public bool FlipX
	{
		get { return spriteScale.x < 0f; }
		set { spriteScale.x = value ? -Mathf.Abs(spriteScale.x) : Mathf.Abs(spriteScale.x); }
	}
	// Kept in step with the object's Renderer.sortingOrder.
	public int SortingOrder
	{
		get { Renderer r = gameObject.GetComponent<Renderer>(); return r != null ? r.sortingOrder : order; }
		set { order = value; Renderer r = gameObject.GetComponent<Renderer>(); if (r != null) r.sortingOrder = value; }
	}
	// A tk2d sprite always has a renderer: one is added the first time it is asked for.
	public new Renderer renderer
	{
		get
		{
			Renderer r = gameObject.GetComponent<Renderer>();
			if (r == null) { r = gameObject.AddComponent<MeshRenderer>(); r.sortingOrder = order; }
			return r;
		}
	}

	public tk2dSpriteDefinition CurrentSprite { get { return collection != null && collection.IsValid(id) ? collection.spriteDefinitions[id] : null; } }

	public int GetSpriteIdByName(string name) { return collection == null ? -1 : collection.GetSpriteIdByName(name); }
	// An id or name the collection lacks leaves the sprite as it was.
	public void SetSprite(int newId) { if (collection == null || collection.IsValid(newId)) id = newId; }
	public void SetSprite(string name) { int i = GetSpriteIdByName(name); if (i >= 0) id = i; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(50f, 50f);
}
