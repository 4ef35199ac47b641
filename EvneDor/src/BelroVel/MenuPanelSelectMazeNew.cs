/*
 * Maze picker for the package chosen on the package panel. On enable it rebuilds a scroll list
 * from the package's mazelist resource and picks the first incomplete maze, or else the last, as
 * the target; LateUpdate then centers on it once. The center callback records the item and hides
 * the preview, and the finished callback loads that maze and draws a miniature of it. The
 * miniature places tile and track sprites on a 9-unit grid and a rotated marker, and Play forwards
 * to the centered item's Click.
 */
using System;
using UnityEngine;
using RMRMenu;

namespace BelroVel
{
	public class MenuPanelSelectMazeNew : MenuPanelBase
	{
		[SerializeField]
		private MenuPanelSelectMazePackage p_SelectMazePackage;
		[SerializeField]
		private UILabel p_Title;
		[SerializeField]
		private UIAtlas p_Atlas;
		[SerializeField]
		private UIWidget p_ContentContainer;
		[SerializeField]
		private UIWidget p_ContentOfssetContainer;
		[SerializeField]
		private UISprite p_MiderelMarker;
		[SerializeField]
		private GameObject p_PlayButton;
		[SerializeField]
		private UIScrollView m_ScrollView;
		[SerializeField]
		private UITable m_Table;
		[SerializeField]
		private MenuItemMazeNew p_ItemTemplate;
		[SerializeField]
		private UICenterOnChild p_CenterOnChild;
		
		/// <summary>
		/// Map last drawn; PositionMiderelMarker does nothing while this is null.
		/// </summary>
		private CompositeMap p_CurrentMap;
		/// <summary>
		/// This flag and p_Target defer CenterOn from OnEnable to LateUpdate, and both are cleared
		/// after one use.
		/// </summary>
		private bool p_UpdatePosition;
		private Transform p_Target;
		/// <summary>
		/// Item last reported centered; p_DrawMap loads its index and Button_Play clicks it.
		/// </summary>
		private MenuItemMazeNew p_MazeTarget;
		
		void Awake()
		{
			gameObject.SetActive (false);
			
			p_CenterOnChild.onCenter = p_OnCenter;
			p_CenterOnChild.onFinished = p_DrawMap;
			
			// A drag hides the preview and Play button until centering finishes and p_DrawMap
			// shows them again.
			m_ScrollView.onDragStarted = delegate() {
				p_Title.text = "Loading...";
				p_ContentContainer.gameObject.SetActive(false);
				p_PlayButton.SetActive(false);
			};	

			p_UpdatePosition = false;
			p_Target = null;
		}

		void LateUpdate()
		{
			if(!p_UpdatePosition || p_Target == null)
				return;
			
			// Clearing both fields afterwards stops it from recentering every frame.
			p_CenterOnChild.CenterOn(p_Target);
			
			p_Target = null;
			p_UpdatePosition = false;
		}
		
		void OnEnable()
		{
			p_Title.text = "Loading...";
			p_ContentContainer.gameObject.SetActive(false);
			p_PlayButton.SetActive(false);

			foreach(Transform child in m_Table.transform)
			{ 
				GameObject.Destroy(child.gameObject);
			}
			m_Table.Reposition();
			m_ScrollView.ResetPosition();

			// m_MazePackage must already hold the package key when this panel is enabled; it names
			// the resource folder.
			string lPackName = p_SelectMazePackage.m_MazePackage;

			TextAsset lListAsset = Resources.Load("Maze Binary/" + lPackName + "/mazelist") as TextAsset;
			if(lListAsset == null)
			{
				Debug.LogError("[Maze Select] Cannot find maze list for package: " + lPackName);
				return;
			}

			Transform lLastTransform = null;
			var lMazeList = lListAsset.text.Split(new char[] {'\n'});
			// Stops before the last split piece, which is empty when the list ends in a newline:
			// "a\nb\n" splits into 3 pieces and gives 2 mazes.
			for(int i=0; i<lMazeList.Length-1; i++)
			{
				// The loop index is both the maze's list position and its progress slot.
				MazeInfo lMazeInfo = SingletonMonoBehaviour<User>.Instance.GetMazeInfo(p_SelectMazePackage.m_MazePackage, i);
				bool complete = lMazeInfo.complete;
				Transform lTransform = p_ItemTemplate.Create(lPackName, lMazeList[i], i, lMazeList.Length-1, complete, p_OnCenter);
				lTransform.parent = m_Table.transform;
				lTransform.localPosition = Vector3.zero;
				lTransform.localScale = Vector3.one;

				if(p_Target == null && !complete)
				{
					p_Target = lTransform;
				}

				lLastTransform = lTransform;
			}

			if(p_Target == null)
			{
				p_Target = lLastTransform;
			}

			// Still null only when the list held no mazes, so centering is skipped.
			if(p_Target == null)
			{
				return;
			}

			m_Table.Reposition();
			// Besides the immediate Reposition, repositionNow asks the table to lay out again on
			// its next update.
			m_Table.repositionNow = true;
			m_ScrollView.ResetPosition();

			p_UpdatePosition = true;
		}

