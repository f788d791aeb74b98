/*
 * Shows a radar sweep that points the hero toward the map's teleporter tile. Start finds the hero
 * and map, creates the sweep and dot animations hidden, and records the tile holding the
 * teleporter. CalculateDirection runs as a coroutine: it places the dot along the direction to
 * that tile, at a distance scaled by Chebyshev cell distance. It then waits for the sweep to reach
 * that angle and plays the dot and a sound on each of two sweeps. Without a teleporter tile it
 * shows a message instead.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Radar : MonoBehaviour {
    HeroInstance hero;
    MapInstance map;
    MapRenderer mapRenderer;
    /// <summary>
    /// Stays null when there is no teleporter or its parent has no TileInstance.
    /// </summary>
    TileInstance telTile;

    public GameObject radarPrefab;
    public GameObject radarDotPrefab;

    GameObject radarAnim;
    GameObject radarDotAnim;

    float totalTime;

    public bool activateRadar = false;

    void Start() {
        this.hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();
        GameObject g = GameObject.FindGameObjectWithTag("Map");
        this.map = g.GetComponent<MapInstance>();
        this.mapRenderer = g.GetComponent<MapRenderer>();

        this.radarAnim = Instantiate(this.radarPrefab) as GameObject;
        this.radarAnim.transform.parent = this.transform;
        this.radarAnim.transform.localPosition = Vector3.zero;
        this.radarAnim.transform.localScale = Vector3.one*1.5f;

        this.radarDotAnim = Instantiate(this.radarDotPrefab) as GameObject;
        // The dot is parented to this object's parent, not to the sweep, so it does not inherit
        // the sweep's 1.5 scale.
        this.radarDotAnim.transform.parent = this.transform.parent;
        this.radarDotAnim.transform.localScale = Vector3.one;
        this.radarDotAnim.transform.localPosition = Vector3.zero;

        this.radarAnim.SetActive(false);
        this.radarDotAnim.SetActive(false);

        GameObject teleporter = GameObject.FindGameObjectWithTag("Map").GetComponent<MapInstance>().teleporter;
        if (teleporter == null) {
            Debug.Log("Didn't find teleporter");
            return;
        }
        if (teleporter.transform.parent != null && teleporter.transform.parent.GetComponent<TileInstance>() != null) {
            Debug.Log("Found teleporter");
            this.telTile = teleporter.transform.parent.GetComponent<TileInstance>();
        }
    }

    public IEnumerator CalculateDirection() {
        if (this.telTile == null) {
            GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRootManager>().ShowMessage(Localization.instance.Get("worldText_noTeleport"), this.hero.transform.position, false);
            yield break;
        }

        // get positions
        MapCoordinate heroCoord = this.hero.GetComponent<LocatableObject>().location;
        Vector3 heroPos = this.mapRenderer.ConvertToRealPosition(heroCoord);
        Vector3 telPos = this.mapRenderer.ConvertToRealPosition(this.telTile.coordinates);
        Vector3 normVector = Vector3.Normalize(telPos - heroPos);
        int chebyshevDist = MapCoordinate.CalculateChebyshevDistanceBetweenCoordinates(heroCoord, this.telTile.coordinates);
        // +270 here because 0 is actually up but we want it to be right as 'zero'.
        float angle = Mathf.Atan2(normVector.y, normVector.x)*Mathf.Rad2Deg + 270;
        // Atan2 gives -180..180, so after adding 270 one subtraction brings the value into range.
        // A target straight right gives 270; straight up gives 360, which wraps to 0.
        if (angle >= 360) {
            angle -= 360;
        }
        // 14 units per cell, capped at 215: 10 cells give 140, and 20 cells would give 280 but are
        // capped at 215.
        float magnitude = Mathf.Min(chebyshevDist * 14, 215);
        this.radarDotAnim.transform.localPosition = new Vector3(normVector.x*magnitude, normVector.y*magnitude, -2);
        float radarDotAngle = 360 - angle;
        // The angle as a fraction of a full turn, used as seconds into each one-second pass.
        float radarDotTime = angle/360;

        float curTime = 0f;
        int radarAnimCount = 0;

        this.radarAnim.SetActive(true);
        while (radarAnimCount < 2) {
            // wait until the animation has reached the arrow direction location
            while (curTime < radarDotTime + radarAnimCount + 0.2f) {
                // The wait ends 0.2 s after that fraction within each pass; at an angle of 180 the
                // dot plays at 0.7 s and again at 1.7 s.
                curTime += Time.deltaTime;
                yield return null;
            }

            radarAnimCount++;
            AudioManager.TriggerEvent("Play_ItemRadar", null);
            this.radarDotAnim.SetActive(true);
            this.radarDotAnim.GetComponent<SmoothMoves.BoneAnimation>().Play();
        }
    }
}
