/*
 * Pools the sprite decorations that line the track. InstantiateDecorations must run first: it
 * fills fixed-size arrays with inactive prefab clones parented to GameCore's Trench.
 * AddTopDecoration and AddSideDecoration each take the first inactive clone from a pool, then set
 * its sorting order and world position. ShiftDecorations then moves every active clone toward the
 * camera on each call, and it deactivates clones that pass the near clip plane, which returns them
 * to their pool. Nothing is created after setup, so a request made while a pool is fully active
 * places nothing.
 */
using UnityEngine;

public class DecorationsManager : SingletonMonoBehaviour<DecorationsManager> 
{
	/// <summary>
	/// The values are given explicitly, so each member keeps its integer value even if the members
	/// are reordered.
	/// </summary>
	public enum TopDecorationTypes {
        Lamp = 0,
        WagonSignLeft = 1,
        WagonSignRight = 2,
        DarkZone = 3,
        TurnLeftSign = 4,
        TurnRightSign = 5
    };

    /// <summary>
    /// These side and lamp pools each get poolSize clones.
    /// </summary>
    private GameObject[] mushrooms;
    private GameObject[] crystals;
    private GameObject[] fish;
    private GameObject[] snowmen;
    private GameObject[] trex;
    private GameObject[] lava;
    private GameObject[] lamps;

    /// <summary>
    /// These sign pools each get signPoolSize clones.
    /// </summary>
    private GameObject[] leftSigns;
    private GameObject[] rightSigns;
    private GameObject[] darkZoneSigns;
    private GameObject[] turnLeftSigns;
    private GameObject[] turnRightSigns;

    /// <summary>
    /// Both sizes are read only in InstantiateDecorations. Changing them afterwards does not resize
    /// the existing arrays.
    /// </summary>
    public int poolSize = 8;
    public int signPoolSize = 4;

    /// <summary>
    /// Call this before any Add or Shift method, because those methods index the arrays directly.
    /// Each clone starts inactive, and ActivateDecoration treats inactive clones as free.
    /// </summary>
    public void InstantiateDecorations()
    {
        mushrooms = new GameObject[poolSize];
        crystals = new GameObject[poolSize];
        fish = new GameObject[poolSize];
        snowmen = new GameObject[poolSize];
        trex = new GameObject[poolSize];
        lava = new GameObject[poolSize];
        lamps = new GameObject[poolSize];

        leftSigns = new GameObject[signPoolSize];
        rightSigns = new GameObject[signPoolSize];
        darkZoneSigns = new GameObject[signPoolSize];
        turnLeftSigns = new GameObject[signPoolSize];
        turnRightSigns = new GameObject[signPoolSize];

        for(int i=0; i<poolSize; i++)
        {
            mushrooms[i] = (GameObject) Instantiate(Resources.Load("deco_mushroom", typeof(GameObject)));
            // Clones are parented under the Trench, but their placement is later written through
            // transform.position, which is in world space.
            mushrooms[i].transform.parent = GameCore.Instance.Trench;
            mushrooms[i].SetActive(false);

            crystals[i] = (GameObject) Instantiate(Resources.Load("deco_crystal", typeof(GameObject)));
            crystals[i].transform.parent = GameCore.Instance.Trench;
            crystals[i].SetActive(false);

            fish[i] = (GameObject) Instantiate(Resources.Load("deco_fish", typeof(GameObject)));
            fish[i].transform.parent = GameCore.Instance.Trench;
            fish[i].SetActive(false);

            snowmen[i] = (GameObject) Instantiate(Resources.Load("deco_snowman", typeof(GameObject)));
            snowmen[i].transform.parent = GameCore.Instance.Trench;
            snowmen[i].SetActive(false);
            
            trex[i] = (GameObject) Instantiate(Resources.Load("deco_trex", typeof(GameObject)));
            trex[i].transform.parent = GameCore.Instance.Trench;
            trex[i].SetActive(false);

            lava[i] = (GameObject) Instantiate(Resources.Load("deco_lava", typeof(GameObject)));
            lava[i].transform.parent = GameCore.Instance.Trench;
            lava[i].SetActive(false);

            lamps[i] = (GameObject) Instantiate(Resources.Load("deco_lamp", typeof(GameObject)));
            lamps[i].transform.parent = GameCore.Instance.Trench;
            lamps[i].SetActive(false);
        }

        for(int i=0; i<signPoolSize; i++)
        {
            leftSigns[i] = (GameObject) Instantiate(Resources.Load("deco_wagonLeft", typeof(GameObject)));
            leftSigns[i].transform.parent = GameCore.Instance.Trench;
            leftSigns[i].SetActive(false);

            rightSigns[i] = (GameObject) Instantiate(Resources.Load("deco_wagonRight", typeof(GameObject)));
            rightSigns[i].transform.parent = GameCore.Instance.Trench;
            rightSigns[i].SetActive(false);

            darkZoneSigns[i] = (GameObject) Instantiate(Resources.Load("deco_darkzone", typeof(GameObject)));
            darkZoneSigns[i].transform.parent = GameCore.Instance.Trench;
            darkZoneSigns[i].SetActive(false);

            turnLeftSigns[i] = (GameObject) Instantiate(Resources.Load("deco_turnLeft", typeof(GameObject)));
            turnLeftSigns[i].transform.parent = GameCore.Instance.Trench;
            turnLeftSigns[i].SetActive(false);

            turnRightSigns[i] = (GameObject) Instantiate(Resources.Load("deco_turnRight", typeof(GameObject)));
            turnRightSigns[i].transform.parent = GameCore.Instance.Trench;
            turnRightSigns[i].SetActive(false);
        }
    }

