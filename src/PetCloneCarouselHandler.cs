/*
 * Fills the pet carousel with one clone per companion prefab that is marked clonable and has a
 * data-log entry, then sets each clone's state and spot. Prefab loading only happens while the
 * clone list is empty. Later calls just refresh states from the data-log status and place the
 * clones again by offset. UpdateCloneState unlocks a clone looked up by reference id.
 */
using System;
using UnityEngine;

public class PetCloneCarouselHandler : BaseCarouselHandler {
    public GameObject petPrefab;

    public override void InitializeClones() {
        // Loading only while the list is empty keeps repeated calls, such as the panel's OnEnable,
        // from creating duplicate clones.
        if (this.clones.Count == 0) {    // first time intialization
            UnityEngine.Object[] companions = Resources.LoadAll("Enemies/Companions/");

            for (int i = 0; i < companions.Length; i++) {
                EnemyInstance companion = (companions[i] as GameObject).GetComponent<EnemyInstance>();
                // Companions with no data-log entry get a null here and receive no clone.
                DataLogEntry entry = DataLogManager.companionsList.Find(c => c.refID == companion.refID);

                if (companion.GetComponent<PetData>().isClonable == true) {
                    if(entry != null){
                        GameObject petObject = Instantiate(this.petPrefab) as GameObject;
                        petObject.transform.parent = this.transform;

                        PetClone clone = petObject.GetComponent<PetClone>();
                        this.clones.Add(clone);
                        clone.petEnemyInstance = companion;
                        clone.petData = companion.GetComponent<PetData>();
                        clone.petDatalogEntry = entry;
                        // The prefix is the index in the loaded array, so skipped companions leave
                        // gaps in the numbering.
                        clone.name = i + ". " + companion.name;
                        clone.animPrefab = companion.GetComponent<EnemyAnimationManager>().EnemyAnimationPrefab;

                        // Update the pet's price based on the rarity
                        if (clone.petEnemyInstance.followerSpawnItem.itemData != null) {
                            // The cost is reset from rarity only when the spawn item has data;
                            // otherwise petCost stays as set on the prefab.
                            int rarity = DataLogManager.FindRarity(clone.petEnemyInstance.followerSpawnItem.itemData.baseItemValue);

                            clone.petData.SetCostByRarity(rarity);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < this.clones.Count; i++) {
            PetClone clone = this.clones[i] as PetClone;

            // Any status other than the three listed leaves the clone's state unchanged.
            switch (clone.petDatalogEntry.status) {
                case DataLogEntry.DataEntryStatus.newlyDiscovered:
                case DataLogEntry.DataEntryStatus.discovered:
                    clone.state = CloneState.Available;
                    break;
                case DataLogEntry.DataEntryStatus.undiscovered:
                    clone.state = CloneState.Locked;
                    break;
            }

            // The spot index offset+i is clamped into the spot range. For example, with 5 spots
            // and offset 2, clone 4 would need spot 6 and gets spot 4 instead; with offset -2,
            // clone 0 gets spot 0.
            if (this.offset + i >= this.spots.Count) {
                this.clones[i].Initialize(this.spots[this.spots.Count - 1], this.spots.Count - 1);
            }
            else if (this.offset + i < 0) {
                this.clones[i].Initialize(this.spots[0], 0);
            }
            else {
                this.clones[i].Initialize(this.spots[this.offset + i], this.offset + i);
            }
        }

        if (this.startClone == null) {
            // This takes clones[0], so at least one clone must exist by this point.
            this.startClone = this.clones[0];
        }
    }

    private void MoveLeft() {
        if (this.isMoving) return;

        // This reduces to offset < CentreSpot, so offset rises by 1 per move until it reaches
        // CentreSpot.
        if (this.offset + this.clones.Count - CentreSpot < this.clones.Count) {
            this.StartCoroutine("MoveCarousel", 1);
        }
    }

    private void MoveRight() {
        if (this.isMoving) return;

        // If CentreSpot were 2 with 5 clones: offset 0 gives 1+2=3<5 and may move, but offset -2
        // gives 3+2=5 and stops, so the lowest offset is -2.
        if (Mathf.Abs(this.offset - 1) + CentreSpot < this.clones.Count) {
            this.StartCoroutine("MoveCarousel", -1);
        }
    }

    public override void UpdateCloneState(string refID) {
        Debug.Log("Updating clone state");
        // The match uses the clone's petData.refID, and only the state is changed here.
        BaseClone clone = this.clones.Find((c) => { return (c as PetClone).petData.refID == refID; });

        if (clone) {
            Debug.Log("Found a clone to update!");
            clone.state = CloneState.Available;
        }
        else {
            Debug.Log("Couldn't find a clone...");
        }
    }
}
