using UnityEngine;

public class CeilingGold : Item
{
	public SpriteRenderer shadow;

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	protected override void Start() 
	{
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update() 
	{
		base.Update();
	}

	/// <summary>
	/// Keeps the shadow and the sprite at the same sorting layer order.
	/// </summary>
	public void SetOrder(int order)
	{
		shadow.sortingOrder = order;
		GetComponent<SpriteRenderer>().sortingOrder = order;
	}
}
