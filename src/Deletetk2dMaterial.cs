/*
 * On destruction, destroys the tk2dSprite renderer's material and unloads the UITexture's main
 * texture, for whichever component is present.
 */
using UnityEngine;

public class Deletetk2dMaterial : MonoBehaviour
{
    void OnDestroy()
    {
        if (GetComponent<tk2dSprite>() != null )
        {
            DestroyImmediate(GetComponent<tk2dSprite>().renderer.material);
        }

        if(GetComponent<UITexture>() != null)
        {
            Resources.UnloadAsset(GetComponent<UITexture>().material.mainTexture );
        }
    }
}