    /// <summary>
    /// z is the world depth of the decoration. At most one branch below matches. In each branch the
    /// height comes from the prefab's Decoration.customY. Lamps and dark-zone signs are centred at
    /// x 0. Wagon signs sit at x -1 or 1, the outer lanes. Turn signs use the prefab's own customX.
    /// </summary>
    public void AddTopDecoration(TopDecorationTypes type, int order, float z)
    {
        GameObject deco = null;
        Decoration decoScript = null;
        Vector3 pos = new Vector3(0f, 1.5f, z);

        if(type == TopDecorationTypes.Lamp)		
		{
			deco = ActivateDecoration(lamps);
            if(deco != null) {
                decoScript = deco.GetComponent<Decoration>();
                pos = new Vector3(0f, decoScript.customY, z);
            }
		}

        // A left wagon sign lands at x -1, the same value as Constants.LEFT_LANE.
        if(type == TopDecorationTypes.WagonSignLeft) 
		{
            deco = ActivateDecoration(leftSigns);
            if(deco != null) {
                decoScript = deco.GetComponent<Decoration>();
                pos = new Vector3(-1f, decoScript.customY, z);
            }
        }

        if(type == TopDecorationTypes.WagonSignRight) 
		{
            deco = ActivateDecoration(rightSigns);
            if(deco != null) {
                decoScript = deco.GetComponent<Decoration>();
                pos = new Vector3(1f, decoScript.customY, z);
            }
		}

        if(type == TopDecorationTypes.TurnLeftSign) 
		{
            deco = ActivateDecoration(turnLeftSigns);
            if(deco != null) {
                decoScript = deco.GetComponent<Decoration>();
                pos = new Vector3(decoScript.customX, decoScript.customY, z);
            }
		}

        if(type == TopDecorationTypes.TurnRightSign) 
		{
            deco = ActivateDecoration(turnRightSigns);
            if(deco != null) {
                decoScript = deco.GetComponent<Decoration>();
                pos = new Vector3(decoScript.customX, decoScript.customY, z);
            }
		}

        if(type == TopDecorationTypes.DarkZone) 
		{
            deco = ActivateDecoration(darkZoneSigns);
            if(deco != null) {
                decoScript = deco.GetComponent<Decoration>();
                pos = new Vector3(0f, decoScript.customY, z);
            }
		}

        // If the prefab has a child renderer, the child takes the requested order and the parent
        // takes a fresh layer from GameCore. Otherwise the parent itself takes the order.
        if(deco != null) {
            if(decoScript.childRenderer != null) {
                deco.GetComponent<SpriteRenderer>().sortingOrder = GameCore.Instance.GetNextSessionSpriteLayer();
                decoScript.childRenderer.sortingOrder = order;
            } else {
                deco.GetComponent<SpriteRenderer>().sortingOrder = order;
            }

            deco.transform.position = pos;
        }
    }

