/*
 * Draws the current mine as a grid of tile sprites, plus a marker for Miderel's position and
 * facing. DrawMap clears the previous tiles and stores the map in p_CurrentMap. It then places a
 * 9-unit tile for each in-use, non-padding segment, and a track sprite where a segment holds a
 * wagon track. Next it sizes the content container and shifts the offset container so the used
 * area is centred. It finishes by calling PositionMiderelMarker, which relies on p_CurrentMap, so
 * DrawMap must run first. When the panel finishes hiding, the game timer resumes. Update runs
 * pending transition callbacks once the first transition tween stops.
 */
using System;
using UnityEngine;

/// <summary>
/// A panel showing the map of the current mine.
/// </summary>
namespace BelroVel {
    /// <summary>
    /// Draws the current mine as a grid of 9-unit tiles centred in its container, plus the Miderel
    /// marker.
    /// </summary>
    public class MenuPanelMap : MenuPanelBase {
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

        private CompositeMap p_CurrentMap;

        private void Awake() {
            gameObject.SetActive(false);
        }

        public void DrawMap(CompositeMap lMap, int lMapIndex, int lMiderelSegmentIndex, DPoint.Direction lMiderelDirection) {
            p_Title.text = lMap.name;
            p_CurrentMap = lMap;
            
            // save our current miderel marker
            p_MiderelMarker.transform.parent = null;

            // Clear the existing map
            foreach (Transform child in p_ContentOfssetContainer.transform) {
                // The marker was detached just above, so this loop only destroys old tiles and
                // tracks. It is reattached right after.
                Destroy(child.gameObject);
            }

            // return our miderel marker
            p_MiderelMarker.transform.parent = p_ContentOfssetContainer.transform;

            // Current area of the map
            int minX = 1000;
            // minX and minY start at 1000 and the maxima at 0, so the first drawn segment below or
            // above these values replaces them.
            int maxX = 0;
            int minY = 1000;
            int maxY = 0;

            int layer = p_ContentOfssetContainer.gameObject.layer;

            for (int i = 0; i < lMap.segmentsLength; i++) {
                if (lMap.GetSegment(i) != null && lMap.GetSegment(i).inUse && lMap.GetSegment(i).padding != true) {
                    // A segment's grid cell comes from its array index in row-major order. For
                    // example, with width 5, i = 7 gives column 2, row 1, which is placed at local
                    // (18, -9) because each cell is 9 units and rows go downward.
                    int posX = i % lMap.width;
                    int posY = i / lMap.width;

                    minX = System.Math.Min(posX, minX);
                    maxX = System.Math.Max(posX, maxX);
                    minY = System.Math.Min(posY, minY);
                    maxY = System.Math.Max(posY, maxY);

                    DPoint available = lMap.GetAllDirections(lMap.GetSegment(i).index);

                    // Tile sprite names are an optional "DARK_" prefix followed by the open
                    // directions in U, D, R, L order. For example, a dark segment open up and
                    // right uses "DARK_UR".
                    string tile = lMap.GetSegment(i).Darkness ? "DARK_" : string.Empty;
                    if (available.up)    { tile += "U"; }
                    if (available.down)  { tile += "D"; }
                    if (available.right) { tile += "R"; }
                    if (available.left)  { tile += "L"; }

                    // A sprite is only created when the segment is dark or has at least one open
                    // direction.
                    if (tile != string.Empty) {
                        GameObject go = new GameObject();
                        go.name = "Tile : " + tile; 
                        go.layer = layer;
                        go.transform.parent = p_ContentOfssetContainer.transform;
                        go.transform.localPosition = new Vector3(posX*9, posY*-9, 0);
                        go.transform.localScale = Vector3.one;

                        var sprite = go.AddComponent<UISprite>();
                        sprite.atlas = p_Atlas;
                        sprite.spriteName = tile;
                        sprite.width = 10;
                        sprite.height = 10;
                        sprite.depth = 601;
                        sprite.MakePixelPerfect();
                        sprite.SetDirty();
                    }

                    if (lMap.GetSegment(i).tracks == null) continue;
                    // The first three track slots are checked, and each slot whose Type contains
                    // "WAGON" adds its own track sprite on this cell.
                    for (int s = 0; s < 3; s++) {
                        if (lMap.GetSegment(i) != null && lMap.GetSegment(i).tracks[s].Type.Contains("WAGON")) {

                            DPoint availableTrack = lMap.GetAllDirections(lMap.GetSegment(i).index);
                            string track = availableTrack.down == true && availableTrack.up == true ? "Horiz" : "Vert";

                            GameObject go = new GameObject();
                            go.name = "Track : " + track;
                            go.layer = layer;
                            go.transform.parent = p_ContentOfssetContainer.transform;
                            go.transform.localPosition = new Vector3(posX*9, posY*-9, 0);
                            go.transform.localScale = track == "Horiz" ? new Vector3(5, 2, 1) : new Vector3(2, 5, 1);

                            var sprite = go.AddComponent<UISprite>();
                            sprite.atlas = p_Atlas;
                            sprite.spriteName = "Track" + track;
                            sprite.width = 10;
                            sprite.height = 10;
                            // Depth 602 draws tracks above the tiles, which use 601.
                            sprite.depth = 602;
                            sprite.MakePixelPerfect();
                            sprite.SetDirty();
                        }
                    }
                }
            }

            // width and height are spans in cells, not cell counts.
            int width  = maxX - minX;
            int height = maxY - minY;

            // This centres the used area. For example, minX 2 and maxX 6 give a width of 4 and an
            // offset of -18 - 18 = -36, so cells at x 18 to 54 end up at -18 to 18. The Y offset
            // is negated when applied because rows grow downward.
            float posXOffset = (width  * 9) * -0.5f - (minX * 9);
            float posYOffset = (height * 9) * -0.5f - (minY * 9);

            // The container is at least 240 wide. Its height is the row span times 9 plus 20.
            p_ContentContainer.width  = System.Math.Max(240, width * 9) ; p_ContentContainer.height = (height * 9) + 20;
            p_ContentContainer.transform.localPosition = Vector3.zero;
            p_ContentOfssetContainer.transform.localPosition = new Vector3(posXOffset, -posYOffset, 0);

            PositionMiderelMarker(lMiderelSegmentIndex, lMiderelDirection);
        }

