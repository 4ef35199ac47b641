/*
 * Flickers a lamp's child renderer between its original colour and a half-alpha copy. It toggles
 * every lightInterval frames, and a random starting count from 0 to 9 keeps lamps from flickering
 * in sync.
 */
using UnityEngine;

public class Lamp : Decoration 
{
	public int lightInterval = 5;
	
	private Color _origCol; 
	private int _lightCount;
	private Color _offCol;
	private bool _on = true;
	
	void Awake()
	{
		_origCol = childRenderer.color;
		// If the starting count is already at or above lightInterval, the first Update toggles
		// immediately.
		_lightCount = (int) (Random.value * 10f);
		_offCol = new Color(_origCol.r, _origCol.g, _origCol.b, 0.5f);
	}
	
	override protected void Update()
	{
		base.Update();
		
		_lightCount += 1;
		if(_lightCount >= lightInterval)
		{
			if(_on) 
			{
				childRenderer.color = _offCol;
			} 
			else
			{
				childRenderer.color = _origCol;
			}
			_on = !_on;
			_lightCount = 0;
		}
	}
}