	/// <summary>
	/// Each terrain owns two pools. Random.value chooses which pool to try first, roughly half the
	/// time each way, and the other pool is the fallback when the first is full. Any other terrain
	/// leaves deco null and adds nothing. Only pos.z is used; x and y come from the prefab.
	/// </summary>
	public void AddSideDecoration(GameSession.Terrain terrain, bool right, Vector3 pos, int order)
	{
		GameObject deco = null;
		float rand = Random.value;
		
		if(terrain == GameSession.Terrain.Cave)
		{
			if(rand > 0.5f){
				deco = ActivateDecoration(mushrooms);
				if(deco == null) deco = ActivateDecoration(crystals);
			} else {
				deco = ActivateDecoration(crystals);
				if(deco == null) deco = ActivateDecoration(mushrooms);
			}
		}
		else if(terrain == GameSession.Terrain.Lava)
		{
			if(rand > 0.5f){
				deco = ActivateDecoration(trex);
				if(deco == null) deco = ActivateDecoration(lava);
			} else {
				deco = ActivateDecoration(lava);
				if(deco == null) deco = ActivateDecoration(trex);
			}
		}
		else if(terrain == GameSession.Terrain.Ice)
		{
			if(rand > 0.5f){
				deco = ActivateDecoration(fish);
				if(deco == null) deco = ActivateDecoration(snowmen);
			} else {
				deco = ActivateDecoration(snowmen);
				if(deco == null) deco = ActivateDecoration(fish);
			}
		}
		
		// The sorting rule here is the same one AddTopDecoration uses.
		if(deco != null) {
            Decoration script = deco.GetComponent<Decoration>();
            if(script.childRenderer != null) {
                deco.GetComponent<SpriteRenderer>().sortingOrder = GameCore.Instance.GetNextSessionSpriteLayer();
                script.childRenderer.sortingOrder = order;
            } else {
                deco.GetComponent<SpriteRenderer>().sortingOrder = order;
            }

            // The x scale is rebuilt from the y scale, so an earlier flip on a reused clone does
            // not carry over. This also assumes x and y scale have the same size. Example: with y
            // at 0.3, a right-facing sprite gets x 0.3 on the right and -0.3 on the left. The
            // result is that every sprite faces toward the side it is placed on.
            if(right) {
                if(script.rightFacing) {
                    deco.transform.localScale = new Vector3(deco.transform.localScale.y, deco.transform.localScale.y, deco.transform.localScale.z);
                } else {
                    deco.transform.localScale = new Vector3(- deco.transform.localScale.y, deco.transform.localScale.y, deco.transform.localScale.z);
                }

                deco.transform.position = new Vector3(script.customX, script.customY, pos.z);
            } else {
                if(script.rightFacing) {
                    deco.transform.localScale = new Vector3(- deco.transform.localScale.y, deco.transform.localScale.y, deco.transform.localScale.z);
                } else {
                    deco.transform.localScale = new Vector3(deco.transform.localScale.y, deco.transform.localScale.y, deco.transform.localScale.z);
                }

                // The left side mirrors the prefab's customX, so a customX of 2 puts the sprite at
                // x -2.
                deco.transform.position = new Vector3(-script.customX, script.customY, pos.z);
            }
		}
	}
     