		/// <summary>
		/// Passed to each item and set as the centering callback. It only records the target;
		/// loading waits for p_DrawMap when centering finishes.
		/// </summary>
		private void p_OnCenter(GameObject lObj)
		{
			p_Title.text = "Loading...";
			p_ContentContainer.gameObject.SetActive(false);
			p_PlayButton.SetActive(false);

			MenuItemMazeNew lItem = lObj.GetComponent<MenuItemMazeNew>();

			if(lItem == null)
			{
				Debug.LogError("[Select Maze] Cannot find maze item objects attached to scroll view item.");
				return;
			}

			p_MazeTarget = lItem;

			Debug.Log("[Select Maze] Center on maze.");
		}

		private void p_DrawMap()
		{
			CompositeMap lMap = new CompositeMap();
			try
			{
				// Maze files are numbered from 1 with two digits, so index 0 loads maze01 and
				// index 11 loads maze12. p_MazeTarget must be set before this runs.
				lMap.LoadMap("Maze Binary/" + p_SelectMazePackage.m_MazePackage + "/maze" + (p_MazeTarget.index+1).ToString("D2"));
			}
			catch(Exception e)
			{
				throw e;
			}

			DrawMap(lMap, p_MazeTarget.index, lMap.miderelIndex, lMap.currentDirection);
			p_PlayButton.SetActive(true);
			Debug.Log("[Select Maze] Drawing map.");
		}

		public void DrawMap(CompositeMap lMap, int lMapIndex, int lMiderelSegmentIndex, DPoint.Direction lMiderelDirection)
		{
			p_Title.text = lMap.name;
			p_CurrentMap = lMap;
			
			// The marker is unparented while the container's children are destroyed, then
			// reattached, so it survives the clear.
			p_MiderelMarker.transform.parent = null;
			foreach(Transform child in p_ContentOfssetContainer.transform)
			{ 
				GameObject.Destroy(child.gameObject);
			}
			p_MiderelMarker.transform.parent = p_ContentOfssetContainer.transform;
			
			// Sentinels: the first counted cell replaces both, provided coordinates stay below
			// 1000.
			int lMinX = 1000;
			int lMaxX = 0;
			int lMinY = 1000;
			int lMaxY = 0;
			
			int lLayer = p_ContentOfssetContainer.gameObject.layer;
			
			// Hidden while tiles are added and shown again after the loop.
			p_ContentContainer.gameObject.SetActive(false);
			
			for(int i=0; i<lMap.segmentsLength; i++)
			{
				if(lMap.GetSegment(i) == null || !lMap.GetSegment(i).inUse || lMap.GetSegment(i).padding) continue;
				// Segments are stored row by row: with width 8, slot 19 is column 3, row 2.
				int lX = i % lMap.width;
				int lY = i / lMap.width;
				
				lMinX = Math.Min(lX, lMinX);
				lMaxX = Math.Max(lX, lMaxX);
				lMinY = Math.Min(lY, lMinY);
				lMaxY = Math.Max(lY, lMaxY);
				
				DPoint lDirectionsPoint = lMap.GetAllDirections(lMap.GetSegment(i).index);
				// The key is an optional DARK_ prefix plus the open directions in U, D, R, L
				// order. Up and right open gives "UR" or "DARK_UR", which is also the sprite name.
				string lTileKey = lMap.GetSegment(i).Darkness ? "DARK_" : string.Empty;
				if(lDirectionsPoint.up)
				{
					lTileKey = lTileKey + "U";
				}
				if(lDirectionsPoint.down)
				{
					lTileKey = lTileKey + "D";
				}
				if(lDirectionsPoint.right)
				{
					lTileKey = lTileKey + "R";
				}
				if(lDirectionsPoint.left)
				{
					lTileKey = lTileKey + "L";
				}
				// A lit segment with no open direction leaves the key empty and gets no tile. A
				// dark one still gets "DARK_".
				if(lTileKey != string.Empty)
				{
					GameObject lTileObject = new GameObject();
					lTileObject.name = "Tile : " + lTileKey;
					lTileObject.layer = lLayer;
					
					lTileObject.transform.parent = p_ContentOfssetContainer.transform;
					// Cell pitch is 9 units; the row is negated so rows run down the screen.
					lTileObject.transform.localPosition = new Vector3(lX*9, lY*-9, 0);
					lTileObject.transform.localScale = Vector3.one;
					
					UISprite lTileSprite = lTileObject.AddComponent<UISprite>();
					lTileSprite.atlas = p_Atlas;
					lTileSprite.spriteName = lTileKey;
					lTileSprite.width = 10;
					lTileSprite.height = 10;
					lTileSprite.depth = 601;
					lTileSprite.MakePixelPerfect();
					lTileSprite.SetDirty();
				}
				
				if(lMap.GetSegment(i).tracks == null) continue;
				// Only the first three tracks are checked. Each one whose Type contains WAGON adds
				// its own sprite at the same cell.
				for(int j=0; j<3; j++)
				{
					if(lMap.GetSegment(i).tracks[j].Type.Contains("WAGON"))
					{
						DPoint lPoint = lMap.GetAllDirections(lMap.GetSegment(i).index);
						// Up and down both open selects Horiz; any other shape selects Vert, with
						// the scale stretched 5 by 2 or 2 by 5 to match.
						string lTileKeyTrack = lPoint.down && lPoint.up ? "Horiz" : "Vert";
						GameObject lTileObjectTrack = new GameObject();
						lTileObjectTrack.name = "Track : " + lTileKeyTrack;
						lTileObjectTrack.layer = lLayer;
						
						lTileObjectTrack.transform.parent = p_ContentOfssetContainer.transform;
						lTileObjectTrack.transform.localPosition = new Vector3(lX*9, lY*-9, 0);
						lTileObjectTrack.transform.localScale = lTileKeyTrack == "Horiz" ? new Vector3(5f, 2f, 1f) : new Vector3(2f, 5f, 1f);
						
						UISprite lTileSpriteTrack = lTileObjectTrack.AddComponent<UISprite>();
						lTileSpriteTrack.atlas = p_Atlas;
						lTileSpriteTrack.spriteName = "Track" + lTileKeyTrack;
						lTileSpriteTrack.width = 10;
						lTileSpriteTrack.height = 10;
						lTileSpriteTrack.depth = 602;
						lTileSpriteTrack.MakePixelPerfect();
						lTileSpriteTrack.SetDirty();
					}
				}
			}
			p_ContentContainer.gameObject.SetActive(true);
			
			// Spans are counted in cells between the extreme used cells, so columns 2 to 6 give 4.
			int lPixWidth = lMaxX-lMinX;
			int lPixHeight = lMaxY-lMinY;
			
			// Centers the span on the origin. With lMinX 2 and span 4, x = -18 - 18 = -36, so
			// column 2 lands at -18 and column 6 at +18. Y is negated when applied because rows
			// sit at negative y.
			float lOffsetX = lPixWidth*(9)*-0.5f - lMinX*9;
			float lOffsetY = lPixHeight*(9)*-0.5f - lMinY*9;
			
			// Width is at least 240 units, and height gets 20 units of padding.
			p_ContentContainer.width = Math.Max(240, lPixWidth*9);
			p_ContentContainer.height = lPixHeight*9 + 20;
			p_ContentContainer.transform.localPosition = new Vector3(-110, 0, 0);
			p_ContentOfssetContainer.transform.localPosition = new Vector3(lOffsetX, -lOffsetY, 0);
			
			PositionMiderelMarker(lMiderelSegmentIndex, lMiderelDirection);
		}
		