        public void PositionMiderelMarker(int lMiderelSegmentIndex, DPoint.Direction lMiderelDirection) {
            if (p_CurrentMap == null) {
                MoonBug.LogWarning("[Map] Tried to position Miderel marker with no valid map.");
                return;
            }
            for (int i = 0; i < p_CurrentMap.segmentsLength; i++) {
                // The search uses the first segment whose stored index equals
                // lMiderelSegmentIndex. The marker gets the same 9-unit grid position as its tile,
                // inside the offset container, so it also inherits the centring offset.
                if (p_CurrentMap.GetSegment(i) != null && p_CurrentMap.GetSegment(i).inUse && p_CurrentMap.GetSegment(i).padding != true && p_CurrentMap.GetSegment(i).index == lMiderelSegmentIndex) {
                    int posX = i % p_CurrentMap.width;
                    int posY = i / p_CurrentMap.width;
                    p_MiderelMarker.transform.localPosition = new Vector3(posX*9, posY*-9, 0);

                    // UP is 0 degrees, LEFT 90, RIGHT -90 and DOWN 180 about Z. Any other
                    // direction value keeps the previous rotation.
                    if (lMiderelDirection == DPoint.Direction.UP ) { p_MiderelMarker.transform.rotation = Quaternion.Euler(0, 0,   0); }
                    if (lMiderelDirection == DPoint.Direction.LEFT) { p_MiderelMarker.transform.rotation = Quaternion.Euler(0, 0,  90); }
                    if (lMiderelDirection == DPoint.Direction.RIGHT){ p_MiderelMarker.transform.rotation = Quaternion.Euler(0, 0, -90); }
                    if (lMiderelDirection == DPoint.Direction.DOWN) { p_MiderelMarker.transform.rotation = Quaternion.Euler(0, 0, 180); }

                    return;
                }
            }
            MoonBug.LogWarning("[Map] Tried to position Miderel marker but no position matching index found.");
        }

		public override void OnFinishedHide()
		{
			// Allow the timer to go fine.
			SingletonMonoBehaviour<GameCore>.Instance.SetPausedSansTimer(false);
			// After the map panel hides, the paused-without-timer state and the timer pause are
			// both cleared, then foot dust is set and the HUD is reset.
			SingletonMonoBehaviour<GameCore>.Instance.PauseTimer(false);
			SingletonMonoBehaviour<GameCore>.Instance.SetMiderelFootDust();
			SingletonMonoBehaviour<GameCore>.Instance.ResetHUD();
		}

		public void Update()
		{
			// m_TransitionTweens is inherited from the panel base. Once the first tween stops
			// while callbacks are still registered, the first callback is executed and the list is
			// cleared so it does not fire again on the next frame.
			if (!m_TransitionTweens[0].enabled && m_TransitionTweens[0].onFinished.Count > 0)
			{
				m_TransitionTweens[0].onFinished[0].Execute();
				m_TransitionTweens[0].onFinished.Clear();
			}
        }
    }
}