    /// <summary>
    /// speed is subtracted from z unchanged on each call, so it is a distance per call, not per
    /// second. Only the turn-sign pools are passed as passable.
    /// </summary>
    public void ShiftDecorations(float speed, Camera gameCam)
    {
        ShiftDecoration(mushrooms, speed, gameCam.transform.position.z, gameCam.nearClipPlane);
        ShiftDecoration(crystals, speed, gameCam.transform.position.z, gameCam.nearClipPlane);
        ShiftDecoration(fish, speed, gameCam.transform.position.z, gameCam.nearClipPlane);
        ShiftDecoration(snowmen, speed, gameCam.transform.position.z, gameCam.nearClipPlane);
        ShiftDecoration(lava, speed, gameCam.transform.position.z, gameCam.nearClipPlane);
        ShiftDecoration(trex, speed, gameCam.transform.position.z, gameCam.nearClipPlane);
        ShiftDecoration(lamps, speed, gameCam.transform.position.z, gameCam.nearClipPlane);
        ShiftDecoration(leftSigns, speed, gameCam.transform.position.z, gameCam.nearClipPlane);
        ShiftDecoration(rightSigns, speed, gameCam.transform.position.z, gameCam.nearClipPlane);
        ShiftDecoration(darkZoneSigns, speed, gameCam.transform.position.z, gameCam.nearClipPlane);
        ShiftDecoration(turnLeftSigns, speed, gameCam.transform.position.z, gameCam.nearClipPlane, true);
        ShiftDecoration(turnRightSigns, speed, gameCam.transform.position.z, gameCam.nearClipPlane, true);
    }

    /// <summary>
    /// This works even before InstantiateDecorations, because DeactivateDecorations skips null
    /// pools.
    /// </summary>
    public void DeactivateAll()
    {
        DeactivateDecorations(mushrooms);
        DeactivateDecorations(crystals);
        DeactivateDecorations(fish);
        DeactivateDecorations(snowmen);
        DeactivateDecorations(trex);
        DeactivateDecorations(lava);
        DeactivateDecorations(lamps);
        DeactivateDecorations(leftSigns);
        DeactivateDecorations(rightSigns);
        DeactivateDecorations(darkZoneSigns);
        DeactivateDecorations(turnLeftSigns);
        DeactivateDecorations(turnRightSigns);
    }    

    ////////////// UTILITY //////////////

   	private GameObject ActivateDecoration(GameObject[] pool)
	{
		// Scans for the first free clone, in index order. The sorting layer is reset to ItemsLayer
		// because ShiftDecoration may have left a reused clone on PassedLayer. Restart is called
		// only once the session has begun.
		for(int i=0; i<pool.Length; i++)
		{
			if(pool[i].activeInHierarchy == false)
			{
				pool[i].SetActive(true);
                pool[i].GetComponent<SpriteRenderer>().sortingLayerName = "ItemsLayer";
                
				if(GameCore.Instance.SessionHasStarted()) 
                {
                    pool[i].GetComponent<Decoration>().Restart();
                }

				return pool[i];
			}
		}
		
		// null means every clone in the pool is active. Callers fall back to another pool or skip
		// the placement.
		return null;
    }
	
	private GameObject DeactivateDecorations(GameObject[] pool)
	{
        // The pools are null until InstantiateDecorations has run.
        if(pool == null) return null;

		for(int i=0; i<pool.Length; i++)
		{
			if(pool[i].activeInHierarchy == true)
			{
				pool[i].SetActive(false);
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// An active clone is culled once its z drops below the camera's z plus its near clip distance.
	/// Example: with the camera at z -10 and a near clip of 0.3, a clone is deactivated as soon as
	/// its z is below -9.7.
	/// </summary>
	private void ShiftDecoration(GameObject[] pool, float speed, float camZ, float camNearClip, bool passable = false)
	{
		for(int i=0; i<pool.Length; i++)
		{
			if(pool[i].activeInHierarchy == true)
			{
				Vector3 pos = pool[i].transform.position;
				pos.z -= speed;
				pool[i].transform.position = pos;
				
				if(pos.z < camZ + camNearClip) {
					pool[i].SetActive(false);	
				}
                
                float miderelZ = GameCore.Instance.MiderelZ();
                // A passable clone that has moved behind GameCore's MiderelZ is moved to the
                // PassedLayer sorting layer. This check still runs on the call in which the clone
                // is culled.
                if(passable && pos.z < GameCore.Instance.MiderelZ()) {
                    pool[i].GetComponent<SpriteRenderer>().sortingLayerName = "PassedLayer";
                }
			}
		}
	}
}
