using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A row of clones on fixed spots: clone i stands on spot offset + i (clamped into the spots), and
/// the clone on the centre spot is the current one.
/// </summary>
public abstract class BaseCarouselHandler : MonoBehaviour {
    public const int CentreSpot = 4;

    public List<BaseClone> clones = new List<BaseClone>();
    public List<CloneTweenData> spots = new List<CloneTweenData>();
    public int offset;
    public BaseClone startClone;
    public bool isMoving;
    public BaseClonePanelHandler panelHandler;
    public float moveTime = 0.25f;

    public abstract void InitializeClones();
    public abstract void UpdateCloneState(string refID);

    public BaseClone CurrentClone {
        get {
            for (int i = 0; i < this.clones.Count; i++) {
                if (this.offset + i == CentreSpot) return this.clones[i];
            }
            return null;
        }
    }

    // Started by name with +1 or -1: every clone slides to its new spot over moveTime.
    public IEnumerator MoveCarousel(int dir) {
        this.isMoving = true;
        this.offset += dir;

        Vector3[] from = new Vector3[this.clones.Count];
        for (int i = 0; i < this.clones.Count; i++) {
            from[i] = this.clones[i].transform.localPosition;
        }

        float t = 0f;
        while (t < this.moveTime) {
            yield return null;
            t += Time.deltaTime;
            float k = Mathf.Min(1f, t / this.moveTime);
            for (int i = 0; i < this.clones.Count; i++) {
                this.clones[i].transform.localPosition = Vector3.Lerp(from[i], this.spots[this.SpotIndex(i)].position, k);
            }
        }

        this.PlaceClones();
        this.isMoving = false;
        this.panelHandler.UpdateCurrentClone();
    }

    // The (first) clone standing on spot index comes to the centre at once.
    public void MoveCarouselToIndex(int index) {
        this.offset = CentreSpot - this.clones.FindIndex((c) => c.index == index);
        this.PlaceClones();
        this.panelHandler.UpdateCurrentClone();
    }

    public int GetClonePositionInList(BaseClone clone) {
        return this.clones.IndexOf(clone);
    }

    public int GetCloneCount() {
        return this.clones.Count;
    }

    private void PlaceClones() {
        for (int i = 0; i < this.clones.Count; i++) {
            int spot = this.SpotIndex(i);
            this.clones[i].Initialize(this.spots[spot], spot);
        }
    }

    // Clones past either end stack on the first or last spot.
    private int SpotIndex(int i) {
        int spot = this.offset + i;
        if (spot >= this.spots.Count) return this.spots.Count - 1;
        if (spot < 0) return 0;
        return spot;
    }
}
