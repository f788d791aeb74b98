/*
 * Shows the carousel's current pet clone and lets the hero buy its spawn item with Crystal.
 * Initialize builds the clones, fills the panel and hides the panel's grandparent object. On later
 * openings, OnEnable refreshes the clones and scrolls to the start clone. UpdateCurrentClone shows
 * stats and an enabled Go button only for an available pet the hero can afford, and placeholders
 * for locked pets. OnGoClicked charges petCost and puts a copy of the item into the inventory, or
 * into the meta inventory when the inventory is full.
 */
using System;
using UnityEngine;

public class PetClonePanelHandler : BaseClonePanelHandler {
    public UIInventoryItem inventoryItem;
    public UILabel damageLabel;
    public UILabel defenseLabel;
    public UILabel dodgeLabel;
    public UILabel criticalLabel;
    public UIPanel goButtonPanel;
    public UILabel priceLabel;
    public UILabel indexLabel;
    public UISprite questionMarkSprite;

    /// <summary>
    /// Set in Initialize, so Initialize must run before UpdateCurrentClone or OnGoClicked.
    /// </summary>
    private HeroInstance hero;

    public override void Initialize() {
        this.hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();

        this.cloneCarousel.InitializeClones();
        this.UpdateCurrentClone();
        // OnEnable only refreshes the carousel after this flag is set.
        this.init = true;

        // hide ourselves in case it was initialized from map
        this.transform.parent.parent.gameObject.SetActive(false);
    }

    protected override void OnEnable() {
        if (this.init) {
            this.cloneCarousel.InitializeClones();
            if (this.cloneCarousel.startClone != null) {
                // startClone is clones[0] unless something else set it first.
                this.cloneCarousel.MoveCarouselToIndex(this.cloneCarousel.startClone.index);
            }
        }

        base.OnEnable();
    }

    public override void UpdateCurrentClone() {
        base.UpdateCurrentClone();

        PetClone pet = this.cloneCarousel.CurrentClone as PetClone;
        // Every state other than Available falls to the placeholder branch.
        if (pet.state == CloneState.Available) {
            this.cloneTypeLabel.text = Localization.instance.Get(pet.petEnemyInstance.refID + "_name");
            this.cloneStrLabel.text = pet.petEnemyInstance.TotalStrength.ToString();
            this.cloneWitsLabel.text = pet.petEnemyInstance.TotalWits.ToString();
            this.cloneHealthLabel.text = pet.petEnemyInstance.maxHealth.ToString();
            this.descriptionLabel.text = Localization.instance.Get(pet.petEnemyInstance.refID + "_desc");
            this.descriptionLabel.enabled = true;
            
            this.damageLabel.text = pet.petEnemyInstance.GetDamageRangeString();
            this.defenseLabel.text = pet.petEnemyInstance.defense.ToString();
            this.dodgeLabel.text = pet.petEnemyInstance.baseDodge.ToString();
            // The critical label is hidden in both branches.
            this.criticalLabel.enabled = false;
            this.inventoryItem.UpdateItem(pet.petData.GetComponent<EnemyInstance>().followerSpawnItem, false, false, false);
            this.questionMarkSprite.enabled = false;
            this.priceLabel.text = pet.petData.petCost.ToString();

            //check if the Crystal is enough
            if (this.hero.Crystal >= pet.petData.petCost) {
                // Having exactly petCost Crystal counts as enough. Otherwise the button is dimmed
                // to 0.66 and its collider is switched off, so it cannot be clicked.
                this.goButtonPanel.alpha = 1f;
                this.goButton.collider.enabled = true;
            }
            else {
                this.goButtonPanel.alpha = 0.66f;
                this.goButton.collider.enabled = false;
            }
        }
        else {
            this.cloneTypeLabel.text = "?????";
            this.cloneStrLabel.text = "???";
            this.cloneWitsLabel.text = "???";
            this.cloneHealthLabel.text = "???";

            this.damageLabel.text = "???";
            this.defenseLabel.text = "???";
            this.dodgeLabel.text = "???";
            this.criticalLabel.enabled = false;
            this.inventoryItem.SetEmptySlot();
            this.questionMarkSprite.enabled = true;
            this.priceLabel.text = "???";
            
            // The unlock hint is only shown when the language is English; in any other language
            // the description is hidden.
            if (Localization.instance.currentLanguage == "English") {
                this.descriptionLabel.text = Localization.instance.Get(pet.petEnemyInstance.refID + "_unlock_hint");
                this.descriptionLabel.enabled = true;
            }
            else {
                this.descriptionLabel.enabled = false;
            }
            this.goButtonPanel.alpha = 0.66f;
            this.goButton.collider.enabled = false;
        }

        // Shows a one-based position, e.g. the third of 12 clones reads "3/12".
        this.indexLabel.text = (this.cloneCarousel.GetClonePositionInList(this.cloneCarousel.CurrentClone) + 1) + "/" + this.cloneCarousel.GetCloneCount();
    }