		/// <summary>
		/// Finds the cell whose segment index matches and puts the marker there, rotated to face
		/// lMiderelDirection; it must follow DrawMap so p_CurrentMap and the cell grid agree.
		/// </summary>
		public void PositionMiderelMarker(int lMiderelSegmentIndex, DPoint.Direction lMiderelDirection)
		{
			if(p_CurrentMap == null)
			{
				MoonBug.LogWarning("[Map] Tried to position Miderel marker with no valid map.", false);
				return;
			}
			// Matches the segment's own index field rather than its slot, then turns the slot into
			// the same 9-unit position DrawMap used.
			for(int i=0; i<p_CurrentMap.segmentsLength; i++)
			{
				if(p_CurrentMap.GetSegment(i) == null || !p_CurrentMap.GetSegment(i).inUse || p_CurrentMap.GetSegment(i).padding) continue;
				if(p_CurrentMap.GetSegment(i).index == lMiderelSegmentIndex)
				{
					int lX = i % p_CurrentMap.width;
					int lY = i / p_CurrentMap.width;
					p_MiderelMarker.transform.localPosition = new Vector3(lX*9, lY*-9, 0);
					// UP is unrotated, LEFT is +90, RIGHT is -90 and DOWN is 180 about z; any
					// other value keeps the previous rotation.
					if(lMiderelDirection == DPoint.Direction.UP)
					{
						p_MiderelMarker.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					if(lMiderelDirection == DPoint.Direction.LEFT)
					{
						p_MiderelMarker.transform.rotation = Quaternion.Euler(0, 0, 90);
					}
					if(lMiderelDirection == DPoint.Direction.RIGHT)
					{
						p_MiderelMarker.transform.rotation = Quaternion.Euler(0, 0, -90);
					}
					if(lMiderelDirection == DPoint.Direction.DOWN)
					{
						p_MiderelMarker.transform.rotation = Quaternion.Euler(0, 0, 180);
					}
					return;
				}
			}
			MoonBug.LogWarning("[Map] Tried to position Miderel marker but no position matching index found.", false);
		}

		public void Button_Play()
		{
			// Does nothing until some maze has been centered.
			if(p_MazeTarget == null)
				return;
			
			p_MazeTarget.Click();
		}
	}
}
