using UnityEngine;

/// <summary>
/// The window showing the carousel's current clone.
/// </summary>
public class BaseClonePanelHandler : MonoBehaviour {
    public BaseCarouselHandler cloneCarousel;
    public bool init;

    public UILabel cloneTypeLabel;
    public UILabel cloneStrLabel;
    public UILabel cloneWitsLabel;
    public UILabel cloneHealthLabel;
    public UILabel descriptionLabel;
    public GameObject goButton;

    public virtual void Initialize() {
    }

    protected virtual void OnEnable() {
    }

    public virtual void UpdateCurrentClone() {
    }

    // The panel sits two levels under the window's root object.
    public virtual void CloseWindow() {
        this.transform.parent.parent.gameObject.SetActive(false);
    }
}