    public void OnGoClicked() {
        // Clicks are ignored while the carousel moves, so the purchase is always for a clone that
        // has settled.
        if (this.cloneCarousel.isMoving) return;

        PetData pet = (this.cloneCarousel.CurrentClone as PetClone).petData;
        
        GameObject goOrigin = this.transform.Find("Origin").gameObject;
        GameObject goDest = null;

        //Get the new pet item if the hero has enough Crystal
        if (this.hero.Crystal >= pet.petCost) {
            // A copy, so that the stacks it joins never change the prefab's own item.
            ItemInstance spawnItem = pet.GetComponent<EnemyInstance>().followerSpawnItem;
            ItemInstance petItem = new ItemInstance { itemData = spawnItem.itemData, amount = spawnItem.amount };

            //set the amount to 1 if it's 0 (prevent error) 
            if (petItem.amount <= 0) {
                petItem.amount = 1;
            }

            //switch between adding directly to the inventory, or to meta Data if full.
            if (this.hero.inventory.Count < this.hero.maximumInventoryCapacity) {
                this.hero.AddToInventory(petItem, true);
            }
            else {
                // The fly-in target is found by its scene path; if it is absent, goDest stays null
                // and is passed on as null.
                goDest = GameObject.Find("Map(Clone)/Tile(Clone)/Survival Kit Access(Clone)");

                GameObject.Find("UIFXHandler").GetComponent<UIFXHandler>().CollectMetaItemFromScreenPos(this.gameObject, true, petItem.itemData.spriteName, goOrigin, goDest, petItem.itemData.refID);

                //now add directly to metaData - same implementation as from UIMetaInventory 
                MetaGameData metaData = GameObject.FindGameObjectWithTag("MetaGameData").GetComponent<MetaGameData>();

                // A stackable item whose refID is already in the meta inventory adds to that
                // entry's amount; anything else is inserted at the front as a new entry.
                if ((metaData.metaInventory.Find((it) => { return it.itemData.refID == petItem.itemData.refID; }) != null) &&
                    petItem.itemData.canBeStacked) {
                    metaData.metaInventory.Find((it) => { return petItem.itemData.refID == it.itemData.refID; }).amount += petItem.amount;
                }
                else {
                    metaData.metaInventory.Insert(0, petItem);
                }
            }

            // Crystal is only taken after the item has been placed. The affordability check is
            // repeated on click rather than relying on the state the button had when the panel was
            // filled.
            this.hero.Crystal -= pet.petCost;
            this.CloseWindow();
        }
    }

    public override void CloseWindow() {
        base.CloseWindow();
        // With DontRequireReceiver, no error is raised if nothing handles the message, but an
        // object tagged SceneLoader must exist.
        GameObject.FindGameObjectWithTag("SceneLoader").SendMessage("DeactivatePetCloneUI", SendMessageOptions.DontRequireReceiver);
    }
}
